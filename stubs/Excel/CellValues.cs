// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: cell values as COM gives and takes them.
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    internal static class CellValues
    {
        // The Int32 values COM hands back for error cells.
        internal const int xlErrDiv0 = -2146826281, xlErrNA = -2146826246, xlErrName = -2146826259, xlErrNull = -2146826288,
            xlErrNum = -2146826252, xlErrRef = -2146826265, xlErrValue = -2146826273;

        /// <summary>null for an empty cell; double, string, bool, or DateTime (Value2: its serial number); an error code for a failed formula.</summary>
        internal static object Read(IXLCell cell, bool value2)
        {
            if (cell.HasFormula)
            {
                try
                {
                    return FromClosedXml(cell.Value, value2);
                }
                catch (Exception ex)
                {
                    int? code = ErrorCode(ex);
                    if (code.HasValue && code.Value != xlErrName)
                        return code.Value;
                    // A function ClosedXML lacks: the result Excel stored in the file, if any.
                    object cached = cell.CachedValue;
                    if (cached != null && !(cached is string && ((string)cached).Length == 0))
                        return FromClosedXml(cached, value2);
                    return code ?? xlErrValue;
                }
            }
            object v = cell.Value;
            if (v is string && ((string)v).Length == 0)
                return null;
            return FromClosedXml(v, value2);
        }

        internal static object FromClosedXml(object v, bool value2)
        {
            if (v is DateTime && value2)
                return ((DateTime)v).ToOADate();
            if (v is TimeSpan)
                return ((TimeSpan)v).TotalDays;
            if (v is int || v is long || v is decimal || v is float)
                return Convert.ToDouble(v);
            return v;
        }

        /// <summary>The Excel error a ClosedXML evaluation exception stands for; null when it is not one.</summary>
        internal static int? ErrorCode(Exception ex)
        {
            while (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
                ex = ex.InnerException;
            switch (ex.GetType().Name)
            {
                case "DivisionByZeroException": return xlErrDiv0;
                case "NoValueAvailableException": return xlErrNA;
                case "NameNotRecognizedException": return xlErrName;
                case "NullValueException": return xlErrNull;
                case "NumberException": return xlErrNum;
                case "CellReferenceException": return xlErrRef;
                case "CellValueException": return xlErrValue;
                default: return null;
            }
        }

        /// <summary>As typing into the cell: "=..." is a formula, "'..." is text, other text becomes a number or date where it reads as one.</summary>
        internal static void Write(IXLCell cell, object value)
        {
            if (value is System.Reflection.Missing)
                return;
            if (value == null || value is DBNull)
            {
                cell.Clear(XLClearOptions.Contents);
                return;
            }
            string text = value as string;
            if (text != null && text.Length > 1 && text[0] == '=')
            {
                cell.FormulaA1 = text;
                return;
            }
            if (value is Range)
                value = ((Range)value).Value;
            cell.Value = value;
        }
    }
}
