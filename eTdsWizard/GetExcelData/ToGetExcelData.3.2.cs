/*
 * Reads an Excel workbook of TDS data into an output DataSet whose tables and columns are set by
 * XML config files. The master config row for the product, year and form names three more configs:
 * the tables to build, the column mappings and the sheet start rows. ReadExcelToTable turns each
 * sheet into a DataTable. Each mapping row says where an output column comes from: a fixed cell, a
 * whole column of data rows, a static default, or an empty placeholder. Header tables are built
 * one row at a time. Other tables are built one column at a time through the class-level colname
 * and strColumnValue fields, which the row-update delegates read. Clean-up passes, a merge of
 * tables for 24Q Q4, ComputingColumnValues and UpdateReferenceVariable then finish the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using eTdsWizard.ErrorTracing;
using eTds.CommonProperty;
using eTDSWizard.InitialLoadConfigFile;
using eTDSWizard.PutExcelDataIntoSchema;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Returns true only when every stage ran. On false, strErrorMessage holds the exception
        /// message with a line number appended and htReferenceVAriable is null. dsSchemaTable is
        /// then null or whatever partial dataset had been built before the failure.
        /// blnErrMsgProtected is only passed on to ComputingColumnValues, which may change it.
        /// </summary>
        public bool NewPutExcelDataIntoReqDatasetSchema(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter, string excelPath, out DataSet dsSchemaTable, out Hashtable htReferenceVAriable, out string strErrorMessage, ref bool blnErrMsgProtected)
        {
                Excel.Application xlApp = null;
                Excel.Workbook xlWorkbook = null;
                Excel.Worksheet xlWorksheet = null;
                strErrorMessage = "";
                htReferenceVAriable = null;
                bool rslt = false;
                
                dsSchemaTable = null;

                // Maps each sheet name to its configured StartRow and keeps the first value seen.
                // An empty sheet name is stored with 0. The finished table is handed to
                // ComputingColumnValues at the end.
                Hashtable htSheetStartRow = new Hashtable();
                // Set when a mapped sheet has no row flagged NotNullRow = "Y". It makes the
                // current table end early without rows.
                bool blnwithoutData = false;
            try
            {
                GC.Collect();
                DataSet dsAllSheet = new DataSet();

                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                // Rows are kept only when Active is exactly the string "true" and product, year
                // and form all match. CopyToDataTable throws InvalidOperationException when
                // nothing matches, and that exception ends in the general catch below.
                dtMasterConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("ProductName") == strproductName && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();
                bool blnResultStatus = false;
                // ReadExcelToTable returns one DataTable per sheet, named after the sheet. A false
                // status turns its message into an ApplicationException.
                dsAllSheet = ReadExcelToTable(excelPath, selectedYear, selectedFormNo, dtMasterConfig, out blnResultStatus, out strErrorMessage);
                if (!blnResultStatus)

                    throw new ApplicationException(strErrorMessage);

                // SingleOrDefault yields null when no row matches and throws when more than one
                // active row remains. The filtered master config must therefore hold at most one
                // row for this product, year and form.
                string strTableConfigName = (from s in dtMasterConfig.AsEnumerable()
                                             where s.Field<string>("Active") == "true"  && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo
                                             select s.Field<string>("TableConfigName")).SingleOrDefault();

                string strColumnMapping = (from s in dtMasterConfig.AsEnumerable()
                                           where s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo
                                           select s.Field<string>("ExcelMappingName")).SingleOrDefault();

                string strSheetConfigName = (from s in dtMasterConfig.AsEnumerable()
                                             where s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo
                                          select s.Field<string>("SheetListConfigName")).SingleOrDefault();

                DataTable dtJoinConfigIncludedSheet = loadConfigFiles.LoadingConfigFiles(strConfigName: strTableConfigName);
                // The table config decides which output tables are built for this form and
                // quarter. The list order is also the order in which they are filled below.
                List<string> listOfTablesTobeCreateSchema = loadConfigFiles.GetListOfTablesTobeCreate(dtJoinConfigIncludedSheet, selectedFormNo, selectedQuarter);

                DataTable dtExcelConfig = loadConfigFiles.LoadingConfigFiles(strConfigName: strColumnMapping);
                DataTable dtSheetConfig = loadConfigFiles.LoadingConfigFiles(strConfigName: strSheetConfigName);


                //Create Schema for all tables
                dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(dtExcelConfig, listOfTablesTobeCreateSchema, selectedFormNo);

                foreach (string table in listOfTablesTobeCreateSchema)
                {
                    blnwithoutData = false;
                    // Mapping rows for one output table. Each row names a target Column and a
                    // SheetName. Its RowNo and ColNo are either 1-based sheet positions or the
                    // keywords Details, Static and StaticCompute. CopyToDataTable throws if a
                    // listed table has no mapping rows.
                    DataTable dt1 = dtExcelConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                    // Header tables are built one whole row at a time. All other tables, in the
                    // else branch, are built one column at a time over rows created in advance.
                    if (table.ToString() == "FileHeader" || table.ToString() == "BatchHeader")
                    {

                        DataRow dr = null;
                        // intSheetLoop starts at 1, so the loop runs once. A Details mapping may
                        // raise it and move nn, which turns the loop into one pass per flagged
                        // sheet row.
                        Int32 intSheetLoop = 1;
                        for (Int32 nn = 0; nn < intSheetLoop; nn++)
                        {
                            // A fresh row is made on each pass and added only after all its
                            // mappings have been filled.
                            dr = dsSchemaTable.Tables[table].NewRow();

                            foreach (DataRow dr1 in dt1.Rows)
                            {

                                string colname = dr1["Column"].ToString();
                                if (colname == "AmtOfCshWithdrawInExcesSection194N")
                                {
                                    System.Threading.Thread.Sleep(1);
                                }
                                string sheetName = dr1["SheetName"].ToString();
                                string strTable = dr1["TableName"].ToString();
                                string strRowNo = dr1["RowNo"].ToString();
                                string strColNo = dr1["ColNo"].ToString();

                                string strFormatetype = "";
                                string strSplit = "";
                                string strFormat = "";
                                // The format settings are optional columns of the mapping config
                                // and stay empty when absent.
                                if (dr1.Table.Columns.Contains("FormateType")) strFormatetype = dr1["FormateType"].ToString();
                                if (dr1.Table.Columns.Contains("Split")) strSplit = dr1["Split"].ToString();
                                if (dr1.Table.Columns.Contains("Format")) strFormat = dr1["Format"].ToString();


                                bool intRowNo = int.TryParse(strRowNo, out int intRow);
                                bool intColNo = int.TryParse(strColNo, out int intCol);

                                int intCount = 0;
                                // int.Parse receives null and throws ArgumentNullException when
                                // the sheet config has no StartRow for this sheet and form.
                                if (!String.IsNullOrEmpty(sheetName)) intCount = int.Parse(dtSheetConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                                if (!htSheetStartRow.ContainsKey(sheetName)) htSheetStartRow.Add(sheetName, intCount);
                                // The no-data test runs only while intSheetLoop is still 1, before
                                // a Details mapping has resized the loop, and never for
                                // StaticCompute rows. Breaking here stops reading mappings, and
                                // the check after the mapping loop then leaves the header table
                                // without this row.
                                if (sheetName != "" && intSheetLoop == 1 && strRowNo.ToUpper() != "STATICCOMPUTE")
                                {
                                    // DataSet.Tables returns null for a sheet name that
                                    // ReadExcelToTable did not produce, so a mapping that names an
                                    // unknown sheet fails here.
                                    if (dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count()<= 0)
                                    {
                                        blnwithoutData = true;
                                        break;
                                    }
                                }

                                // Details with a numeric ColNo takes the value from that column,
                                // with one sheet row per output row. ColNo is 1-based, hence the
                                // decrement.
                                if ((strRowNo == "Details") & intColNo)
                                {

                                    intCol = intCol - 1;

                                    if (intSheetLoop == 1)
                                    {
                                        // On the first Details mapping, nn jumps to StartRow - 2
                                        // and the loop bound becomes the count of rows flagged
                                        // NotNullRow = "Y". Example: StartRow 3 and five flagged
                                        // rows give nn = 1. After this row, nn runs 2, 3 and 4, so
                                        // four header rows are built from sheet table rows 1 to 4.
                                        nn = (int.Parse(htSheetStartRow[sheetName].ToString()) -2);
                                        intSheetLoop = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                    }

                                    // FormattingData converts the raw cell text using the
                                    // mapping's format type, format and split settings. The index
                                    // nn makes each loop pass read the next sheet row.
                                    string strvalueext = FormattingData(dsAllSheet.Tables[sheetName].Rows[nn][intCol].ToString(), strFormatetype, strFormat, strSplit);
                                    // For table VIA, the two Chapter VIA totals on the Salary
                                    // sheet are always written empty, whatever the cell holds.
                                    if (strTable == "VIA" && sheetName == "Salary" && (colname == "TotalGrossunderChapterVIA" || colname == "TotalQualifyingunderChapterVIA"))
                                    {

                                        strvalueext = "";
                                    }
                                    dr[colname] = strvalueext;


                                }
                                //Update static value
                                else if (strRowNo == "Details" && strColNo == "Static")
                                {
                                    // Static defaults are copied as written, without going through
                                    // FormattingData.
                                    dr[colname] = dr1["DefaultValue"].ToString();
                                }
                                else if (intRowNo && intColNo)
                                {
                                    // A numeric RowNo is an absolute sheet row. Subtracting the
                                    // sheet's StartRow turns it into an index into the sheet's
                                    // DataTable. Example: RowNo 7 with StartRow 5 reads Rows[2],
                                    // in column ColNo - 1.
                                    intRow = intRow - intCount;

                                    intCol = intCol - 1;

                                    string strvalueislocated = FormattingData(dsAllSheet.Tables[sheetName].Rows[intRow][intCol].ToString(), strFormatetype, strFormat, strSplit);
                                    if (strTable == "VIA" && sheetName == "Salary" && (colname == "TotalGrossunderChapterVIA" || colname == "TotalQualifyingunderChapterVIA"))
                                    {
                                        strvalueislocated = "";
                                    }
                                    dr[colname] = strvalueislocated;


                                }
                                //Update static value
                                else if (strRowNo == "Static" && strColNo == "Static")
                                {
                                    dr[colname] = dr1["DefaultValue"].ToString();
                                }
                                else if ((strRowNo == "StaticCompute" && strColNo == "StaticCompute") || (strRowNo == "Details" && strColNo == "StaticCompute"))
                                {
                                    // StaticCompute columns are only left empty at this stage.
                                    dr[colname] = "";
                                }

                            }
                            // A row is added only when no mapped sheet was found empty. Otherwise
                            // the loop ends and this header table gets no row.
                            if (!blnwithoutData)
                            {
                                dsSchemaTable.Tables[table].Rows.Add(dr);
                            }
                            else
                            {
                                break;
                            }
                            GC.Collect();

                        }
                    }
                    else
                    {
                        // In the first pass, the row count comes from the first mapping that is
                        // Details with a numeric ColNo: it is the number of that sheet's rows
                        // flagged NotNullRow = "Y". With no such mapping the table gets a single
                        // row, which cell and static values then fill.
                        int intTempRow = 1;
                        foreach (DataRow dr1 in dt1.Rows)
                        {
                            string sheetName = dr1["SheetName"].ToString();
                            string strRowNo = dr1["RowNo"].ToString();
                            string strColNo = dr1["ColNo"].ToString();

                            bool intRowNo = int.TryParse(strRowNo, out int intRow);
                            bool intColNo = int.TryParse(strColNo, out int intCol);

                            if ((strRowNo == "Details") & intColNo)
                            {

                                intTempRow = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                break;
                            }
                        }
                        // Every output row exists before any column is written, so each mapping
                        // below can fill its column across all rows in one step.
                        for (int r = 0; r < intTempRow; r++)
                            dsSchemaTable.Tables[table].Rows.Add();
                        foreach (DataRow dr1 in dt1.Rows)
                        {
                            string strColumnName = dr1["Column"].ToString();
                            if (strColumnName == "AmtOfCshWithdrawInExcesSection194N") System.Threading.Thread.Sleep(1);

                            string sheetName = dr1["SheetName"].ToString();
                            // tbl is only another name for the sheet name, used to address the
                            // sheet's DataTable.
                            string tbl = sheetName;

                            string strTable = dr1["TableName"].ToString();
                            string strRowNo = dr1["RowNo"].ToString();
                            string strColNo = dr1["ColNo"].ToString();

                            string strFormatetype = "";
                            string strSplit = "";
                            string strFormat = "";

                            if (dr1.Table.Columns.Contains("FormateType")) strFormatetype = dr1["FormateType"].ToString();
                            if (dr1.Table.Columns.Contains("Split")) strSplit = dr1["Split"].ToString();
                            if (dr1.Table.Columns.Contains("Format")) strFormat = dr1["Format"].ToString();

                            bool intRowNo = int.TryParse(strRowNo, out int intRow);
                            bool intColNo = int.TryParse(strColNo, out int intCol);

                            int intCount = 0;
                            if (!String.IsNullOrEmpty(sheetName)) intCount = int.Parse(dtSheetConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                            if (!htSheetStartRow.ContainsKey(sheetName)) htSheetStartRow.Add(sheetName, intCount);
                            // The empty-sheet check fires only while intTempRow is 1. It clears
                            // the rows created in advance and abandons the table's remaining
                            // mappings.
                            if (sheetName != "" && intTempRow == 1 && strRowNo.ToUpper() != "STATICCOMPUTE")
                            {
                                if (dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count()<= 0)
                                {
                                    blnwithoutData = true;
                                    dsSchemaTable.Tables[table].Rows.Clear();
                                    break;
                                }
                            }
                            if ((strRowNo == "Details") & intColNo)
                            {

                                intCol = intCol - 1;

                                if (intTempRow == 1)
                                {
                                    intTempRow = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                }
                                if (strTable == "VIA" && sheetName == "Salary" && (strColumnName == "TotalGrossunderChapterVIA" || strColumnName == "TotalQualifyingunderChapterVIA"))
                                {
                                    // UpdateColumnWithValue writes strColumnValue into colname on every output row, so
                                    // both fields must be set before the ForEach.
                                    var puttableValues = dsSchemaTable.Tables[table].AsEnumerable().Select(a => Tuple.Create(a));
                                    colname = strColumnName;
                                    strColumnValue = "";
                                    System.Action<Tuple<DataRow>> action = UpdateColumnWithValue;
                                    Array.ForEach(puttableValues.ToArray(), action);
                                }
                                else
                                {
                                    try
                                    {
                                        // Each mapping rebuilds a scratch Value column on the
                                        // sheet table. The pairing below can then read the
                                        // formatted cell from the same sheet row it joins on.
                                        if (dsAllSheet.Tables[tbl].Columns.Contains("Value")) dsAllSheet.Tables[tbl].Columns.Remove("Value");

                                        dsAllSheet.Tables[tbl].Columns.Add("Value", typeof(string)).DefaultValue = "";

                                        // Value receives the formatted text of column intCol for
                                        // every sheet row, including rows not flagged NotNullRow.
                                        foreach (DataRow dr3 in dsAllSheet.Tables[tbl].Rows)
                                            dr3["Value"] = FormattingData(dr3[intCol].ToString(), strFormatetype, strFormat, strSplit);

                                        DataTable dt = dsSchemaTable.Tables[table];
                                        // Sheet rows and output rows are paired by position, so
                                        // the nth sheet row feeds the nth output row. Sheet rows
                                        // beyond the output row count have no partner and are
                                        // skipped. Example: six sheet rows and four output rows
                                        // fill output rows 0 to 3 from sheet rows 0 to 3.
                                        var puttableValues = from a in dsAllSheet.Tables[tbl].AsEnumerable()
                                                             join b in dsSchemaTable.Tables[table].AsEnumerable()
                                                             on dsAllSheet.Tables[tbl].Rows.IndexOf(a) equals dt.Rows.IndexOf(b)
                                                             select Tuple.Create(a, b);
                                        // UpdateColumnWithSheetValue reads the target column from the shared colname
                                        // field, so it is set just before the ForEach.
                                        colname = strColumnName.ToString();
                                        System.Action<Tuple<DataRow, DataRow>> action = UpdateColumnWithSheetValue;
                                        Array.ForEach(puttableValues.ToArray(), action);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any exception while copying this column is caught and
                                        // only its message is kept. Processing then goes on with
                                        // the next mapping, and the column keeps its earlier
                                        // values.
                                        string strMessage = ex.Message;
                                    }
                                }
                            }
                            //Update static value
                            else if (strRowNo == "Details" && strColNo == "Static")
                            {
                                var puttableValues = dsSchemaTable.Tables[table].AsEnumerable().Select(a => Tuple.Create(a));
                                colname = strColumnName;
                                strColumnValue = dr1["DefaultValue"].ToString();
                                System.Action<Tuple<DataRow>> action = UpdateColumnWithValue;
                                Array.ForEach(puttableValues.ToArray(), action);


                            }
                            else if (intRowNo & intColNo)
                            {
                                // Same absolute-to-relative row step as in the header branch; the
                                // copy below writes the cell at intRow into every output row.
                                intRow = intRow - intCount;

                                intCol = intCol - 1;
                                if (strTable == "VIA" && sheetName == "Salary" && (strColumnName == "TotalGrossunderChapterVIA" || strColumnName == "TotalQualifyingunderChapterVIA"))
                                {
                                    var puttableValues = dsSchemaTable.Tables[table].AsEnumerable().Select(a => Tuple.Create(a));
                                    colname = strColumnName;
                                    strColumnValue = "";
                                    System.Action<Tuple<DataRow>> action = UpdateColumnWithValue;
                                    Array.ForEach(puttableValues.ToArray(), action);
                                }
                                else
                                {
                                    if (dsAllSheet.Tables[tbl].Columns.Contains("Value")) dsAllSheet.Tables[tbl].Columns.Remove("Value");

                                    dsAllSheet.Tables[tbl].Columns.Add("Value");

                                    // Every sheet row gets the same single cell,
                                    // Rows[intRow][intCol]. After the positional join, each paired
                                    // output row therefore carries that one value.
                                    foreach (DataRow dr3 in dsAllSheet.Tables[tbl].Rows)
                                        dr3["Value"] = FormattingData(dsAllSheet.Tables[tbl].Rows[intRow][intCol].ToString(), strFormatetype, strFormat, strSplit);

                                    DataTable dt = dsSchemaTable.Tables[table];
                                    var puttableValues = from a in dsAllSheet.Tables[tbl].AsEnumerable()
                                                         join b in dsSchemaTable.Tables[table].AsEnumerable()
                                                         on dsAllSheet.Tables[tbl].Rows.IndexOf(a) equals dt.Rows.IndexOf(b)
                                                         select Tuple.Create(a, b);
                                    colname = strColumnName.ToString();
                                    System.Action<Tuple<DataRow, DataRow>> action = UpdateColumnWithSheetValue;
                                    Array.ForEach(puttableValues.ToArray(), action);
                                }


                            }
                            //Update static value
                            else if (strRowNo == "Static" && strColNo == "Static")
                            {
                                var puttableValues = dsSchemaTable.Tables[table].AsEnumerable().Select(a => Tuple.Create(a));
                                colname = strColumnName;
                                strColumnValue = dr1["DefaultValue"].ToString();
                                System.Action<Tuple<DataRow>> action = UpdateColumnWithValue;
                                Array.ForEach(puttableValues.ToArray(), action);


                            }
                            //Update static value
                            else if ((strRowNo == "StaticCompute" && strColNo == "StaticCompute") || (strRowNo == "Details" && strColNo == "StaticCompute"))
                            {
                                // StaticCompute columns are emptied across all output rows, as in
                                // the header branch.
                                var puttableValues = dsSchemaTable.Tables[table].AsEnumerable().Select(a => Tuple.Create(a));
                                colname = strColumnName;
                                strColumnValue = "";
                                System.Action<Tuple<DataRow>> action = UpdateColumnWithValue;
                                Array.ForEach(puttableValues.ToArray(), action);
                            }

                            GC.Collect();
                        }

                        GC.Collect();
                    }

                    GC.Collect();


                }


                // The zero-value Section 16 pass runs only for form 24Q in Q4. The blank-value
                // Section 16 pass and the Chapter VIA pass run for every form, after it, and each
                // receives dsSchemaTable by ref.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                    RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable);

                RemoveRowsHavingBlankValuesSection16(ref dsSchemaTable);
                RemoveRowsHavingZeroValuesChapVIADetails(ref dsSchemaTable, strproductName);

                // Short-circuit evaluation keeps Int16.Parse from running unless the form is 24Q
                // and the quarter is Q4. The year is read from the first four characters, so
                // "2019-20" gives 2019 and passes. A year that does not start with four digits
                // throws FormatException.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4" && !(Int16.Parse(selectedYear.Substring(0, 4)) < 2013))
                {
                    DataSet temp = new DataSet();
                    temp = dsSchemaTable.Copy();

                    // Tables from index 8 to the last are merged into table 8, and the first pass
                    // merges table 8 with itself. Merge adds any columns the later tables have and
                    // table 8 lacks.
                    for (int i = 8; i <= temp.Tables.Count - 1; i++)
                    {
                        temp.Tables[8].Merge(temp.Tables[i]);
                    }

                    dsSchemaTable.Clear();
                    dsSchemaTable = temp.Copy();

                    // Names are read from dsSchemaTable, a separate copy, so removing tables from
                    // temp does not shift the indices this loop walks. Example: with 12 tables,
                    // tables 9, 10 and 11 are removed, nine remain, and table 8 holds all their
                    // rows.
                    for (int i = 9; i <= dsSchemaTable.Tables.Count - 1; i++)
                    {
                        temp.Tables.Remove(dsSchemaTable.Tables[i].TableName);
                    }


                    dsSchemaTable.Clear();
                    dsSchemaTable = temp.Copy();
                }


                // ComputingColumnValues receives the raw sheets, the mapping config and the sheet
                // start rows, and its returned dataset replaces dsSchemaTable. A non-empty message
                // it reports is rethrown so that it reaches the catch below.
                dsSchemaTable = ComputingColumnValues(dsAllSheet, dsSchemaTable, dtExcelConfig, htSheetStartRow, listOfTablesTobeCreateSchema, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage, ref blnErrMsgProtected);


             
                if (strErrorMessage != "") throw new ApplicationException(strErrorMessage);
                

                // The reference table is built only from the fully computed dataset, so it stays
                // null whenever an earlier stage failed.
                htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, dtExcelConfig, selectedFormNo);


                rslt = true;
            }
            catch (ApplicationException exApp)
            {
                MessageBox.Show(exApp.StackTrace);
                rslt = false;

                string sstrErrMessage = exApp.Message;
                // The line number is taken from the first stack frame and is 0 when line
                // information is not available.
                int errLine = new System.Diagnostics.StackTrace(exApp, true).GetFrame(0).GetFileLineNumber();
                int lineNumber = errLine;
                strErrorMessage = exApp.Message + lineNumber.ToString();
            }
            catch (Exception ex)
            {

                // Other exceptions land here, such as a failed CopyToDataTable, a failed parse or
                // a missing sheet table. The message is built the same way, and a log line naming
                // the declaring type and method is also written.
                MessageBox.Show(ex.StackTrace);
                int errLine = new System.Diagnostics.StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                int lineNumber = errLine;
                strErrorMessage = ex.Message + lineNumber.ToString();

                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                rslt = false;

            }
            finally
            {
                if (xlApp != null)
                {
                    xlWorkbook.Close(false);
                    xlApp.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(xlWorksheet);

                    commonModule.releaseObject(xlWorkbook);
                    commonModule.releaseObject(xlApp);
                }
            }
            return rslt;
        }

        /// <summary>
        /// Called once per paired sheet row and output row. It writes the sheet row's Value text
        /// into the output column named by the class-level colname. colname must therefore be set
        /// before the ForEach that calls it, and the sheet table must already have a Value column.
        /// </summary>
        private void UpdateColumnWithSheetValue(Tuple<DataRow, DataRow> tuple)
        {
            tuple.Item2[colname] = tuple.Item1["Value"].ToString();
        }
    }
}
