// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: fixes to ClosedXML 0.95.4's evaluator.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using ClosedXML.Excel;
using ExcelNumberFormat;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// ClosedXML 0.95.4 raises Excel errors as exceptions that its ISERROR, ISERR and ISNA let
    /// through, and its TEXT calls a method that the ExcelNumberFormat served here (1.1.0) no
    /// longer has. These four are registered again on each sheet's evaluator; the rest of the
    /// evaluation stays ClosedXML's. If ClosedXML's internals differ, the stock functions stay.
    /// </summary>
    internal static class CalcFunctions
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        internal static void Register(IXLWorksheet sheet)
        {
            try
            {
                object engine = sheet.GetType().GetProperty("CalcEngine", Any).GetValue(sheet, null);
                // Constant folding would evaluate ISERROR(1/0)'s argument while parsing.
                engine.GetType().GetProperty("OptimizeExpressions", Any).SetValue(engine, false, null);
                var table = (IDictionary)engine.GetType().GetProperty("Functions", Any).GetValue(engine, null);
                Assembly closedXml = typeof(XLWorkbook).Assembly;
                Type fnType = closedXml.GetType("ClosedXML.Excel.CalcEngine.CalcEngineFunction");
                Type definition = closedXml.GetType("ClosedXML.Excel.CalcEngine.FunctionDefinition");
                foreach (string name in new[] { "ISERROR", "ISERR", "ISNA", "TEXT" })
                {
                    int args = name == "TEXT" ? 2 : 1;
                    MethodInfo fn = typeof(CalcFunctions).GetMethod(name.Substring(0, 1) + name.Substring(1).ToLowerInvariant(), Any);
                    table[name] = Activator.CreateInstance(definition, Any, null, new object[] { args, args, Delegate.CreateDelegate(fnType, fn) }, null);
                }
            }
            catch (Exception)
            {
            }
        }

        // p is ClosedXML's List<Expression>; its items are evaluated through reflection.
        private static object Arg(object p, int i)
        {
            object expression = ((IList)p)[i];
            try
            {
                return expression.GetType().GetMethod("Evaluate", Type.EmptyTypes).Invoke(expression, null);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        // null: no error; else the error code.
        private static int? Error(object p)
        {
            try
            {
                object v = Arg(p, 0);
                if (v != null && v.GetType().Name == "ExpressionErrorType")
                    return v.ToString() == "NoValueAvailable" ? CellValues.xlErrNA : CellValues.xlErrValue;
                return null;
            }
            catch (Exception ex)
            {
                return CellValues.ErrorCode(ex) ?? CellValues.xlErrValue;
            }
        }

        private static object Iserror(object p) => Error(p) != null;

        private static object Iserr(object p)
        {
            int? code = Error(p);
            return code != null && code != CellValues.xlErrNA;
        }

        private static object Isna(object p) => Error(p) == CellValues.xlErrNA;

        private static object Text(object p)
        {
            object value = Arg(p, 0);
            string format = Convert.ToString(Arg(p, 1), CultureInfo.InvariantCulture);
            double number;
            if (value is string && double.TryParse((string)value, NumberStyles.Any, CultureInfo.CurrentCulture, out number))
                value = number;
            var nf = new NumberFormat(format);
            if (!nf.IsValid || value == null)
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            return nf.Format(value, CultureInfo.CurrentCulture, false);
        }
    }
}
