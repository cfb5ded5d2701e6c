// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: the application and its workbook list.
using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>No Excel process: a holder of the open workbooks and of the settings the callers set.</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public bool Interactive { get; set; } = true;
        public XlCutCopyMode CutCopyMode { get; set; }

        // What Range.Copy() put on the clipboard, for Insert and Paste.
        internal Range Clipboard;
        internal List<int> ClipboardRows;

        /// <summary>Closes every open workbook without saving.</summary>
        public void Quit()
        {
            foreach (Workbook wb in Workbooks.List.ToArray())
                wb.Close(false);
        }
    }

    public class Workbooks
    {
        private readonly Application app;
        internal readonly List<Workbook> List = new List<Workbook>();

        internal Workbooks(Application app)
        {
            this.app = app;
        }

        public int Count => List.Count;

        /// <summary>Opens an .xlsx (or .xlsm) file. The other parameters are accepted and ignored.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string path = Path.GetFullPath(Filename);
            if (!File.Exists(path))
                throw new FileNotFoundException("Sorry, we couldn't find " + path + ". Is it possible it was moved, renamed or deleted?", path);
            // The content decides, as in Excel: an .xlsx workbook may carry an .xls name (the control sheet does).
            byte[] content = File.ReadAllBytes(path);
            if (content.Length < 2 || content[0] != (byte)'P' || content[1] != (byte)'K')
                throw new NotSupportedException("'" + path + "' is not an .xlsx workbook (Excel 97-2003 .xls files cannot be opened here). Save it as .xlsx.");
            // ClosedXML reads the source again when it saves, so the copy stays open with the workbook.
            var source = new MemoryStream(content);
            return Track(new Workbook(app, new XLWorkbook(source), path, source));
        }

        /// <summary>A new workbook with one sheet, "Sheet1". Template is ignored.</summary>
        public Workbook Add(object Template = null)
        {
            var book = new XLWorkbook();
            book.AddWorksheet("Sheet1");
            return Track(new Workbook(app, book, null, null));
        }

        private Workbook Track(Workbook wb)
        {
            List.Add(wb);
            return wb;
        }
    }
}
