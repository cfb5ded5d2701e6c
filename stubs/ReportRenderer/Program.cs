// Stand-in for the report renderer eTdsWizardReport.exe, which the Print module
// (Print.ViewReport) starts as
//     eTdsWizardReport.exe "<data.xml>" "<pdf folder>" "<design.xml>" "<preview Y/N>"
// It reads the data XML that Print wrote (DataTable.WriteXml or an XElement), reads the design
// XML that Print copied from Reports\XmlFile (its form: stubs/ReportRenderer/README.md) and
// writes <pdf folder>\<stem>.pdf, where <stem> is the data file's name without "_Data.xml"
// (so "<PAN>_Data.xml" gives "<PAN>.pdf", the name MergePDFMoreThanOne looks for).
// Plain layout: the design's title, then for each record the design's fields as "label: value"
// lines, one page per record or flowing. The PDF work is done by PDFsharp. Preview "Y" is
// accepted and does nothing more: the PDF is only written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace eTdsWizardReport
{
    internal static class Program
    {
        /// <summary>
        /// The folder of this program. Started as "&lt;app&gt;\eTdsWizardReport.exe" on Linux, Mono takes
        /// the whole "&lt;app&gt;\eTdsWizardReport.exe" as a file name and its parent as the base folder,
        /// so PDFsharp's assemblies are looked up beside the real file here.
        /// </summary>
        internal static readonly string ProgramDir =
            Path.GetDirectoryName(Path.GetFullPath(LocalPath(Assembly.GetExecutingAssembly().Location)));

        private static int Main(string[] args)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(ProgramDir, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            return Run(args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Run(string[] args)
        {
            try
            {
                if (args.Length < 3)
                {
                    Console.Error.WriteLine("usage: eTdsWizardReport.exe \"<data.xml>\" \"<pdf folder>\" \"<design.xml>\" [\"<preview Y/N>\"]");
                    return 2;
                }
                string designPath = LocalPath(args[2]);
                ReportDesign design = ReportDesign.Load(designPath);

                string dataPath = LocalPath(args[0]);
                if (!File.Exists(dataPath) && !string.IsNullOrEmpty(design.ConnectionString))
                    dataPath = LocalPath(design.ConnectionString);
                List<List<KeyValuePair<string, string>>> records = ReadRecords(dataPath);

                string pdfFolder = LocalPath(args[1]);
                Directory.CreateDirectory(pdfFolder);
                string stem = Path.GetFileName(dataPath);
                if (stem.EndsWith("_Data.xml", StringComparison.OrdinalIgnoreCase))
                    stem = stem.Substring(0, stem.Length - "_Data.xml".Length);
                else
                    stem = Path.GetFileNameWithoutExtension(stem);
                string pdfPath = Path.Combine(pdfFolder, stem + ".pdf");

                GlobalFontSettings.FontResolver = new FileFontResolver();
                new PdfLayout(design, records).Save(pdfPath);
                Console.WriteLine(pdfPath);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("eTdsWizardReport: " + ex.Message);
                return 1;
            }
        }

        /// <summary>The caller builds Windows paths ("C:\app\Reports\..."); on Linux the backslashes are separators.</summary>
        internal static string LocalPath(string path)
        {
            if (string.IsNullOrEmpty(path) || Path.DirectorySeparatorChar == '\\')
                return path;
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Records of the data XML. DataTable.WriteXml gives &lt;Root&gt;&lt;Row&gt;&lt;Col&gt;v&lt;/Col&gt;..&lt;/Row&gt;..&lt;/Root&gt;;
        /// the first-page data (an XElement) is one record &lt;DataItem&gt;&lt;Col&gt;v&lt;/Col&gt;..&lt;/DataItem&gt;.
        /// Element names are decoded (XmlConvert) back to column names.
        /// </summary>
        internal static List<List<KeyValuePair<string, string>>> ReadRecords(string dataPath)
        {
            XElement root = XDocument.Load(dataPath).Root;
            var records = new List<List<KeyValuePair<string, string>>>();
            List<XElement> rows = root.Elements().Where(e => e.Name.LocalName != "schema" && e.HasElements).ToList();
            if (rows.Count == 0 && root.HasElements)
                rows.Add(root);
            foreach (XElement row in rows)
                records.Add(row.Elements().Where(c => !c.HasElements)
                               .Select(c => new KeyValuePair<string, string>(XmlConvert.DecodeName(c.Name.LocalName), c.Value))
                               .ToList());
            return records;
        }
    }

    /// <summary>The design XML: Name, Title, SubTitle, PagePerRecord, OtherColumns, DataSources/DataSource/ConnectionString, Fields/Field(Column, Label).</summary>
    internal sealed class ReportDesign
    {
        public string Name = "";
        public string Title = "";
        public string SubTitle = "";
        public bool PagePerRecord;
        public bool OtherColumns;
        public string ConnectionString = "";
        public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public static ReportDesign Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            var design = new ReportDesign
            {
                Name = (string)root.Element("Name") ?? "",
                Title = (string)root.Element("Title") ?? "",
                SubTitle = (string)root.Element("SubTitle") ?? "",
                PagePerRecord = IsTrue(root.Element("PagePerRecord")),
                OtherColumns = IsTrue(root.Element("OtherColumns")),
                ConnectionString = root.Descendants("ConnectionString").Select(c => c.Value.Trim()).FirstOrDefault() ?? ""
            };
            if (design.Title == "")
                design.Title = design.Name;
            foreach (XElement field in root.Descendants("Field"))
            {
                string column = (string)field.Attribute("Column") ?? "";
                if (column != "")
                    design.Fields.Add(new KeyValuePair<string, string>(column, (string)field.Attribute("Label") ?? column));
            }
            return design;
        }

        private static bool IsTrue(XElement element)
        {
            return element != null && string.Equals(element.Value.Trim(), "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The lines of one record: the design's fields that the record has, in the design's
        /// order and with its labels, then (OtherColumns) the record's remaining columns. A record
        /// that has none of the design's fields is printed with all its columns.
        /// </summary>
        public List<KeyValuePair<string, string>> LinesOf(List<KeyValuePair<string, string>> record)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in record)
                if (!values.ContainsKey(kv.Key))
                    values[kv.Key] = kv.Value;
            if (!Fields.Any(f => values.ContainsKey(f.Key)))
                return record;
            var lines = Fields.Where(f => values.ContainsKey(f.Key))
                              .Select(f => new KeyValuePair<string, string>(f.Value, values[f.Key])).ToList();
            if (OtherColumns)
            {
                var listed = new HashSet<string>(Fields.Select(f => f.Key), StringComparer.OrdinalIgnoreCase);
                lines.AddRange(record.Where(kv => !listed.Contains(kv.Key)));
            }
            return lines;
        }
    }

    /// <summary>Writes the pages with PDFsharp: A4, a title block on every page, label/value lines wrapped to the page width.</summary>
    internal sealed class PdfLayout
    {
        private const double Margin = 40, LabelWidth = 220, LineHeight = 14;
        private readonly ReportDesign design;
        private readonly List<List<KeyValuePair<string, string>>> records;
        private readonly XFont titleFont = new XFont(FileFontResolver.Family, 14, XFontStyleEx.Bold);
        private readonly XFont subTitleFont = new XFont(FileFontResolver.Family, 9, XFontStyleEx.Regular);
        private readonly XFont labelFont = new XFont(FileFontResolver.Family, 9, XFontStyleEx.Bold);
        private readonly XFont textFont = new XFont(FileFontResolver.Family, 9, XFontStyleEx.Regular);
        private PdfDocument document;
        private XGraphics gfx;
        private PdfPage page;
        private double y;

        public PdfLayout(ReportDesign design, List<List<KeyValuePair<string, string>>> records)
        {
            this.design = design;
            this.records = records;
        }

        public void Save(string pdfPath)
        {
            document = new PdfDocument();
            document.Info.Title = design.Title;
            document.Info.Creator = "eTdsWizardReport (stand-in)";
            NewPage();
            if (records.Count == 0)
                WriteLine("", "No records.");
            for (int i = 0; i < records.Count; i++)
            {
                if (i > 0 && design.PagePerRecord)
                    NewPage();
                if (!design.PagePerRecord || records.Count > 1)
                {
                    if (y + 3 * LineHeight > page.Height.Point - Margin)
                        NewPage();
                    gfx.DrawString("Record " + (i + 1) + " of " + records.Count, labelFont, XBrushes.DarkBlue, new XRect(Margin, y, Width, LineHeight), XStringFormats.TopLeft);
                    y += LineHeight + 2;
                }
                foreach (var line in design.LinesOf(records[i]))
                    WriteLine(line.Key, line.Value);
                y += LineHeight / 2;
            }
            gfx.Dispose();
            document.Save(pdfPath);
        }

        private double Width => page.Width.Point - 2 * Margin;

        private void NewPage()
        {
            gfx?.Dispose();
            page = document.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            gfx = XGraphics.FromPdfPage(page);
            y = Margin;
            foreach (string titleLine in Wrap(design.Title, titleFont, Width))
            {
                gfx.DrawString(titleLine, titleFont, XBrushes.Black, new XRect(Margin, y, Width, 18), XStringFormats.TopCenter);
                y += 18;
            }
            foreach (string subLine in Wrap(design.SubTitle, subTitleFont, Width))
            {
                gfx.DrawString(subLine, subTitleFont, XBrushes.Black, new XRect(Margin, y, Width, LineHeight), XStringFormats.TopCenter);
                y += LineHeight;
            }
            y += 4;
            gfx.DrawLine(XPens.Black, Margin, y, Margin + Width, y);
            y += 8;
            gfx.DrawString("Page " + document.PageCount, subTitleFont, XBrushes.Gray,
                new XRect(Margin, page.Height.Point - Margin + 10, Width, LineHeight), XStringFormats.TopRight);
        }

        private void WriteLine(string label, string value)
        {
            List<string> valueLines = Wrap(value ?? "", textFont, Width - LabelWidth);
            List<string> labelLines = Wrap(label == "" ? "" : label + ":", labelFont, LabelWidth - 8);
            int count = Math.Max(1, Math.Max(valueLines.Count, labelLines.Count));
            for (int i = 0; i < count; i++)
            {
                if (y + LineHeight > page.Height.Point - Margin)
                    NewPage();
                if (i < labelLines.Count)
                    gfx.DrawString(labelLines[i], labelFont, XBrushes.Black, new XRect(Margin, y, LabelWidth - 8, LineHeight), XStringFormats.TopLeft);
                if (i < valueLines.Count)
                    gfx.DrawString(valueLines[i], textFont, XBrushes.Black, new XRect(Margin + LabelWidth, y, Width - LabelWidth, LineHeight), XStringFormats.TopLeft);
                y += LineHeight;
            }
        }

        private List<string> Wrap(string text, XFont font, double width)
        {
            var lines = new List<string>();
            if (string.IsNullOrEmpty(text))
                return lines;
            foreach (string paragraph in text.Replace("\r", "").Split('\n'))
            {
                string current = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = current == "" ? word : current + " " + word;
                    if (current != "" && gfx.MeasureString(candidate, font).Width > width)
                    {
                        lines.Add(current);
                        current = word;
                    }
                    else
                        current = candidate;
                }
                lines.Add(current);
            }
            return lines;
        }
    }
}
