// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: a block of cells.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    internal enum RangeKind { Cells, Rows, Columns }

    /// <summary>
    /// A rectangle of cells on a sheet (1-based, inclusive). Value/Value2 give a scalar for one
    /// cell and a 1-based object[,] for more; assigning an array writes a block, a string that
    /// starts with "=" is a formula, and formula cells read back their calculated value.
    /// </summary>
    public class Range
    {
        internal readonly Worksheet Ws;
        internal readonly int R1, C1, R2, C2;
        internal readonly RangeKind Kind;
        // Set on the range of an AutoFilter: the sheet rows left visible (header first).
        internal List<int> VisibleRows;

        internal Range(Worksheet ws, int r1, int c1, int r2, int c2, RangeKind kind)
        {
            Ws = ws;
            R1 = r1; C1 = c1; R2 = r2; C2 = c2;
            Kind = kind;
        }

        private IXLWorksheet Sheet => Ws.Sheet;
        private int Height => R2 - R1 + 1;
        private int Width => C2 - C1 + 1;
        private bool WholeRows => C1 == 1 && C2 == XLHelper.MaxColumnNumber;
        private bool WholeColumns => R1 == 1 && R2 == XLHelper.MaxRowNumber;

        public Worksheet Worksheet => Ws;
        public Application Application => Ws.Application;
        public int Row => R1;
        public int Column => C1;

        public int Count
        {
            get
            {
                if (Kind == RangeKind.Rows) return Height;
                if (Kind == RangeKind.Columns) return Width;
                return (int)Math.Min(int.MaxValue, (long)Height * Width);
            }
        }

        public Range Rows => new Range(Ws, R1, C1, R2, C2, RangeKind.Rows);
        public Range Columns => new Range(Ws, R1, C1, R2, C2, RangeKind.Columns);
        public Range Cells => new Range(Ws, R1, C1, R2, C2, RangeKind.Cells);

        /// <summary>Item(i): the i-th row of Rows, the i-th column of Columns, else the i-th cell across then down.</summary>
        public dynamic this[object RowIndex]
        {
            get { return At(RowIndex); }
            set { At(RowIndex).Value = value; }
        }

        /// <summary>Item(row, column), relative to the top-left cell; column may be a letter.</summary>
        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get { return At(RowIndex, ColumnIndex); }
            set { At(RowIndex, ColumnIndex).Value = value; }
        }

        private Range At(object index)
        {
            int i = Convert.ToInt32(index);
            if (Kind == RangeKind.Rows)
                return new Range(Ws, R1 + i - 1, C1, R1 + i - 1, C2, RangeKind.Rows);
            if (Kind == RangeKind.Columns)
                return new Range(Ws, R1, C1 + i - 1, R2, C1 + i - 1, RangeKind.Columns);
            int r = R1 + (i - 1) / Width, c = C1 + (i - 1) % Width;
            return new Range(Ws, r, c, r, c, RangeKind.Cells);
        }

        private Range At(object row, object column)
        {
            int r = R1 + Convert.ToInt32(row) - 1;
            int c = column is string ? XLHelper.GetColumnNumberFromLetter((string)column) : Convert.ToInt32(column);
            c = C1 + c - 1;
            return new Range(Ws, r, c, r, c, RangeKind.Cells);
        }

        public dynamic Value
        {
            get { return Read(false); }
            set { Write(value); }
        }

        public dynamic Value2
        {
            get { return Read(true); }
            set { Write(value); }
        }

        /// <summary>The formula text ("=..."), or the constant as text; setting one formula on many cells moves its relative references as Excel does.</summary>
        public dynamic Formula
        {
            get
            {
                if (Height == 1 && Width == 1)
                    return FormulaOf(Sheet.Cell(R1, C1));
                var result = (object[,])Array.CreateInstance(typeof(object), new[] { Height, Width }, new[] { 1, 1 });
                for (int r = 0; r < Height; r++)
                    for (int c = 0; c < Width; c++)
                        result[r + 1, c + 1] = FormulaOf(Sheet.Cell(R1 + r, C1 + c));
                return result;
            }
            set
            {
                string text = value as string;
                if (text == null || !text.StartsWith("=") || (Height == 1 && Width == 1))
                {
                    Write(value);
                    return;
                }
                IXLCell first = Sheet.Cell(R1, C1);
                first.FormulaA1 = text;
                string r1c1 = first.FormulaR1C1;
                for (int r = R1; r <= R2; r++)
                    for (int c = C1; c <= C2; c++)
                        if (r != R1 || c != C1)
                            Sheet.Cell(r, c).FormulaR1C1 = r1c1;
            }
        }

        private static string FormulaOf(IXLCell cell)
        {
            if (cell.HasFormula)
                return "=" + cell.FormulaA1;
            object v = CellValues.Read(cell, false);
            return v == null ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>Values are calculated when read; nothing to do.</summary>
        public object Calculate()
        {
            return true;
        }

        public object Clear()
        {
            Sheet.Range(R1, C1, R2, C2).Clear(XLClearOptions.All);
            return true;
        }

        public object ClearContents()
        {
            Sheet.Range(R1, C1, R2, C2).Clear(XLClearOptions.Contents);
            return true;
        }

        /// <summary>Whole rows (or Rows[i]) are deleted and the rows below move up; whole columns move left; other cells move up.</summary>
        public object Delete(object Shift = null)
        {
            if (Kind == RangeKind.Rows || WholeRows)
                Sheet.Rows(R1, R2).Delete();
            else if (Kind == RangeKind.Columns || WholeColumns)
                Sheet.Columns(C1, C2).Delete();
            else
                Sheet.Range(R1, C1, R2, C2).Delete(XLShiftDeletedCells.ShiftCellsUp);
            return true;
        }

        /// <summary>Inserts blank cells here (columns move right or rows move down), or, after Copy(), the copied cells.</summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            Range src = Application.Clipboard;
            if (!(Shift is XlInsertShiftDirection) && src != null)
            {
                int lastRow = src.LastRowInUse();
                if (src.WholeColumns)
                {
                    IXLRange copied = src.Sheet.Range(1, src.C1, lastRow, src.C2);
                    Sheet.Column(C1).InsertColumnsBefore(src.Width);
                    copied.CopyTo(Sheet.Cell(1, C1));
                }
                else
                {
                    IXLRange copied = src.Sheet.Range(src.R1, src.C1, lastRow, src.LastColumnInUse());
                    Sheet.Row(R1).InsertRowsAbove(lastRow - src.R1 + 1);
                    copied.CopyTo(Sheet.Cell(R1, C1));
                }
                return true;
            }
            bool toRight = Shift is XlInsertShiftDirection && (XlInsertShiftDirection)Shift == XlInsertShiftDirection.xlShiftToRight;
            if (Kind == RangeKind.Columns || WholeColumns)
                Sheet.Column(C1).InsertColumnsBefore(Width);
            else if (Kind == RangeKind.Rows || WholeRows)
                Sheet.Row(R1).InsertRowsAbove(Height);
            else if (toRight)
                Sheet.Range(R1, C1, R2, C2).InsertColumnsBefore(Width);
            else
                Sheet.Range(R1, C1, R2, C2).InsertRowsAbove(Height);
            return true;
        }

        /// <summary>Copies to Destination, or onto the clipboard for Insert/Paste (rows an AutoFilter hid are left out).</summary>
        public object Copy(object Destination = null)
        {
            Range dest = Destination as Range;
            if (dest != null)
            {
                Sheet.Range(R1, C1, LastRowInUse(), LastColumnInUse()).CopyTo(dest.Sheet.Cell(dest.R1, dest.C1));
                return true;
            }
            Application.Clipboard = this;
            Application.ClipboardRows = VisibleRows == null ? null : new List<int>(VisibleRows);
            return true;
        }

        /// <summary>Sorts the rows of this range on the column of Key1 (blank cells last, as Excel does).</summary>
        public object Sort(object Key1 = null, XlSortOrder Order1 = XlSortOrder.xlAscending)
        {
            Range key = Key1 as Range;
            int column = key == null ? 1 : key.C1 - C1 + 1;
            Sheet.Range(R1, C1, R2, C2).Sort(column, Order1 == XlSortOrder.xlDescending ? XLSortOrder.Descending : XLSortOrder.Ascending, false, true);
            return true;
        }

        /// <summary>Filters the rows below the first on column Field equal to Criteria1; Worksheet.AutoFilter.Range then copies only those.</summary>
        public object AutoFilter(object Field = null, object Criteria1 = null, XlAutoFilterOperator Operator = XlAutoFilterOperator.xlAnd, object Criteria2 = null, object VisibleDropDown = null)
        {
            int column = C1 + Convert.ToInt32(Field) - 1;
            string wanted = Convert.ToString(Criteria1, CultureInfo.InvariantCulture).TrimStart('=');
            var filtered = new Range(Ws, R1, C1, R2, C2, RangeKind.Cells) { VisibleRows = new List<int> { R1 } };
            for (int r = R1 + 1; r <= R2; r++)
            {
                object v = CellValues.Read(Sheet.Cell(r, column), false);
                if (string.Equals(Convert.ToString(v, CultureInfo.InvariantCulture), wanted, StringComparison.OrdinalIgnoreCase))
                    filtered.VisibleRows.Add(r);
            }
            Ws.Filter = new AutoFilter(filtered);
            return true;
        }

        internal int LastRowInUse()
        {
            if (!WholeColumns)
                return R2;
            IXLRange used = Sheet.RangeUsed();
            return used == null ? R1 : Math.Max(R1, used.RangeAddress.LastAddress.RowNumber);
        }

        internal int LastColumnInUse()
        {
            if (!WholeRows)
                return C2;
            IXLRange used = Sheet.RangeUsed();
            return used == null ? C1 : Math.Max(C1, used.RangeAddress.LastAddress.ColumnNumber);
        }

        private object Read(bool value2)
        {
            if (Height == 1 && Width == 1)
                return CellValues.Read(Sheet.Cell(R1, C1), value2);
            var result = (object[,])Array.CreateInstance(typeof(object), new[] { Height, Width }, new[] { 1, 1 });
            for (int r = 0; r < Height; r++)
                for (int c = 0; c < Width; c++)
                    result[r + 1, c + 1] = CellValues.Read(Sheet.Cell(R1 + r, C1 + c), value2);
            return result;
        }

        private void Write(object value)
        {
            var block = value as object[,];
            if (block == null)
            {
                for (int r = R1; r <= R2; r++)
                    for (int c = C1; c <= C2; c++)
                        CellValues.Write(Sheet.Cell(r, c), value);
                return;
            }
            int rows = Math.Min(Height, block.GetLength(0)), cols = Math.Min(Width, block.GetLength(1));
            int lr = block.GetLowerBound(0), lc = block.GetLowerBound(1);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < cols; c++)
                    CellValues.Write(Sheet.Cell(R1 + r, C1 + c), block[lr + r, lc + c]);
        }
    }
}
