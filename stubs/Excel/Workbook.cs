// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: a workbook and its sheet collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Workbook
    {
        void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null);
    }

    /// <summary>A workbook held in memory by ClosedXML; Save writes it back to its file.</summary>
    public class Workbook : _Workbook
    {
        internal XLWorkbook Book;
        private string path;
        private Stream source;
        private readonly Dictionary<IXLWorksheet, Worksheet> wrappers = new Dictionary<IXLWorksheet, Worksheet>();

        internal Workbook(Application app, XLWorkbook book, string path, Stream source)
        {
            this.source = source;
            Application = app;
            Book = book;
            this.path = path;
            Worksheets = new Sheets(this);
        }

        public Application Application { get; }
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public string FullName => path ?? "Book1";
        public string Name => path == null ? "Book1" : System.IO.Path.GetFileName(path);

        internal Worksheet Wrap(IXLWorksheet sheet)
        {
            Worksheet ws;
            if (!wrappers.TryGetValue(sheet, out ws))
            {
                ws = new Worksheet(this, sheet);
                wrappers.Add(sheet, ws);
                CalcFunctions.Register(sheet);
            }
            return ws;
        }

        internal void Forget(IXLWorksheet sheet)
        {
            wrappers.Remove(sheet);
        }

        public void Save()
        {
            if (path == null)
                throw new InvalidOperationException("This workbook has never been saved; use SaveAs.");
            Write(path);
        }

        /// <summary>Writes an .xlsx workbook whatever FileFormat or the name says; the other parameters are ignored.</summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            string target = Filename as string;
            if (string.IsNullOrEmpty(target))
            {
                Save();
                return;
            }
            target = System.IO.Path.GetFullPath(target);
            Write(target);
            path = target;
        }

        /// <summary>SaveChanges true saves (to Filename when one is given); false or missing discards the changes.</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            if (Book == null)
                return;
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                if (Filename is string && ((string)Filename).Length > 0)
                    SaveAs(Filename);
                else
                    Save();
            }
            Application.Workbooks.List.Remove(this);
            Book.Dispose();
            Book = null;
            if (source != null)
                source.Dispose();
        }

        private void Write(string target)
        {
            // Formula results are stored in the file as Excel does, so readers that do not
            // calculate (the OLE DB stand-in) see them. ClosedXML reads the stream it last saved
            // to when it saves again, so that one is kept instead of the previous one.
            var stream = new MemoryStream();
            Book.SaveAs(stream, new SaveOptions { EvaluateFormulasBeforeSaving = true });
            File.WriteAllBytes(target, stream.ToArray());
            if (source != null)
                source.Dispose();
            source = stream;
        }
    }

    /// <summary>Workbook.Worksheets / Workbook.Sheets: 1-based by position, or by name.</summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook wb;

        internal Sheets(Workbook wb)
        {
            this.wb = wb;
        }

        public int Count => wb.Book.Worksheets.Count;

        public dynamic this[object Index]
        {
            get
            {
                IXLWorksheet sheet;
                if (Index is string)
                {
                    if (!wb.Book.Worksheets.TryGetWorksheet((string)Index, out sheet))
                        throw new ArgumentException("There is no sheet named '" + Index + "'.");
                }
                else
                {
                    int i = Convert.ToInt32(Index);
                    if (i < 1 || i > Count)
                        throw new IndexOutOfRangeException("There is no sheet number " + i + ".");
                    sheet = wb.Book.Worksheet(i);
                }
                return wb.Wrap(sheet);
            }
        }

        /// <summary>Adds a sheet named SheetN before the first sheet (or after the sheet given as After).</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            int n = wb.Book.Worksheets.Count + 1;
            while (wb.Book.Worksheets.Contains("Sheet" + n))
                n++;
            int position = 1;
            if (Before is Worksheet)
                position = ((Worksheet)Before).Sheet.Position;
            else if (After is Worksheet)
                position = ((Worksheet)After).Sheet.Position + 1;
            return wb.Wrap(wb.Book.Worksheets.Add("Sheet" + n, position));
        }

        public IEnumerator GetEnumerator()
        {
            return wb.Book.Worksheets.Select(s => wb.Wrap(s)).ToList().GetEnumerator();
        }
    }
}
