using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using eTdsWizard.ErrorTracing;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTdsWizard.DataValidation
{
    /// <summary>
    /// Writes the validation messages back onto the user's workbook: each data sheet carries its
    /// messages in the column after its LastCol (sheet list config), on the row of the error.
    /// Errors that no cell holds go to StaticErrors.txt in the application folder.
    /// </summary>
    public partial class UpdateErrorsOntoExcel
    {
        private IEnumerable<DataRow> GetFormSheets()
        {
            return dtSheetConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo);
        }

        private int GetErrorColumn(string strSheetName)
        {
            return int.Parse(GetFormSheets().Where(s => s.Field<string>("SheetName") == strSheetName).Select(s => s.Field<string>("LastCol")).First()) + 1;
        }

        /// <summary>
        /// Opens the workbook, lets the action change it, saves it and closes it; an error is
        /// logged and returned in strErrorMessage.
        /// </summary>
        private void UpdateWorkbook(string excelPath, Action<Excel.Workbook> action, out string strErrorMessage)
        {
            strErrorMessage = "";
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            try
            {
                excelApp = new Excel.Application();
                excelWorkbook = excelApp.Workbooks.Open(excelPath);
                action(excelWorkbook);
                excelApp.DisplayAlerts = false;
                excelWorkbook.Save();
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                Logger.WriteLog(ex.Message + " " + GetType().FullName + " UpdateWorkbook()");
            }
            finally
            {
                if (excelWorkbook != null)
                    excelWorkbook.Close(false);
                if (excelApp != null)
                    excelApp.Quit();
            }
        }

        public void ResetExcelErrorMessageColumn(string excelPath, out string strErrorMessage)
        {
            UpdateWorkbook(excelPath, excelWorkbook =>
            {
                foreach (DataRow drSheet in GetFormSheets())
                {
                    Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelWorkbook.Worksheets[drSheet.Field<string>("SheetName")];
                    excelWorksheet.Unprotect(strPassword);
                    int intErrorColumn = GetErrorColumn(drSheet.Field<string>("SheetName"));
                    int intStartRow = int.Parse(drSheet.Field<string>("StartRow"));
                    int intLastRow = excelWorksheet.UsedRange.Row + excelWorksheet.UsedRange.Rows.Count - 1;
                    if (intLastRow >= intStartRow)
                        ((Excel.Range)excelWorksheet.Range[excelWorksheet.Cells[intStartRow, intErrorColumn], excelWorksheet.Cells[intLastRow, intErrorColumn]]).ClearContents();
                }
            }, out strErrorMessage);
        }

        /// <summary>
        /// Returns false when any message is an error; warnings alone leave the data valid.
        /// </summary>
        public bool WriteErrorMeesagesOnExcel(DataTable dtFinalErrorsLog, string excelPath, out string strErrorMessage, out bool blnStaticErrors)
        {
            strErrorMessage = "";
            blnStaticErrors = false;
            // A merged cell carries its flags comma-joined, e.g. "Y,Y" for two warnings.
            Func<DataRow, bool> isWarning = s => (s.Field<string>("Warning") ?? "").Split(',').All(w => w.Trim().ToUpper() == "Y");
            Func<DataRow, bool> isStatic = s => string.IsNullOrEmpty(s.Field<string>("ExcelSheetName")) || string.IsNullOrEmpty(s.Field<string>("ExcelColumn"))
                || s.Field<string>("ExcelColumn").ToUpper() == "STATIC" || s.Field<string>("ExcelColumn").ToUpper() == "STATICCOMPUTE";
            DataRow[] drStatic = dtFinalErrorsLog.AsEnumerable().Where(isStatic).ToArray();
            if (drStatic.Length > 0)
            {
                File.WriteAllText(Path.Combine(strApplicationPath, "StaticErrors.txt"), CreatestaticErrorTextFile(drStatic.CopyToDataTable()).ToString());
                blnStaticErrors = true;
            }

            var cellErrors = dtFinalErrorsLog.AsEnumerable().Where(s => !isStatic(s)).GroupBy(s => new { Sheet = s.Field<string>("ExcelSheetName"), Row = s.Field<string>("ExcelRow") }).ToList();
            if (cellErrors.Count > 0)
                UpdateWorkbook(excelPath, excelWorkbook =>
                {
                    foreach (var cell in cellErrors)
                    {
                        Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelWorkbook.Worksheets[cell.Key.Sheet];
                        excelWorksheet.Unprotect(strPassword);
                        // A numeric column becomes its letters, e.g. 3 gives "C: <message>".
                        string strMessages = string.Join(" | ", cell.Select(s => (double.TryParse(s.Field<string>("ExcelColumn"), out double dblColumn) ? commonModule.getColumnName(dblColumn) : s.Field<string>("ExcelColumn"))
                            + ": " + (isWarning(s) ? "Warning - " : "") + s.Field<string>("ErrorMessage")));
                        excelWorksheet.Cells[int.Parse(cell.Key.Row), GetErrorColumn(cell.Key.Sheet)] = strMessages;
                    }
                }, out strErrorMessage);
            return dtFinalErrorsLog.AsEnumerable().All(isWarning);
        }
    }
}
