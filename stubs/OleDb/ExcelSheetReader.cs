// Stand-in for the Jet/ACE OLE DB provider's Excel driver, backed by ClosedXML: reads the sheets of an .xlsx workbook.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace System.Data.OleDb
{
    /// <summary>
    /// What the Excel driver does for the connection strings and queries in this program:
    /// "Data Source=book.xlsx;Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'" and
    /// "SELECT * FROM [Sheet$]", "[Sheet$A1:CZ]", "[Sheet$A:B]". HDR=NO names the columns
    /// F1..Fn; HDR=YES takes the names from the first row. Values come back as text (as IMEX=1
    /// gives them for the mixed columns of these templates) or DBNull for empty cells. A range
    /// with no last row ends at the last row that has a value in its columns.
    /// </summary>
    internal static class ExcelSheetReader
    {
        internal sealed class Result
        {
            internal string[] Columns;
            internal List<object[]> Rows;
        }

        private static readonly object Gate = new object();
        private static string cachedPath;
        private static DateTime cachedStamp;
        private static long cachedLength;
        private static XLWorkbook cachedBook;

        /// <summary>The workbook path and HDR setting; throws as the driver would for a missing or unsupported file.</summary>
        internal static string Open(string connectionString, out bool header)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object source, extended;
            if (!builder.TryGetValue("Data Source", out source) || string.IsNullOrEmpty(source as string))
                throw new ArgumentException("The connection string names no Data Source.");
            header = true;
            if (builder.TryGetValue("Extended Properties", out extended))
            {
                foreach (string part in Convert.ToString(extended).Split(';'))
                {
                    string[] pair = part.Split('=');
                    if (pair.Length == 2 && pair[0].Trim().Equals("HDR", StringComparison.OrdinalIgnoreCase))
                        header = pair[1].Trim().Equals("YES", StringComparison.OrdinalIgnoreCase);
                }
            }
            string path = Path.GetFullPath((string)source);
            // Only .xlsx workbooks are read here; this stub throws for an .xls file, unlike the
            // ACE provider, which opens Excel 97-2003 workbooks when the connection string names
            // Excel 8.0.
            if (Path.GetExtension(path).Equals(".xls", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("'" + path + "' is an Excel 97-2003 (.xls) workbook; only .xlsx workbooks can be read here. Save it as .xlsx.");
            if (!File.Exists(path))
                throw new FileNotFoundException("Could not find file '" + path + "'.", path);
            return path;
        }

        /// <summary>One row per sheet, TABLE_NAME "Name$" ('Name$' when the name holds other than letters, digits and _), sorted by name.</summary>
        internal static DataTable Tables(string path, object[] restrictions)
        {
            var table = new DataTable("Tables");
            foreach (string column in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                table.Columns.Add(column, typeof(string));
            string wantedName = restrictions != null && restrictions.Length > 2 ? restrictions[2] as string : null;
            string wantedType = restrictions != null && restrictions.Length > 3 ? restrictions[3] as string : null;
            lock (Gate)
            {
                // Only worksheets are listed here; the Excel driver's schema table also gives
                // named ranges of the workbook as tables, which this stub leaves out.
                var names = Book(path).Worksheets.Select(s => s.Name).OrderBy(n => n, StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
                    bool plain = !char.IsDigit(name[0]) && name.All(ch => char.IsLetterOrDigit(ch) || ch == '_');
                    string tableName = plain ? name + "$" : "'" + name + "$'";
                    if (wantedName != null && !wantedName.Equals(tableName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (wantedType != null && !wantedType.Equals("TABLE", StringComparison.OrdinalIgnoreCase))
                        continue;
                    table.Rows.Add(null, null, tableName, "TABLE");
                }
            }
            return table;
        }

        internal static Result Query(string path, bool header, string sql)
        {
            Match m = Regex.Match(sql ?? "", @"^\s*SELECT\s+\*\s+FROM\s+[\[`](.+)[\]`]\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // This stub takes only a bare SELECT * from one sheet or range and throws for anything
            // else, unlike the Excel driver, which accepts column lists, WHERE, ORDER BY and other
            // SQL.
            if (!m.Success)
                throw new NotSupportedException("Only SELECT * FROM [Sheet$] or [Sheet$A1:B2] is supported here: " + sql);
            string target = m.Groups[1].Value;
            int dollar = target.LastIndexOf('$');
            if (dollar < 0)
                throw new InvalidOperationException(NotFound(target));
            string sheetName = target.Substring(0, dollar).Trim('\'');
            string address = target.Substring(dollar + 1).Trim('\'');

            lock (Gate)
            {
                IXLWorksheet sheet = Book(path).Worksheets.FirstOrDefault(s => s.Name.Equals(sheetName, StringComparison.OrdinalIgnoreCase));
                if (sheet == null)
                    throw new InvalidOperationException(NotFound(target));

                int r1, c1, r2, c2;
                IXLRange used = sheet.RangeUsed();
                if (address.Length == 0)
                {
                    if (used == null)
                        return Build(new string[] { "F1" }, new List<object[]>(), header);
                    r1 = used.RangeAddress.FirstAddress.RowNumber;
                    c1 = used.RangeAddress.FirstAddress.ColumnNumber;
                    r2 = used.RangeAddress.LastAddress.RowNumber;
                    c2 = used.RangeAddress.LastAddress.ColumnNumber;
                }
                else
                {
                    string[] parts = address.Split(':');
                    ParseCell(parts[0], out r1, out c1, 1, 1);
                    ParseCell(parts.Length > 1 ? parts[1] : parts[0], out r2, out c2, XLHelper.MaxRowNumber, c1);
                }

                // Cell values by row, within the asked columns; rows past the last one holding a value are left out.
                int width = c2 - c1 + 1;
                var values = new Dictionary<int, object[]>();
                int lastRow = r1 - 1;
                foreach (IXLCell cell in sheet.CellsUsed(XLCellsUsedOptions.AllContents))
                {
                    int r = cell.Address.RowNumber, c = cell.Address.ColumnNumber;
                    if (r < r1 || r > r2 || c < c1 || c > c2)
                        continue;
                    object v = Text(cell);
                    if (v == DBNull.Value)
                        continue;
                    object[] row;
                    if (!values.TryGetValue(r, out row))
                        values.Add(r, row = Enumerable.Repeat((object)DBNull.Value, width).ToArray());
                    row[c - c1] = v;
                    lastRow = Math.Max(lastRow, r);
                }
                var rows = new List<object[]>();
                for (int r = r1; r <= lastRow; r++)
                {
                    object[] row;
                    rows.Add(values.TryGetValue(r, out row) ? row : Enumerable.Repeat((object)DBNull.Value, width).ToArray());
                }
                string[] names = Enumerable.Range(1, width).Select(i => "F" + i).ToArray();
                return Build(names, rows, header);
            }
        }

        private static Result Build(string[] names, List<object[]> rows, bool header)
        {
            if (header && rows.Count > 0)
            {
                object[] first = rows[0];
                rows.RemoveAt(0);
                for (int i = 0; i < names.Length; i++)
                {
                    string name = first[i] == DBNull.Value ? "" : Convert.ToString(first[i]).Replace('.', '#');
                    if (name.Length > 0 && !names.Take(i).Contains(name, StringComparer.OrdinalIgnoreCase))
                        names[i] = name;
                }
            }
            return new Result { Columns = names, Rows = rows };
        }

        // "A1", "CZ", "A", "B12": missing parts take the given defaults.
        private static void ParseCell(string text, out int row, out int column, int defaultRow, int defaultColumn)
        {
            Match m = Regex.Match(text.Trim().Replace("$", ""), @"^([A-Za-z]{0,3})(\d*)$");
            if (!m.Success)
                throw new InvalidOperationException("The range '" + text + "' is not valid.");
            column = m.Groups[1].Length > 0 ? XLHelper.GetColumnNumberFromLetter(m.Groups[1].Value) : defaultColumn;
            row = m.Groups[2].Length > 0 ? int.Parse(m.Groups[2].Value) : defaultRow;
        }

        /// <summary>A cell as the driver gives a text column: the stored result for a formula, numbers as plain invariant text, dates as the date.</summary>
        private static object Text(IXLCell cell)
        {
            object v;
            if (cell.HasFormula)
            {
                v = cell.CachedValue;
                // With no stored result this stub calculates the formula itself, whereas the Excel
                // driver does not calculate and gives only what the file stores.
                if (v == null || (v is string && ((string)v).Length == 0))
                {
                    try { v = cell.Value; }
                    catch (Exception) { v = null; }
                }
            }
            else
            {
                v = cell.Value;
            }
            if (v == null || (v is string && ((string)v).Length == 0))
                return DBNull.Value;
            if (v is double)
                return ((double)v).ToString("G15", CultureInfo.InvariantCulture);
            if (v is DateTime)
            {
                DateTime d = (DateTime)v;
                return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString(CultureInfo.CurrentCulture);
            }
            if (v is bool)
                return (bool)v ? "TRUE" : "FALSE";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static string NotFound(string name)
        {
            return "The Microsoft Access database engine could not find the object '" + name + "'. Make sure the object exists and that you spell its name and the path name correctly.";
        }

        // The last workbook read stays loaded while its file is unchanged, as each query names the file again.
        private static XLWorkbook Book(string path)
        {
            var info = new FileInfo(path);
            if (cachedBook == null || cachedPath != path || cachedStamp != info.LastWriteTimeUtc || cachedLength != info.Length)
            {
                if (cachedBook != null)
                    cachedBook.Dispose();
                cachedBook = null;
                using (var stream = new MemoryStream(File.ReadAllBytes(path)))
                    cachedBook = new XLWorkbook(stream);
                cachedPath = path;
                cachedStamp = info.LastWriteTimeUtc;
                cachedLength = info.Length;
            }
            return cachedBook;
        }
    }
}
