/*
 * Builds the output dataset for an estimation-slip return from an Excel workbook, driven by XML
 * configuration tables. The master configuration, filtered by product, year and form, names the
 * table list, the cell-mapping table and the sheet-list table. The workbook's sheets are read into
 * one table per sheet, and each mapping row then says which sheet cell, default value or computed
 * value fills each output column. Rows whose sheet has no "NotNullRow" = "Y" data are skipped. The
 * filled tables are trimmed and computed before a reference hashtable is derived from them.
 * ReadExcelToTable opens the workbook through OLE DB, checks that the required sheets are present
 * and that the version cell matches, then loads each configured sheet.
 */
using eTDSWizard.InitialLoadConfigFile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using eTdsWizard.ErrorTracing;
namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Returns true only when every step succeeds. On false, strErrorMessage holds the reason.
        /// dsSchemaTable then keeps whatever was built before the failure, and htReferenceVAriable
        /// stays null. The read workbook tables, htSheet and the mapping table are passed on to
        /// ComputingColumnValues, so the fill loop must finish first.
        /// </summary>
        public bool PutExcelDataIntoReqDatasetSchema_EstSlip(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter, string excelPath, string strSelectedMonth, out DataSet dsSchemaTable, out Hashtable htReferenceVAriable, out string strErrorMessage, ref bool blnErrmsgprotected)
        {
            Excel.Application excelApp = null;
            Excel.Workbook workBook = null;
            Excel.Worksheet workSheet = null;
            strErrorMessage = "";
            htReferenceVAriable = null;
            bool status = false;
            dsSchemaTable = null;
            // Maps each sheet name to its configured StartRow; the first value seen wins, and an
            // empty sheet name is stored with 0.
            Hashtable htSheet = new Hashtable();
            bool blnvalidData;
            try
            {
                DataSet dsFinaloutput = new DataSet();
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");
                // CopyToDataTable throws InvalidOperationException when no active row matches;
                // that lands in the general catch and is logged.
                dtMasterConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("ProductName") == strproductName && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();
                // Returns one table per sheet, named after the sheet; a false status is turned
                // into an ApplicationException carrying the reader's message.
                dsFinaloutput = ReadExcelToTable(excelPath, selectedYear, selectedFormNo, dtMasterConfig, out status, out strErrorMessage);
                if (!status) { throw new ApplicationException(strErrorMessage); }

                // SingleOrDefault throws if more than one filtered row matches and yields null
                // when none does.
                string tableConfigName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("TableConfigName")).SingleOrDefault();
                string excelformatConfigname = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("ExcelMappingName")).SingleOrDefault();
                string excelSheetlistConfigName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();

                DataTable dtTableConfig = new DataTable();
                DataTable dtExcelSheetconfig = new DataTable();
                DataTable dtExcelformatConfig = new DataTable();

                dtTableConfig = loadConfigFiles.LoadingConfigFiles(tableConfigName);
                // This list drives both the schema creation below and the fill loop, so each name
                // must exist as a table in dsSchemaTable.
                List<string> lstOfTableName = loadConfigFiles.GetListOfTablesTobeCreate(dtTableConfig, selectedFormNo, selectedQuarter);
                dtExcelformatConfig = loadConfigFiles.LoadingConfigFiles(excelformatConfigname);
                dtExcelSheetconfig = loadConfigFiles.LoadingConfigFiles(excelSheetlistConfigName);

                dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(dtExcelformatConfig, lstOfTableName, selectedFormNo);
                foreach (var table in lstOfTableName)
                {
                    blnvalidData = false;
                    DataTable dtTableExcelFormatConfig = null;
                    DataRow dr = null;

                    // Throws InvalidOperationException if a listed table has no mapping rows for
                    // the form.
                    dtTableExcelFormatConfig = dtExcelformatConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                    // counter starts at 1, so one row is built unless a "Details" mapping later
                    // raises counter to the number of data rows in its sheet.
                    int counter = 1;
                    for (int i = 0; i < counter; i++)
                    {
                        // A fresh row is created for each i and filled column by column from the
                        // mapping rows.
                        dr = dsSchemaTable.Tables[table].NewRow();
                        foreach (DataRow drow in dtTableExcelFormatConfig.Rows)
                        {
                            string column = drow["Column"].ToString();
                            string sheetName = drow["SheetName"].ToString();
                            string rowNo = drow["RowNo"].ToString();
                            string colNo = drow["ColNo"].ToString();

                            string FormateType = "";
                            string split = "";
                            string format = "";


                            // These mapping columns are optional; when absent, empty strings reach
                            // FormattingData.
                            if (drow.Table.Columns.Contains("FormateType"))
                                FormateType = drow["FormateType"].ToString();
                            if (drow.Table.Columns.Contains("Split"))
                                split = drow["Split"].ToString();
                            if (drow.Table.Columns.Contains("Format"))
                                format = drow["Format"].ToString();

                            int IrowNo, IcolNO, customdataRow;
                            bool rowFormatte, colFormat;
                            // A non-numeric RowNo or ColNo such as "Details" or "Static" fails the
                            // parse and leaves the number at 0.
                            rowFormatte = int.TryParse(rowNo, out IrowNo);
                            colFormat = int.TryParse(colNo, out IcolNO);
                            customdataRow = 0;

                            if (!string.IsNullOrEmpty(sheetName))
                            {
                                // int.Parse throws when the sheet is missing from the sheet-list
                                // config, because FirstOrDefault then yields null.
                                customdataRow = int.Parse(dtExcelSheetconfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());
                            }

                            if (!htSheet.ContainsKey(sheetName))
                                htSheet.Add(sheetName, customdataRow);

                            // The empty-sheet check runs only while counter is still 1, i.e.
                            // before a Details mapping has set the row count. StaticCompute
                            // mappings are exempt.
                            if (sheetName != "" && counter == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                            {
                                // With no row flagged "Y", the table gets no rows: this break
                                // leaves the mapping loop, and the check after it breaks the row
                                // loop.
                                if (dsFinaloutput.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count() <= 0)
                                {
                                    blnvalidData = true;
                                    break;
                                }
                            }

                            // Per-row mapping: ColNo is 1-based in the config, so ColNo 3 reads
                            // DataTable column index 2.
                            if (rowNo == "Details" & colFormat)
                            {
                                IcolNO = IcolNO - 1;

                                if (counter == 1)
                                {
                                    // Runs on the first Details mapping only, unless the row count
                                    // is 1, in which case it re-sets the same value. Example:
                                    // StartRow 5 gives i = 3, because the header row was removed
                                    // and indexing is zero-based. With 10 "Y" rows, counter = 10
                                    // and rows 3 to 9 are read, one output row each.
                                    i = int.Parse(htSheet[sheetName].ToString()) - 2;
                                    counter = dsFinaloutput.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                }

                                string data = FormattingData(dsFinaloutput.Tables[sheetName].Rows[i][IcolNO].ToString(), FormateType, format, split);


                                // "State" always receives the selected month rather than sheet
                                // data; the same State and ChallanSrNo special cases repeat in
                                // every branch below.
                                if (column == "State")
                                {
                                    dr[column] = strSelectedMonth;
                                }
                                else if (column == "ChallanSrNo")
                                {
                                    // ChallanSrNo ignores the configured column and reads column
                                    // index 1 at IrowNo, which is 0 here because "Details" does
                                    // not parse.
                                    string Cdata = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][1].ToString(), FormateType, format, split);
                                    dr[column] = Cdata;
                                }
                                else
                                {
                                    dr[column] = data;
                                }
                            }

                            else if (rowNo == "Details" && colNo == "Static")
                            {
                                if (column == "State")
                                {
                                    dr[column] = strSelectedMonth;
                                }
                                else if (column == "ChallanSrNo")
                                {
                                    string Cdata = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][1].ToString(), FormateType, format, split);
                                    dr[column] = Cdata;
                                }
                                else
                                {
                                    // Constant taken from the mapping row's DefaultValue column.
                                    dr[column] = drow["DefaultValue"].ToString();
                                }
                            }

                            else if (rowFormatte == true & colFormat == true)
                            {

                                // Fixed cell: the same value lands in every output row. Example:
                                // RowNo 7 with StartRow 3 reads row index 4; ColNo 2 reads index
                                // 1.
                                IrowNo = IrowNo - customdataRow;
                                IcolNO = IcolNO - 1;
                                string data2 = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][IcolNO].ToString(), FormateType, format, split);
                                if (column == "State")
                                {
                                    dr[column] = strSelectedMonth;
                                }
                                else if (column == "ChallanSrNo")
                                {
                                    string Cdata = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][1].ToString(), FormateType, format, split);
                                    dr[column] = Cdata;
                                }
                                else
                                {
                                    dr[column] = data2;
                                }
                            }

                            else if (rowNo == "Static" && colNo == "Static")
                            {
                                // Static row and column: the value comes from DefaultValue unless
                                // the column is special-cased.
                                if (column == "State")
                                {
                                    dr[column] = strSelectedMonth;
                                }

                                else if (column == "ChallanSrNo")
                                {
                                    string Cdata = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][1].ToString(), FormateType, format, split);
                                    dr[column] = Cdata;
                                }
                                else
                                {
                                    dr[column] = drow["DefaultValue"].ToString();
                                }
                            }

                            else if ((rowNo == "StaticCompute" && colNo == "StaticCompute") || (rowNo == "Details" && colNo == "StaticCompute"))
                            {
                                // StaticCompute columns are not read from the sheet; only
                                // MonthCalculation gets a value here.
                                if (column == "State")
                                {
                                    dr[column] = strSelectedMonth;
                                }

                                else if (column == "ChallanSrNo")
                                {
                                    string Cdata = FormattingData(dsFinaloutput.Tables[sheetName].Rows[IrowNo][1].ToString(), FormateType, format, split);
                                    dr[column] = Cdata;
                                }
                                else if (column == "MonthCalculation")
                                {
                                    // Counts the months left in the April–March year, the selected
                                    // one included: April gives 12, October gives 6, March gives
                                    // 1. Any other text leaves the column unset.
                                    if (strSelectedMonth == "April")
                                    {
                                        dr[column] = 12;
                                    }

                                    if (strSelectedMonth == "May")
                                    {
                                        dr[column] = 11;
                                    }
                                    if (strSelectedMonth == "June")
                                    {
                                        dr[column] = 10;
                                    }

                                    if (strSelectedMonth == "July")
                                    {
                                        dr[column] = 9;
                                    }
                                    if (strSelectedMonth == "August")
                                    {
                                        dr[column] = 8;
                                    }

                                    if (strSelectedMonth == "September")
                                    {
                                        dr[column] = 7;
                                    }
                                    if (strSelectedMonth == "October")
                                    {
                                        dr[column] = 6;
                                    }

                                    if (strSelectedMonth == "November")
                                    {
                                        dr[column] = 5;
                                    }
                                    if (strSelectedMonth == "December")
                                    {
                                        dr[column] = 4;
                                    }

                                    if (strSelectedMonth == "January")
                                    {
                                        dr[column] = 3;
                                    }
                                    if (strSelectedMonth == "February")
                                    {
                                        dr[column] = 2;
                                    }

                                    if (strSelectedMonth == "March")
                                    {
                                        dr[column] = 1;
                                    }

                                }
                                else
                                {
                                    // Other computed columns start as empty strings here.
                                    dr[column] = "";
                                }
                            }

                        }
                        // Adds the row unless the empty-sheet check fired; that case ends the row
                        // loop for this table.
                        if (blnvalidData == false)
                            dsSchemaTable.Tables[table].Rows.Add(dr);
                        else
                            break;
                    }

                }

                // Zero-value removal for this section applies only to form 24Q in quarter Q4; the
                // blank and Chapter VI-A trims run for every form.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                    RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable);

                RemoveRowsHavingBlankValuesSection16(ref dsSchemaTable);
                RemoveRowsHavingZeroValuesChapVIADetails(ref dsSchemaTable, strproductName);

                // Receives the raw sheet tables and htSheet so computed columns can read sheet
                // data; a non-empty message aborts via ApplicationException.
                dsSchemaTable = ComputingColumnValues(dsFinaloutput, dsSchemaTable, dtExcelformatConfig, htSheet, lstOfTableName, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage, ref blnErrmsgprotected);
                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);
                // Updating referenceVariable hashtable for calculating other part data

                htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, dtExcelformatConfig, selectedFormNo);
                status = true;
            }
            catch (ApplicationException ae)
            {
                // Expected failures keep their message and are not logged.
                status = false;
                string error = ae.Message;
                strErrorMessage = ae.Message;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged with the declaring type and method name.
                strErrorMessage = ex.Message;
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                status = false;
            }
            finally
            {
                if (excelApp != null)
                {
                    workBook.Close(false, Type.Missing, Type.Missing);
                    excelApp.Quit();
                    commonModule.KillProcess();

                    commonModule.releaseObject(workSheet);
                    commonModule.releaseObject(workBook);
                    commonModule.releaseObject(excelApp);

                }
            }
            // Callers must check this flag before using the out values.
            return status;
        }
        /// <summary>
        /// Opens the workbook through OLE DB, confirms every sheet listed in the sheet-list config
        /// exists and checks the Welcome sheet's version cell. It then loads each listed sheet into
        /// a table named after it, in list order. The dataset is returned even on failure;
        /// isValidExcelSheet is true only when ValidateExcelTemplate accepts the loaded tables.
        /// </summary>
        private DataSet ReadExcelToTable(string strproductName, string excelPath, string selectedYear, string selectedFormNo, DataTable dtMasterConfig, out bool isValidExcelSheet, out string strErrorMessage)
        {
            strErrorMessage = "";
            string strVersion;
            int startRow, startColumn;
            // Locate the version cell at Excel row 3, column 7 (G).
            startRow = 3;
            startColumn = 7;
            isValidExcelSheet = false;
            DataSet ds = new DataSet();

            try
            {
                string connStr = null;
                // Lower-casing lets ".XLS" and ".XLSX" match as well.
                string fileExtension = System.IO.Path.GetExtension(excelPath).ToLowerInvariant();
                if (fileExtension == ".xls")
                {
                    // HDR=NO makes the header row arrive as data under default column names, and
                    // IMEX=1 reads mixed-type columns as text.
                    connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                }
                else if (fileExtension == ".xlsx")
                {
                    connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelPath + ";Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                }

                string strSheetConfigFileName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                strVersion = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("ExcelCurrentVersion")).SingleOrDefault();
                // dtMasterConfig is reassigned locally, first to the sheet-list table and later to
                // each sheet buffer; the caller's table is not affected.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles(strSheetConfigFileName);
                DataTable dtTableConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();
                // This order fixes the order of tables in the returned dataset.
                List<string> lstSheetName = dtTableConfig.AsEnumerable().Select(s => s.Field<string>("SheetName")).ToList<string>();


                using (OleDbConnection conn = new OleDbConnection(connStr))
                {
                    // A driver error containing "Unexpected error from external database driver"
                    // sets IsACEDriver and retries the open once with a rebuilt connection string. Any
                    // other error leaves the loop without an open connection, and the schema call
                    // below then throws into the outer catch.
                    bool blnDriverRetried = false;
                    while (true)
                    {
                        try
                        {
                            if (IsACEDriver)
                            {
                                if (fileExtension == ".xls")
                                {
                                    connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                                }
                                else if (fileExtension == ".xlsx")
                                {
                                    connStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelPath + ";Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                                }
                                conn.ConnectionString = connStr;
                            }
                            conn.Open();
                            break;
                        }
                        catch (Exception ex)
                        {
                            if (!blnDriverRetried && ex.Message.Contains("Unexpected error from external database driver"))
                            {
                                Logger.WriteLog(ex.Message + " Reading Excel sheet()");
                                IsACEDriver = true;
                                blnDriverRetried = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    DataTable dtSchema;
                    // The fourth restriction filters on TABLE_TYPE "Table".
                    dtSchema = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" });
                    // Worksheet names end in "$"; names without it are dropped.
                    List<string> OleDbsheets = dtSchema.AsEnumerable().Where(s => s.Field<string>("TABLE_NAME").Contains("$")).Select(s => s.Field<string>("TABLE_NAME")).ToList<string>();

                    int indexCurrent = 0;
                    foreach (string sheet in lstSheetName)
                    {
                        foreach (string sheetname in OleDbsheets)
                        {
                            // Names with spaces come back quoted, e.g. 'My Sheet$', so quotes are
                            // stripped before comparing.
                            if (sheet + "$" == sheetname.Replace("'", ""))
                            {
                                indexCurrent++;
                                break;
                            }
                        }
                    }

                    // indexCurrent equals the list count only when every configured sheet was
                    // found.
                    if (lstSheetName.Count != indexCurrent)
                        throw new ApplicationException("Invalid Excel file. Required Sheets missing.");

                    bool blnIsSheetWElcome = false;
                    // Pass -1 reads the Welcome sheet; passes 0 onward read the configured sheets
                    // by index.
                    for (int pageCounter = -1; pageCounter < lstSheetName.Count; pageCounter++)
                    {
                        dtMasterConfig = null;
                        // A new table per pass is needed because each one is added to the dataset
                        // and cannot be refilled.
                        dtMasterConfig = new DataTable();
                        if (blnIsSheetWElcome == false)
                        {
                            // Welcome is read over A1:Z; the configured sheets below use A1:CZ, so
                            // columns past CZ are not loaded.
                            string query = string.Format("SELECT * FROM [{0}${1}:{2}]", "Welcome", "A1", "Z");
                            // The adapter is given connStr, not conn, so it opens its own
                            // connection; conn is used only for the schema lookup.
                            using (OleDbDataAdapter daexcel = new OleDbDataAdapter(query, connStr))
                            {
                                oCls_Memory.Chk_flush_memory();
                                daexcel.Fill(dtMasterConfig);
                            }
                        }
                        else
                        {
                            string query = string.Format("SELECT * FROM [{0}${1}:{2}]", lstSheetName[pageCounter], "A1", "CZ");
                            using (OleDbDataAdapter daexcel = new OleDbDataAdapter(query, connStr))
                            {
                                oCls_Memory.Chk_flush_memory();
                                daexcel.Fill(dtMasterConfig);
                            }
                        }


                        // Promotes the first row's text to column names. Blank headers, and
                        // headers matching an existing name, keep their default names; e.g. a
                        // second "Amount" column stays unrenamed.
                        foreach (DataColumn column in dtMasterConfig.Columns)
                        {
                            string colname = dtMasterConfig.Rows[0][column.ColumnName].ToString();
                            if (!dtMasterConfig.Columns.Contains(colname) && colname != "")
                            {
                                column.ColumnName = colname;

                            }
                        }

                        // AcceptChanges physically removes the header row, so Rows[0] becomes the
                        // next Excel row. An empty sheet makes Rows[0] throw, which lands in the
                        // catch.
                        dtMasterConfig.Rows[0].Delete();
                        dtMasterConfig.AcceptChanges();

                        if (blnIsSheetWElcome == false)
                        {
                            // Set before the version check so later passes take the other branch.
                            // Rows[1][6] is Excel G3, since row 1 was removed and indexes are
                            // zero-based.
                            blnIsSheetWElcome = true;
                            // Validate Excel version mismatch

                            if (dtMasterConfig.Rows[startRow - 2][startColumn - 1].ToString() != strVersion)
                                throw new ApplicationException("Excel version mismatch. Select Excel of latest version : " + strVersion + " from " + System.Windows.Forms.Application.StartupPath);

                        }
                        else
                        {

                            // Rows with an empty first cell are dropped from this sheet.
                            if(lstSheetName[pageCounter]== "Deductee_Submitted")
                            {
                                List<DataRow> Blankrows = dtMasterConfig.AsEnumerable().Where(a => a[0].ToString() == "").ToList();
                                Blankrows.ForEach(r => r.Delete());
                                dtMasterConfig.AcceptChanges();
                                if (dtMasterConfig.Rows.Count > 0)
                                {
                                    if (dtMasterConfig.Rows[0].ItemArray[0].ToString() == "")
                                    {
                                        dtMasterConfig.Rows[0].Delete();
                                        dtMasterConfig.AcceptChanges();
                                    }
                                }

                            }
                            DataTable dtModified = new DataTable();
                           
                            // Drops rows whose first cell is null or empty; DBNull also converts
                            // to "".
                            if (lstSheetName[pageCounter] == "Deductee_Corrected")
                            {    
                                List<DataRow> Blankrows = dtMasterConfig.AsEnumerable().Where(a => a[0]==null || a[0].ToString()==string.Empty ).ToList();
                                Blankrows.ForEach(r => r.Delete());
                                dtMasterConfig.AcceptChanges();

                                
                                // A column's DataType can be changed only while the table has no
                                // rows, hence the empty clone followed by importing the rows.
                                dtModified = dtMasterConfig.Clone();
                               
                                foreach (DataColumn colName in dtModified.Columns)
                                {
                                    string replaceColumn = colName.ColumnName;
                                    colName.ColumnName = replaceColumn;


                                    // Matches the exact padded header texts or any header
                                    // containing the serial-number phrases; those columns are
                                    // typed Int32.
                                    if ((replaceColumn == "Employee Serial No                  (313)") ||
                                        (replaceColumn == "Deductee Serial No                                       (412)")
                                        || (replaceColumn == "Serial Number in Challan as per ")
                                        || replaceColumn.Contains("Deductee Serial No")
                                        || replaceColumn.Contains("Serial Number in Challan as per"))
                                    {
                                        colName.DataType = typeof(System.Int32);
                                    }
                                }
                                dtModified.AcceptChanges();
                                
                                foreach (DataRow dr in dtMasterConfig.Rows)
                                {
                                    // ImportRow copies each row into the retyped columns.
                                    dtModified.ImportRow(dr);
                                }
                                dtMasterConfig = dtModified.Copy();
                            }
                            // Welcome is never added, so the sheet read on pass n lands at index
                            // n; e.g. the third listed sheet becomes ds.Tables[2].
                            ds.Tables.Add(dtMasterConfig);
                            ds.Tables[pageCounter].TableName = lstSheetName[pageCounter];

                        }
                        oCls_Memory.flush_memory();
                    }
                    oCls_Memory.flush_memory();

                    // The template check alone sets the final validity flag and message.
                    isValidExcelSheet = ValidateExcelTemplate(dtTableConfig, ds, out strErrorMessage);

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported through the out values; ds keeps the tables read
                // so far.
                strErrorMessage = ex.Message;
                isValidExcelSheet = false;
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");

            }
            finally
            {
                // Forces a garbage collection after the OLE DB work, whether or not it succeeded.
                GC.Collect();
                oCls_Memory.flush_memory();
            }

            // Returned even on failure, so callers must check isValidExcelSheet first.
            return ds;
        }
    }
}
