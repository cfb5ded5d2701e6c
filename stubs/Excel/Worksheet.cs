// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: a worksheet.
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly Workbook Book;
        internal readonly IXLWorksheet Sheet;
        internal AutoFilter Filter;

        internal Worksheet(Workbook book, IXLWorksheet sheet)
        {
            Book = book;
            Sheet = sheet;
            Range = new RangeIndexer(this);
            Sort = new Sort();
        }

        public Application Application => Book.Application;

        public string Name
        {
            get { return Sheet.Name; }
            set { Sheet.Name = value; }
        }

        /// <summary>Every cell; Cells[row, column] gives one cell as a Range (typed dynamic, as with embedded interop types).</summary>
        public Range Cells => new Range(this, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, RangeKind.Cells);
        public Range Rows => new Range(this, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, RangeKind.Rows);
        public Range Columns => new Range(this, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber, RangeKind.Columns);

        /// <summary>Range["A1"], Range["A1", "B2"], Range[Cells[1, 1], Cells[n, 1]].</summary>
        public RangeIndexer Range { get; }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            return Range[Cell1, Cell2];
        }

        /// <summary>From the first to the last cell that holds a value or a formula (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                IXLRange used = Sheet.RangeUsed();
                if (used == null)
                    return new Range(this, 1, 1, 1, 1, RangeKind.Cells);
                IXLRangeAddress a = used.RangeAddress;
                return new Range(this, a.FirstAddress.RowNumber, a.FirstAddress.ColumnNumber, a.LastAddress.RowNumber, a.LastAddress.ColumnNumber, RangeKind.Cells);
            }
        }

        /// <summary>Removes the sheet protection. The password is tried, but a wrong one is accepted too.</summary>
        public void Unprotect(object Password = null)
        {
            if (!Sheet.IsProtected)
                return;
            try
            {
                string pwd = Password as string;
                if (string.IsNullOrEmpty(pwd))
                    Sheet.Unprotect();
                else
                    Sheet.Unprotect(pwd);
            }
            catch (ArgumentException)
            {
                using (var blank = new XLWorkbook())
                    Sheet.Protection = blank.AddWorksheet("x").Protection;
            }
        }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null, object UserInterfaceOnly = null)
        {
            Unprotect(Password);
            string pwd = Password as string;
            if (string.IsNullOrEmpty(pwd))
                Sheet.Protect();
            else
                Sheet.Protect(pwd);
        }

        /// <summary>ClosedXML calculates a formula when its value is read, so nothing is left to do here.</summary>
        public void Calculate()
        {
        }

        /// <summary>Evaluates a formula (with or without "=") on this sheet; an Excel error gives its error code.</summary>
        public dynamic Evaluate(object Name)
        {
            try
            {
                object v = Sheet.Evaluate(Convert.ToString(Name));
                if (v is System.Collections.IEnumerable && !(v is string))
                    v = ((System.Collections.IEnumerable)v).Cast<object>().FirstOrDefault();
                return CellValues.FromClosedXml(v, false);
            }
            catch (Exception ex)
            {
                return CellValues.ErrorCode(ex) ?? CellValues.xlErrValue;
            }
        }

        public void Delete()
        {
            Book.Forget(Sheet);
            Sheet.Delete();
        }

        /// <summary>Only SetRange, which the callers use without Apply.</summary>
        public Sort Sort { get; }

        public bool AutoFilterMode
        {
            get { return Filter != null; }
            set { if (!value) Filter = null; }
        }

        public AutoFilter AutoFilter => Filter;

        /// <summary>Pastes what Range.Copy() took (only the rows an AutoFilter left visible) at Destination, or at A1.</summary>
        public void Paste(object Destination = null, object Link = null)
        {
            Range src = Application.Clipboard;
            if (src == null)
                return;
            Range dest = Destination as Range;
            int row = dest == null ? 1 : dest.R1;
            int col = dest == null ? 1 : dest.C1;
            int lastCol = src.LastColumnInUse();
            foreach (int r in Application.ClipboardRows ?? Enumerable.Range(src.R1, src.LastRowInUse() - src.R1 + 1).ToList())
            {
                src.Ws.Sheet.Range(r, src.C1, r, lastCol).CopyTo(Sheet.Cell(row++, col));
            }
        }
    }

    /// <summary>The indexer behind Worksheet.Range[...].</summary>
    public class RangeIndexer
    {
        private readonly Worksheet ws;

        internal RangeIndexer(Worksheet ws)
        {
            this.ws = ws;
        }

        public Range this[object Cell1] => this[Cell1, null];

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                Range a = Resolve(Cell1);
                Range b = Resolve(Cell2);
                if (b == null)
                    return a;
                return new Range(ws, Math.Min(a.R1, b.R1), Math.Min(a.C1, b.C1), Math.Max(a.R2, b.R2), Math.Max(a.C2, b.C2), RangeKind.Cells);
            }
        }

        private Range Resolve(object cell)
        {
            if (cell == null || cell is System.Reflection.Missing)
                return null;
            Range r = cell as Range;
            if (r != null)
                return r;
            IXLRangeAddress a = ws.Sheet.Range(Convert.ToString(cell)).RangeAddress;
            return new Range(ws, a.FirstAddress.RowNumber, a.FirstAddress.ColumnNumber, a.LastAddress.RowNumber, a.LastAddress.ColumnNumber, RangeKind.Cells);
        }
    }

    public class Sort
    {
        internal Range Rng;

        public void SetRange(Range Rng)
        {
            this.Rng = Rng;
        }
    }

    public class AutoFilter
    {
        internal AutoFilter(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }
}
