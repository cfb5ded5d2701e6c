/*
 * Reads an Excel tax-form workbook through OLE DB into a DataSet and reshapes such a workbook in
 * place through Excel interop. ReadExcelToTable uses the master config row for the chosen year and
 * form to find the expected template version and sheet-list config. It confirms every listed sheet
 * exists and checks the version cell on the Welcome sheet, then loads each listed sheet into its
 * own table and passes the result to ValidateExcelTemplate. FilterWorkbook restores or creates an
 * "_Original" backup, then adds a key column to Deductee_Corrected and a match flag to
 * Deductee_Submitted. It then replaces Deductee_Submitted with only its flagged rows. IsACEDriver
 * and Provider are not local to ReadExcelToTable, so a provider switch made during one call
 * carries into later calls.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Data.OleDb;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using eTdsWizard.ErrorTracing;
using Excel = Microsoft.Office.Interop.Excel;
using Range = Microsoft.Office.Interop.Excel.Range;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;
using System.Collections.Generic;
using System.Xml;


namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        #region VariableDeclaration
        /// <summary>
        /// The parameter of ReadExcelToTable has the same name and shadows this field, so every
        /// assignment to dtMasterConfig inside that method changes the parameter, not this field.
        /// </summary>
        DataTable dtMasterConfig;
        private const string strFormulaSheetName = "Data";
        private const int intFormulaColNo = 100;
        private const int intFormulaRowNo = 2000;
        private const string strPassword = "<SHEET_PASSWORD>";
        #endregion

        /// <summary>
        /// Returns a DataSet with one table per configured sheet, each named after that sheet.
        /// isValidExcelSheet becomes true only when ValidateExcelTemplate approves the result. Any
        /// exception is caught: the method still returns dsNew, which is never null but may hold
        /// only the tables added before the failure, and strErrorMessage carries the message.
        /// </summary>
        private System.Data.DataSet ReadExcelToTable(string excelPath, string selectedYear, string selectedFormNo, DataTable dtMasterConfig, out bool isValidExcelSheet, out string strErrorMessage)
        {
            DataSet dsNew = new DataSet();
            strErrorMessage = "";
            try
            {
                DataRow[] drSelected;
                string strActive, strSheetNamesConfig, strVersionOfExcel = "";
                // These feed the version lookup. For .xls the version is read at Rows[3-2][7-1] =
                // Rows[1][6]. After the first row is deleted, that is sheet row 3, column G. For
                // .xlsx only index 6 (column G) is used.
                int intColumnIndex = 3, intColumnIndexValue = 7;
                isValidExcelSheet = false;

                string connectstr = null;
                string fileExtention = System.IO.Path.GetExtension(excelPath);
                // The extension test ignores case; any extension other than .xls or .xlsx leaves
                // connectstr null. HDR=NO makes the first sheet row ordinary data and names the
                // columns F1, F2 and so on, while IMEX=1 reads mixed-type columns as text.
                if (fileExtention.ToUpper() == ".XLS")
                {
                    connectstr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                }
                else if (fileExtention.ToUpper() == ".XLSX")
                {
                    connectstr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelPath + ";Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                }
                // SingleOrDefault in the next two lines throws if more than one active row matches
                // the year and form, and gives null if none does.
                drSelected = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).ToArray();
                strSheetNamesConfig = drSelected.AsEnumerable().Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                strActive = drSelected.AsEnumerable().Select(s => s.Field<string>("ExcelCurrentVersion")).SingleOrDefault();
                // The sheet-list config replaces the master table here. CopyToDataTable below
                // throws when no row has the selected form number, and the outer catch turns that
                // into strErrorMessage.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles(strSheetNamesConfig);
                DataRow[] drSelectedForNo = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo).ToArray();
                DataTable dtSheetNames = drSelectedForNo.CopyToDataTable();
                List<string> listSheetNames = dtSheetNames.AsEnumerable().Select(s => s.Field<string>("SheetName")).ToList();
                using (OleDbConnection connection = new OleDbConnection(connectstr))
                {
                    // The loop retries the open only when the Jet/ACE driver reports "Unexpected
                    // error from external database driver". After that error IsACEDriver is set
                    // and the next pass rebuilds the connection string for the ACE provider. Any
                    // other error, or that error again once IsACEDriver is set, is rethrown to the
                    // outer catch.
                    while (true)
                    {
                        try
                        {
                            // When IsACEDriver is already set, possibly by an earlier call, the
                            // ACE provider string is rebuilt before the first open attempt. Here
                            // the extension comparisons are case-sensitive.
                            if (IsACEDriver)
                            {
                                Provider = "Microsoft.ACE.OLEDB.12.0";
                                if (fileExtention == ".xls")
                                {
                                    connectstr = "Provider=" + Provider + ";Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                                }

                                else if (fileExtention == ".xlsx")
                                {
                                    connectstr = "Provider=" + Provider + ";Data Source=" + excelPath + ";Extended Properties='Excel 12.0;HDR=NO;IMEX=1'";
                                }
                                connection.ConnectionString = connectstr;
                            }
                            connection.Open();
                            break;
                        }
                        catch (Exception ex)
                        {
                            if (!IsACEDriver && ex.Message.Contains("Unexpected error from external database driver"))
                            {
                                Logger.WriteLog(ex.Message + " Reading Excel sheet()");
                                IsACEDriver = true;

                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    // Worksheets appear in the OLE DB schema with a trailing "$", and names with
                    // special characters are wrapped in single quotes, so the quotes are stripped
                    // before comparing. Named ranges have no "$" and are filtered out.
                    DataTable dtSheetsArray = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" });
                    List<string> listSheetsNamesExcel = dtSheetsArray.AsEnumerable().Where(s => s.Field<string>("TABLE_NAME").Contains("$")).Select(s => s.Field<string>("TABLE_NAME")).ToList();
                    int schemaSheetCount = 0;
                    // Each configured name adds at most one to the count because of the break. For
                    // example, if the config lists three sheets but only two exist in the
                    // workbook, the count is 2 and the method throws.
                    foreach (string item in listSheetNames)
                    {
                        foreach (string itemSchemaExcel in listSheetsNamesExcel)
                        {
                            if (item + "$" == itemSchemaExcel.Replace("'", ""))//For spl char
                            {
                                schemaSheetCount++;
                                break;
                            }
                        }
                    }
                    if (listSheetNames.Count != schemaSheetCount)
                        throw new System.ApplicationException("Invalid Excel file. Required Sheets missing.");
                    {
                        bool isConfigSheetRead = false;
                        int intSheetsCount = listSheetNames.Count;
                        // The loop starts at -1 so the first pass reads the Welcome sheet for the
                        // version check. On that pass isConfigSheetRead is false, so
                        // listSheetNames[-1] is never evaluated. Passes 0 to count-1 then read
                        // each configured sheet.
                        for (int i = -1; i < intSheetsCount; i++)
                        {
                            // A fresh table is needed on every pass because the previous one now
                            // belongs to dsNew.
                            dtMasterConfig = null;
                            dtMasterConfig = new System.Data.DataTable();
                            if (!isConfigSheetRead)
                            {
                                string strSQl = string.Format("SELECT * FROM [{0}${1}:{2}]", "Welcome", "A1", "Z");
                                using (OleDbDataAdapter adapter = new OleDbDataAdapter(strSQl, connectstr))
                                {
                                    oCls_Memory.Chk_flush_memory();
                                    adapter.Fill(dtMasterConfig);
                                }
                            }
                            else if (listSheetNames[i] == "Deductee_Submitted")
                            {
                                // The Deductee_Submitted entry is filled from the NewSheet range
                                // rather than from a sheet of that name. Its table name is set
                                // again at the end of the loop.
                                string strSQl = string.Format("SELECT * FROM [{0}${1}:{2}]", "NewSheet", "A1", "CZ");
                                using (OleDbDataAdapter adapter = new OleDbDataAdapter(strSQl, connectstr))
                                {
                                    oCls_Memory.Chk_flush_memory();
                                    dtMasterConfig.TableName = "Deductee_Submitted";
                                    adapter.Fill(dtMasterConfig);
                                }
                            }
                            else
                            {
                                string strSQl = string.Format("SELECT * FROM [{0}${1}:{2}]", listSheetNames[i], "A1", "CZ");
                                using (OleDbDataAdapter adapter = new OleDbDataAdapter(strSQl, connectstr))
                                {
                                    oCls_Memory.Chk_flush_memory();
                                    adapter.Fill(dtMasterConfig);
                                }
                            }
                            if (isConfigSheetRead)
                            {
                                // On data sheets, rows with an empty first column (F1, given
                                // HDR=NO) are dropped. AcceptChanges is called so the deleted rows
                                // actually leave the table before row 0 is removed.
                                if (dtMasterConfig.Columns.Contains("F1"))
                                {
                                    List<DataRow> drlRemove = dtMasterConfig.AsEnumerable().Where(a => a.Field<string>("F1") == null).ToList();
                                    drlRemove.ForEach(r => r.Delete());
                                    dtMasterConfig.AcceptChanges();
                                }
                            }
                            // With HDR=NO, row 0 is the sheet's header row, and it is removed from
                            // every table, Welcome included. An empty sheet makes Rows[0] throw,
                            // and the outer catch reports it.
                            dtMasterConfig.Rows[0].Delete();
                            dtMasterConfig.AcceptChanges();
                            if ((!isConfigSheetRead))//Read the excel version from the sheet
                            {
                                strVersionOfExcel = "";
                                isConfigSheetRead = true;
                                if (fileExtention.ToUpper() == ".XLS")
                                {
                                    
                                        strVersionOfExcel = dtMasterConfig.Rows[intColumnIndex - 2][intColumnIndexValue - 1].ToString();                                      
                                }
                                else if (fileExtention.ToUpper() == ".XLSX")
                                {
                                    int intRowCount = 0;
                                    // Scans column G downward until it finds a non-empty cell. If
                                    // the whole column is empty, Rows[intRowCount] eventually
                                    // throws and the outer catch reports it.
                                    while (strVersionOfExcel == "")
                                    {
                                        strVersionOfExcel =  dtMasterConfig.Rows[intRowCount][intColumnIndexValue - 1].ToString();
                                        intRowCount++;
                                    }
                                   
                                }
                                // Any difference from the ExcelCurrentVersion in config aborts the
                                // read; for example, "2.1" read against an expected "2.2" throws.
                                if (strVersionOfExcel != strActive)
                                    throw new System.ApplicationException("Excel version mismatch. Select Excel of latest version : " + strActive + " from " + Application.StartupPath);
                            }
                            else
                            {
                                // The Welcome pass adds nothing, so tables are added in order
                                // starting at index 0. That means dsNew.Tables[i] is the table
                                // just added for listSheetNames[i].
                                dsNew.Tables.Add(dtMasterConfig);
                                dsNew.Tables[i].TableName = listSheetNames[i];
                            }
                        }
                        // Validation runs only after every sheet has loaded; its message
                        // overwrites strErrorMessage.
                        isValidExcelSheet = ValidateExcelTemplate(dtSheetNames, dsNew, out strErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // The line number is taken from the text after the last ":line" in the stack trace
                // and appended to the message. A trace without line information leaves the
                // message without a number.
                int line = (new StackTrace(ex, true)).GetFrame(0).GetFileLineNumber();
                var lStackText = ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line") + 5);
                int iLine;
                strErrorMessage = int.TryParse(lStackText, out iLine) ? ex.Message + iLine : ex.Message;
                isValidExcelSheet = false;
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            finally
            {
                // Forces a collection after every read, whether it succeeded or failed.
                GC.Collect();
                   
            }
            return dsNew;
        }
        /// <summary>
        /// Rewrites the workbook at excelPath and saves it in place. It adds a B_C key column to
        /// Deductee_Corrected and a 0/1 match flag to Deductee_Submitted, then keeps only the
        /// Submitted rows whose flag is 1.
        /// </summary>
        private void FilterWorkbook(string excelPath)
        {
            // Worked example: "C:\f\Form.xlsx" gives the backup "C:\f\Form_Original.xlsx". If the
            // backup exists, it is copied back over the working file, so every run starts from the
            // same untouched content; otherwise the current file becomes the backup. A path
            // without ".xlsx" gets the suffix after its full name.
            string strToProcessEx = excelPath.Replace(".xlsx", "");
            strToProcessEx = strToProcessEx + "_Original.xlsx";
            if (System.IO.File.Exists(strToProcessEx))
            {
                string strToProceed = strToProcessEx.Replace("_Original", "");
                System.IO.File.Copy(strToProcessEx, strToProceed, true);
            }
            else
            {
                System.IO.File.Copy(excelPath, strToProcessEx, true);
            }
            Excel.Application xlApp = new Excel.Application();
            xlApp.CutCopyMode = Excel.XlCutCopyMode.xlCut;
            Excel.Workbook workbook = null;
            Excel.Worksheet worksheet = null;
            Excel.Worksheet hiddenWorksheet = null, configWorksheet = null;
            Excel.Range range = null;

            try
            {
                if (excelPath.Contains("27EQ"))
                {
                    // In this branch a column is inserted at AA of Deductee_Corrected. Rows 2 to
                    // the used-row count then get a key joining B and C with "_", for example B2
                    // "X" and C2 "Y" give "X_Y".
                    workbook = xlApp.Workbooks.Open(excelPath, Editable: true);
                    worksheet = workbook.Worksheets["Deductee_Corrected"];
                    Excel.Range colCutto = worksheet.get_Range("B:B");
                    Excel.Range colTargetto = worksheet.get_Range("AA:AA");
                    colTargetto.Insert(colCutto.Copy());
                    Marshal.ReleaseComObject(colTargetto);
                    Marshal.ReleaseComObject(colCutto);
                    // UsedRange.Rows.Count is used as the last row number, which matches real
                    // sheet rows only when the used range starts at row 1.
                    int usedRowCountto = worksheet.UsedRange.Rows.Count;
                    worksheet.get_Range("AA2:AA" + usedRowCountto.ToString()).Formula = "=CONCAT(B2,\"_\",C2)";

                    hiddenWorksheet = workbook.Worksheets["Deductee_Submitted"];
                    Excel.Range colCut = hiddenWorksheet.get_Range("Z:Z");
                    Excel.Range colTarget = hiddenWorksheet.get_Range("AB:AB");
                    colTarget.Insert(colCut.Copy());
                    Marshal.ReleaseComObject(colTarget);
                    Marshal.ReleaseComObject(colCut);
                    int usedRowCount = hiddenWorksheet.UsedRange.Rows.Count;
                    // The flag is 1 when the row's A_B key appears in the Corrected key column AA,
                    // and 0 otherwise; the later AutoFilter keeps rows equal to 1.
                    hiddenWorksheet.get_Range("AB2:AB" + usedRowCount.ToString()).Formula = "=IF(ISERROR(VLOOKUP(CONCAT(A2,\"_\",B2), Deductee_Corrected!AA:AA,1,FALSE)),0,1)";
                }
                else if (excelPath.Contains("27Q"))
                {
                    workbook = xlApp.Workbooks.Open(excelPath, Editable: true);
                    worksheet = workbook.Worksheets["Deductee_Corrected"];
                    // A new column is inserted just before the last used column, pushing that
                    // column right. The key formula itself is written to the fixed column AI.
                    int intColIndex = worksheet.UsedRange.Columns.Count;
                    Excel.Range colTarget = (Excel.Range)worksheet.Columns[intColIndex];
                    colTarget.Insert(Excel.XlInsertShiftDirection.xlShiftToRight);
                    Marshal.ReleaseComObject(colTarget);
                    int intUsedRowsCount = worksheet.UsedRange.Rows.Count;
                    worksheet.get_Range("AI2:AI" + intUsedRowsCount.ToString()).Formula = "=CONCAT(B2,\"_\",C2)";


                    hiddenWorksheet = workbook.Worksheets["Deductee_Submitted"];
                    intColIndex = hiddenWorksheet.UsedRange.Columns.Count;
                    colTarget = (Excel.Range)hiddenWorksheet.Columns[intColIndex];
                    colTarget.Insert(Excel.XlInsertShiftDirection.xlShiftToRight);
                    Marshal.ReleaseComObject(colTarget);
                    intUsedRowsCount = hiddenWorksheet.UsedRange.Rows.Count;
                    hiddenWorksheet.get_Range("AJ2:AJ" + intUsedRowsCount.ToString()).Formula = "=IF(ISERROR(VLOOKUP(CONCAT(A2,\"_\",B2), Deductee_Corrected!AI:AI,1,FALSE)),0,1)";
                }
                else
                {
                    workbook = xlApp.Workbooks.Open(excelPath, Editable: true);
                    worksheet = workbook.Worksheets["Deductee_Corrected"];
                    int intColIndex = worksheet.UsedRange.Columns.Count;
                    Excel.Range colTarget = (Excel.Range)worksheet.Columns[intColIndex];
                    colTarget.Insert(Excel.XlInsertShiftDirection.xlShiftToRight);
                    Marshal.ReleaseComObject(colTarget);
                    int intUsedRowsCount = worksheet.UsedRange.Rows.Count;
                    worksheet.get_Range("AA2:AA" + intUsedRowsCount.ToString()).Formula = "=CONCAT(B2,\"_\",C2)";

                    hiddenWorksheet = workbook.Worksheets["Deductee_Submitted"];
                    // In this branch the Submitted sheet is unprotected before columns are
                    // inserted and formulas written into it.
                    hiddenWorksheet.Unprotect(strPassword);

                    intColIndex = hiddenWorksheet.UsedRange.Columns.Count;
                    colTarget = (Excel.Range)hiddenWorksheet.Columns[intColIndex];
                    colTarget.Insert(Excel.XlInsertShiftDirection.xlShiftToRight);
                    Marshal.ReleaseComObject(colTarget);
                    intUsedRowsCount = hiddenWorksheet.UsedRange.Rows.Count;
                    hiddenWorksheet.get_Range("AB2:AB" + intUsedRowsCount.ToString()).Formula = "=IF(ISERROR(VLOOKUP(CONCAT(A2,\"_\",B2), Deductee_Corrected!AA:AA,1,FALSE)),0,1)";
                }
                // NewSheet is reused if present, otherwise created; it receives the filtered rows
                // and later takes the Deductee_Submitted name.
                configWorksheet = workbook.Worksheets.OfType<Excel.Worksheet>().FirstOrDefault(ws => ws.Name == "NewSheet");
                if (configWorksheet == null)
                {
                    configWorksheet = workbook.Worksheets.Add();
                    configWorksheet.Name = "NewSheet";
                }
                Excel.Range hiddenRange = hiddenWorksheet.UsedRange;
                // Any existing filter is cleared first. Field numbers are relative to the used
                // range: 36 is column AJ and 28 is column AB, which matches the flag columns only
                // when the used range begins at column A.
                hiddenWorksheet.AutoFilterMode = false;
                if (excelPath.Contains("27Q"))
                    hiddenRange.AutoFilter(Field: 36, Criteria1: 1, Operator: Excel.XlAutoFilterOperator.xlAnd, Criteria2: Type.Missing, VisibleDropDown: Type.Missing);
                else
                    hiddenRange.AutoFilter(Field: 28, Criteria1: 1, Operator: Excel.XlAutoFilterOperator.xlAnd, Criteria2: Type.Missing, VisibleDropDown: Type.Missing);
                Marshal.ReleaseComObject(hiddenRange);
                // Copying an auto-filtered range copies only its visible rows, the header
                // included, so only rows flagged 1 reach NewSheet.
                hiddenWorksheet.AutoFilter.Range.Copy();

                hiddenWorksheet.AutoFilterMode = false;
                configWorksheet.Paste();

                // Sheet names must be unique, so the old sheet is renamed before NewSheet takes
                // its name. DisplayAlerts is turned off so Delete does not wait for a confirmation
                // dialog.
                hiddenWorksheet.Name = "Deductee_Submitted_Old";
                configWorksheet.Name = "Deductee_Submitted";
                xlApp.DisplayAlerts = false;
                workbook.Sheets["Deductee_Submitted_Old"].Delete();
                // The changes are saved over excelPath; the "_Original" backup keeps the earlier
                // content.
                workbook.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                // The error is logged and rethrown, so the caller sees the failure while the
                // finally block still closes the workbook and quits Excel.
                throw ex;
            }
            finally
            {
                if (range != null)
                    Marshal.ReleaseComObject(range);
                if (worksheet != null)
                    Marshal.ReleaseComObject(worksheet);
                if (configWorksheet != null)
                    Marshal.ReleaseComObject(configWorksheet);
                if (hiddenWorksheet != null)
                    Marshal.ReleaseComObject(hiddenWorksheet);
                if (workbook != null)
                {
                    // The workbook was already saved on success, so it is closed without saving;
                    // after a failure, unsaved changes are discarded.
                    workbook.Close(false, Type.Missing, Type.Missing);
                    Marshal.ReleaseComObject(workbook);
                }
                if (xlApp != null)
                {
                    xlApp.Quit();
                    Marshal.ReleaseComObject(xlApp);
                }
            }
        }
    }
}
