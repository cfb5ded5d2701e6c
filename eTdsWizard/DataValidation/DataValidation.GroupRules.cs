/*
 * Runs cross-sheet business rules by writing each rule's formula into a fixed cell of the
 * workbook's formula sheet, with @Row replaced by one record's sheet row, then recalculating and
 * reading the result back. A FALSE result adds a row to the shared error table. CreateControlTotal
 * copies a template workbook and fills configured cells with counts, sums or reference values.
 * GetMasterConfigValue supplies configuration names to both methods from the active MasterConfig
 * row for this product, form and year.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using eTDSWizard.InitialLoadConfigFile;
using eTdsWizard.ErrorTracing;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTdsWizard.DataValidation
{
    public partial class DataValidation
    {
        /// <summary>
        /// Business rules across sheets (group validation config: FormNo, TableName, SheetName,
        /// ExcelColumn, Formula, ErrorMsg, Warning). Each rule's Formula is an Excel formula with
        /// @Row standing for the sheet row of one record of TableName; it is evaluated in the
        /// workbook's "Data" sheet at (intFormulaRowNo, intFormulaColNo), and a FALSE result logs
        /// ErrorMsg on that row. A warning carries the BussinessValidationFail marker.
        /// </summary>
        public bool BusinessValidation(DataTable dtGroupValidation, string excelPath, DataTable dtError, DataSet dsWithData, out string strErrorMessage)
        {
            strErrorMessage = "";
            bool isValid = true;
            // A null or empty rule set returns true without starting Excel.
            if (dtGroupValidation == null || dtGroupValidation.Rows.Count == 0)
                return isValid;
            // These are declared before the try so that finally can tell whether Excel and the
            // workbook were ever opened.
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            try
            {
                // The sheet list gives each sheet's StartRow for this form, which is needed to
                // turn a record index into a sheet row.
                DataTable dtSheetList = loadConfigFiles.LoadingConfigFiles(GetMasterConfigValue("SheetListConfigName"));
                excelApp = new Excel.Application();
                excelWorkbook = excelApp.Workbooks.Open(excelPath);
                Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelWorkbook.Sheets[strFormulaSheetName];
                // The sheet is unprotected so the formula cell can be written.
                excelWorksheet.Unprotect(strPassword);
                foreach (DataRow drRule in dtGroupValidation.Rows)
                {
                    string strTable = drRule["TableName"].ToString();
                    string strSheet = drRule["SheetName"].ToString();
                    // A rule whose table has no data is skipped without an error.
                    if (!dsWithData.Tables.Contains(strTable))
                        continue;
                    // First throws when no sheet-list row matches this sheet and form, and
                    // int.Parse throws on a non-numeric StartRow; either ends in the catch with
                    // false.
                    int intStartRow = int.Parse(dtSheetList.AsEnumerable().Where(s => s.Field<string>("SheetName") == strSheet && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("StartRow")).First());
                    // Only "Y", after trimming and in any case, makes the rule a warning.
                    bool blnWarning = drRule["Warning"].ToString().Trim().ToUpper() == "Y";
                    for (int i = 0; i < dsWithData.Tables[strTable].Rows.Count; i++)
                    {
                        // Every @Row in the formula is replaced, so with StartRow 10 and record
                        // index 3, "=A@Row>B@Row" becomes "=A13>B13".
                        excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo] = drRule["Formula"].ToString().Replace("@Row", (intStartRow + i).ToString());
                        // Calculate runs before reading so that Value2 reflects the formula just
                        // written.
                        excelWorksheet.Calculate();
                        object objResult = ((Excel.Range)excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo]).Value2;
                        // Only a boolean FALSE counts as a failure; TRUE, numbers, text and Excel
                        // error values all pass.
                        if (objResult is bool && !(bool)objResult)
                        {
                            // A warning adds the marker to both the message and the warning text
                            // so AppendingErrorMessages can recognise it, and it leaves isValid
                            // unchanged.
                            if (blnWarning)
                                FillErrorDataTable(dtError, strTable, null, i, strSheet, drRule["ExcelColumn"].ToString(), "Details", drRule["ErrorMsg"].ToString() + "BussinessValidationFail", "Y BussinessValidationFail");
                            else
                            {
                                // ExcelRow "Details" with the record index i lets
                                // AppendingErrorMessages add StartRow later.
                                FillErrorDataTable(dtError, strTable, null, i, strSheet, drRule["ExcelColumn"].ToString(), "Details", drRule["ErrorMsg"].ToString(), "N");
                                isValid = false;
                            }
                        }
                    }
                }
                ((Excel.Range)excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo]).ClearContents();
            }
            catch (Exception ex)
            {
                // Validate compares this prefixed text with one exact cast-failure message to
                // detect the R1C1 setting.
                strErrorMessage = "Business Validation : " + ex.Message;
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + "()");
                isValid = false;
            }
            finally
            {
                // Closing without saving discards the formula writes and the unprotect, so the
                // file on disk is left as it was.
                if (excelWorkbook != null)
                    excelWorkbook.Close(false);
                if (excelApp != null)
                    excelApp.Quit();
            }
            return isValid;
        }

        // The correction rules read the same workbook, so they run like the regular ones.
        public bool BusinessValidation(DataTable dtGroupValidation, string excelPath, DataTable dtError, DataSet dsWithData, DataSet dsAllSheetData, out string strErrorMessage)
        {
            return BusinessValidation(dtGroupValidation, excelPath, dtError, dsWithData, out strErrorMessage);
        }

        /// <summary>
        /// Fills a copy of the control-sheet template (MasterConfig ControlSheetTemplate) with the
        /// totals named in the control-sheet config (FormNo, Cell, Function = Count, Sum or Ref,
        /// TableName, Column; Ref reads a reference variable such as @TAN) and saves it as
        /// ControlSheet.xls in the application folder.
        /// </summary>
        public void CreateControlTotal(DataSet dsWithData, Hashtable htReferenceVariable, out string strControlSheetPath)
        {
            // The output path is fixed, and the copy below overwrites any earlier control sheet.
            strControlSheetPath = Path.Combine(strApplicationPath, "ControlSheet.xls");
            // Values stored by Validate are reused; when they are still null, they are read from
            // MasterConfig here.
            if (strControlSheetConfigName == null)
                strControlSheetConfigName = GetMasterConfigValue("ControlSheetConfig");
            if (strControlSheetFileName == null)
                strControlSheetFileName = GetMasterConfigValue("ControlSheetTemplate");
            // An @AppPath placeholder or a relative path both resolve against the application
            // folder.
            string strTemplate = strControlSheetFileName.Replace("@AppPath", strApplicationPath);
            if (!Path.IsPathRooted(strTemplate))
                strTemplate = Path.Combine(strApplicationPath, strTemplate);
            File.Copy(strTemplate, strControlSheetPath, true);

            Excel.Application excelApp = new Excel.Application();
            Excel.Workbook excelWorkbook = excelApp.Workbooks.Open(strControlSheetPath);
            try
            {
                Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelWorkbook.Worksheets[1];
                // Only rows for this form are applied, in file order.
                foreach (DataRow drTotal in loadConfigFiles.LoadingConfigFiles(strControlSheetConfigName).AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo))
                {
                    string strTable = drTotal["TableName"].ToString();
                    string strColumn = drTotal["Column"].ToString();
                    object objValue;
                    switch (drTotal["Function"].ToString().ToUpper())
                    {
                        case "COUNT":
                            // A table with no data counts as 0.
                            objValue = dsWithData.Tables.Contains(strTable) ? dsWithData.Tables[strTable].Rows.Count : 0;
                            break;
                        case "SUM":
                            // Empty or non-numeric cells add 0, so "100", "abc" and "50.5" sum to
                            // 150.5.
                            objValue = dsWithData.Tables.Contains(strTable) ? dsWithData.Tables[strTable].AsEnumerable().Sum(s => double.TryParse(s[strColumn].ToString(), out double dblAmount) ? dblAmount : 0) : 0;
                            break;
                        default:
                            // Any other function reads the reference variable named in Column; a
                            // missing variable writes an empty string.
                            objValue = htReferenceVariable != null && htReferenceVariable.ContainsKey(strColumn) ? htReferenceVariable[strColumn].ToString() : "";
                            break;
                    }
                    // Cell holds an A1-style address such as "C5".
                    excelWorksheet.Range[drTotal["Cell"].ToString()].Value2 = objValue;
                }
                // Alerts are turned off so that Save does not stop on a prompt.
                excelApp.DisplayAlerts = false;
                excelWorkbook.Save();
            }
            finally
            {
                // The workbook was already saved, so closing without saving loses nothing.
                excelWorkbook.Close(false);
                excelApp.Quit();
            }
        }

        /// <summary>
        /// Distinct followed by SingleOrDefault returns null when no active row matches and throws
        /// when the matching rows hold different values.
        /// </summary>
        private string GetMasterConfigValue(string strColumnName)
        {
            return (from s in loadConfigFiles.LoadingConfigFiles("MasterConfig.xml").AsEnumerable()
                    where s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                    select s.Field<string>(strColumnName)).Distinct().SingleOrDefault();
        }
    }
}
