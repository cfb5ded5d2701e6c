/*
 * Loads the required sheets of the workbook for a chosen year and form into a DataSet, with one
 * table per sheet named after it, and reports whether the workbook fits its template.
 * ReadExcelToTable gets the sheet-list setting and the expected version from the master table. It
 * confirms every required sheet exists, checks the version on the Welcome sheet, then reads each
 * required sheet. ValidateExcelTemplate compares each table's size with its configured minimums
 * and stores each sheet's column range and type in per-sheet lookups, which MarkNotNullRows reads
 * afterwards. Errors are caught, logged and returned as a message, with the valid flag left false.
 */
using eTdsWizard.ErrorTracing;
using eTDSWizard.InitialLoadConfigFile;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        const string strFormulaSheetName = "Data";
        const int intFormulaColNo = 100;
        const int intFormulaRowNo = 2000;
        const string strPassword = "PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Inside ReadExcelToTable a parameter of the same name hides this field, so that method's
        /// reassignments never touch it.
        /// </summary>
        DataTable dtMasterConfig;

        #region <Read Excel To Table>
        /// <summary>
        /// Read Excel to Table
        /// </summary>

        private DataSet ReadExcelToTable(string excelPath, string selectedYear, string selectedFormNo, DataTable dtMasterConfig, out bool isValidExcelSheet, out string strErrorMessage)
        {

            strErrorMessage = "";
            int intMinorVersionRow = 3;
            int intMinorVersionColumn = 7;

            isValidExcelSheet = false;

            DataSet ExcelTables = new DataSet();
            try
            {
                string eXcelConnectionString = null;
                string strExcelFormat = Path.GetExtension(excelPath);

                // Only .xls and .xlsx get a connection string; any other extension leaves it null,
                // so the read fails no later than when the connection opens. HDR=NO reads the
                // first row as data and names the columns F1, F2 and so on.
                if (strExcelFormat.ToUpper() == ".XLS")
                {
                    eXcelConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                }
                else if (strExcelFormat.ToUpper() == ".XLSX")
                {
                    eXcelConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelPath + ";Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                }

                // Both lookups use the same year and form filter; SingleOrDefault throws if more
                // than one master row matches and gives null if none does.
                string strTanNo = dtMasterConfig.AsEnumerable().Where(p => p.Field<string>("EXCELYEAR") == selectedYear && p.Field<string>("FORM_NO") == selectedFormNo).Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                string strCurrentExcelVersion = dtMasterConfig.AsEnumerable().Where(p => p.Field<string>("EXCELYEAR") == selectedYear && p.Field<string>("FORM_NO") == selectedFormNo).Select(s => s.Field<string>("ExcelCurrentVersion")).SingleOrDefault();

                // From here the parameter holds the sheet-list table, and later it is reused as a
                // scratch table for each read.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles(strTanNo);

                // CopyToDataTable throws when no row has IsRequired equal to TRUE in any letter
                // case, so that case ends in the catch.
                DataTable dtSheetList = dtMasterConfig.AsEnumerable().Where(w => w.Field<string>("IsRequired").ToUpper() == "TRUE").CopyToDataTable();

                List<string> existingSheetlist = dtSheetList.AsEnumerable().Select(s => s.Field<string>("SheetName")).ToList();

                using (OleDbConnection eXconn = new OleDbConnection(eXcelConnectionString))
                {
                    eXconn.Open();

                    DataTable dtAllSheets = eXconn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" });

                    // Only names with a dollar sign are kept, as in Deductee$ or 'Sheet One$'.
                    List<string> lstAllSheets = dtAllSheets.AsEnumerable().Where(s => s.Field<string>("TABLE_NAME").Contains("$")).Select(s => s.Field<string>("TABLE_NAME")).ToList();

                    int intExistingSheetCount = 0;
                    foreach (string existingSheet in existingSheetlist)
                    {
                        foreach (string sheet in lstAllSheets)
                        {
                            // Quotes are stripped because some sheet names come back wrapped in
                            // them. The break counts each required sheet once, so the totals match
                            // only when every required sheet is found.
                            if (existingSheet + "$" == sheet.Replace("'", ""))
                            {
                                intExistingSheetCount++;
                                break;
                            }
                        }
                    }

                    if (existingSheetlist.Count != intExistingSheetCount)
                        throw new ApplicationException("Invalid Excel file. Required Sheets missing.");

                    bool isFirstSheet = false;

                    // Starting at -1 adds one extra pass. That pass reads the Welcome sheet for
                    // the version check, and passes from i = 0 read the required sheets in list
                    // order.
                    for (int i = -1; i < existingSheetlist.Count; i++)
                    {
                        dtMasterConfig = null;
                        // Each pass needs a new table, because the previous one now belongs to the
                        // DataSet.
                        dtMasterConfig = new DataTable();

                        string query = "";
                        if (!isFirstSheet)
                            query = string.Format("SELECT * FROM [{0}${1}:{2}]", "Welcome", "A1", "Z");
                        else
                            query = string.Format("SELECT * FROM [{0}${1}:{2}]", existingSheetlist[i], "A1", "CZ");

                        using (OleDbConnection oleConn = new OleDbConnection(eXcelConnectionString))
                        using (OleDbCommand oleCmd = new OleDbCommand(query, oleConn))
                        using (OleDbDataAdapter oleDA = new OleDbDataAdapter(oleCmd))
                            oleDA.Fill(dtMasterConfig);

                        if (isFirstSheet)
                        {
                            if (existingSheetlist[i].ToUpper().ToString() == "DEDUCTEE")
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", existingSheetlist[i], "A2", "CZ");
                                using (OleDbDataAdapter oleDATemp = new OleDbDataAdapter(query, eXcelConnectionString))
                                using (DataTable DtTemp = new DataTable())
                                {
                                    oleDATemp.Fill(DtTemp);
                                    // Row m of the A1 read and row m − 1 of the A2 read are the
                                    // same worksheet row; worksheet row 5, for example, is index 4
                                    // in the first and 3 in the second. So F11 to F14 (columns K
                                    // to N) are replaced with values read from a range without the
                                    // first row. The loop starts at 1 because worksheet row 1 has
                                    // no match in the A2 read.
                                    for (int m = 1; m < dtMasterConfig.Rows.Count; m++)
                                    {
                                        dtMasterConfig.Rows[m]["F11"] = DtTemp.Rows[m - 1]["F11"];
                                        dtMasterConfig.Rows[m]["F12"] = DtTemp.Rows[m - 1]["F12"];
                                        dtMasterConfig.Rows[m]["F13"] = DtTemp.Rows[m - 1]["F13"];
                                        dtMasterConfig.Rows[m]["F14"] = DtTemp.Rows[m - 1]["F14"];
                                    }
                                }
                            }
                        }
                        dtMasterConfig.Rows[0].Delete();
                        // AcceptChanges removes the deleted first row outright, so index 0 becomes
                        // worksheet row 2 in every table.
                        dtMasterConfig.AcceptChanges();
                        if (!isFirstSheet)
                        {
                            isFirstSheet = true;
                            // After the deletion, index 3 − 2 = 1 is worksheet row 3 and index 7 −
                            // 1 = 6 is column G. So Welcome!G3 must equal the configured version.
                            // The Welcome table is never added to the DataSet.
                            if (dtMasterConfig.Rows[intMinorVersionRow - 2][intMinorVersionColumn - 1].ToString() != strCurrentExcelVersion)
                                throw new ApplicationException("Excel version mismatch. Select Excel of latest version which is -: " + strCurrentExcelVersion);
                        }
                        else
                        {
                            ExcelTables.Tables.Add(dtMasterConfig);
                            // Tables are added in existingSheetlist order, so Tables[i] is the
                            // table just added. Its sheet name is the key that the validation and
                            // marking steps look up.
                            ExcelTables.Tables[i].TableName = existingSheetlist[i];
                        }
                    }
                    isValidExcelSheet = ValidateExcelTemplate(dtSheetList, ExcelTables, out strErrorMessage);
                }
            }
            catch(Exception ex)
            {
                // On failure the DataSet is returned as far as it was filled, so callers must
                // check isValidExcelSheet.
                strErrorMessage = ex.Message;
                isValidExcelSheet = false;
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            finally
            {
                GC.Collect();
            }
            return ExcelTables;
        }

        /// <summary>
        /// Accepts the workbook only when every loaded table meets its configured size. It also
        /// records each sheet's StartCol, LastCol and Type, which MarkNotNullRows reads without
        /// checking for missing keys.
        /// </summary>
        private bool ValidateExcelTemplate(DataTable dtValidationData, DataSet dsExcelLoaded, out string strErrorMessage)
        {
            strErrorMessage = "";
            bool result = false;

            try
            {
                int varCount = 0;

                foreach (DataTable table in dsExcelLoaded.Tables)
                {
                    // A sheet listed twice makes SingleOrDefault throw. int.Parse below throws on
                    // a missing or non-numeric LastCol or StartCol; both cases return the
                    // exception message.
                    string totCol = dtValidationData.AsEnumerable().Where(x => x.Field<string>("SheetName") == table.TableName).Select(s => s.Field<string>("TotCol")).SingleOrDefault();
                    string totRow = dtValidationData.AsEnumerable().Where(x => x.Field<string>("SheetName") == table.TableName).Select(s => s.Field<string>("TotRow")).SingleOrDefault();
                    int intLastCol = 0;
                    if (!string.IsNullOrEmpty(table.TableName))
                    {
                        intLastCol = int.Parse(dtValidationData.AsEnumerable().Where(x => x.Field<string>("SheetName") == table.TableName).Select(s => s.Field<string>("LastCol")).FirstOrDefault());
                    }
                    int intStartCol = 0;
                    if (!string.IsNullOrEmpty(table.TableName))
                    {
                        intStartCol = int.Parse(dtValidationData.AsEnumerable().Where(x => x.Field<string>("SheetName") == table.TableName).Select(s => s.Field<string>("StartCol")).FirstOrDefault());
                    }
                    string strType = null;
                    if (!string.IsNullOrEmpty(table.TableName))
                    {
                        strType = dtValidationData.AsEnumerable().Where(x => x.Field<string>("SheetName") == table.TableName).Select(s => s.Field<string>("Type")).FirstOrDefault();
                    }

                    // An entry that already exists for a sheet name is kept, not replaced.
                    if (!htSheetLastCol.ContainsKey(table.TableName))
                        htSheetLastCol.Add(table.TableName, intLastCol);

                    if (!htSheetStartCol.ContainsKey(table.TableName))
                        htSheetStartCol.Add(table.TableName, intStartCol);

                    if (!htSheetType.ContainsKey(table.TableName))
                        htSheetType.Add(table.TableName, strType);

                    // One is added back for the deleted first worksheet row, so 50 remaining rows
                    // count as 51. The column count is taken before NotNullRow is added.
                    string actTotRow = (table.Rows.Count + 1).ToString();
                    string actTotCol = table.Columns.Count.ToString();
                    bool isColValid = false;
                    bool isRowValid = false;

                    // V accepts any size; otherwise the number is a minimum, so TotRow 10 passes
                    // with 51 rows and fails with 9.
                    if (totRow == "V")
                        isRowValid = true;
                    else if (int.Parse(totRow) <= int.Parse(actTotRow))
                        isRowValid = true;

                    if (totCol == "V")
                        isColValid = true;
                    else if (int.Parse(totCol) <= int.Parse(actTotCol))
                        isColValid = true;

                    if (isColValid && isRowValid)
                    {
                        varCount++;
                    }
                }
                
                if (dsExcelLoaded.Tables.Count == varCount)
                    result = true;

                if (result)
                {
                    MarkNotNullRows(dsExcelLoaded);
                }
                else
                {
                    strErrorMessage = "Please select valid excel file.";
                }
            }
            catch(Exception ex)
            {
                strErrorMessage = ex.Message;
                result = false;
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }

            return result;
        }
        #region MarkNotNullRows
        /// <summary>
        /// Sets NotNullRow to Y from the top down on each row that has a value in the sheet's
        /// configured columns, and stops at the first row that has none.
        /// </summary>
        private void MarkNotNullRows(DataSet dsExcelLoaded)
        {
            int intLastCol;
            int intStartCol;

            foreach (DataTable dt in dsExcelLoaded.Tables)
            {
                dt.Columns.Add("NotNullRow", typeof(string)).SetOrdinal(dt.Columns.Count - 1);
                intLastCol = int.Parse(htSheetLastCol[dt.TableName].ToString());
                intStartCol = int.Parse(htSheetStartCol[dt.TableName].ToString());
                // The decrement makes StartCol an index while LastCol is the exclusive end, so
                // StartCol 2 and LastCol 5 check indices 1 to 4, which are columns B to E.
                intStartCol--;

                foreach (DataRow dr in dt.Rows)
                {
                    int nullCount = 0;
                    for (int col = intStartCol; col < intLastCol; col++)
                    {
                        // Fixed sheets skip the value test, so each row counts once the range has
                        // a column. An empty range, where StartCol is above LastCol, leaves the
                        // count at zero even for these sheets.
                        if (htSheetType[dt.TableName].ToString() == "Fixed")
                        {
                            nullCount++;
                            break;
                        }
                        if (dr[col] != DBNull.Value)
                        {
                            nullCount++;
                            break;
                        }
                    }
                    if (nullCount == 0)
                    {
                        // The first row with nothing in the range ends the scan of this table, so
                        // that row and every later row keep NotNullRow null.
                        break;
                    }
                    dr["NotNullRow"] = "Y";
                }
            }
        }
        #endregion MarkNotNullRows
        #endregion
    }
}
