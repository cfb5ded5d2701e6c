/*
 * Checks each loaded sheet against per-sheet limits, marks which source rows hold data, and copies
 * mapped cells into an output DataSet built from XML configuration. ValidateExcelTemplate stores
 * each sheet's LastCol, StartCol and Type in the shared hashtables htSheetLastCol, htSheetStartCol
 * and htSheetType. NewMarkNotNullRows reads those hashtables by table name, so it can only run
 * after they are filled. PutExcelDataIntoReqDatasetSchema reads the NotNullRow column of the
 * sheets returned by ReadExcelToTable to decide how many detail rows to copy, then hands the
 * result to ComputingColumnValues and UpdateReferenceVariable.
 */
using Excel = Microsoft.Office.Interop.Excel; //excel
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eTDSWizard.InitialLoadConfigFile;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        #region ValidateExcelTemplate
        //<summary>
        //To validate Excel File
        //</summary>
        //
        private bool ValidateExcelTemplate(DataTable dtValidationData, DataSet dsExcelLoaded, out string strErrorMessage)
        {
            // Returns true only when every table in dsExcelLoaded passes both the column and row
            // checks; any exception becomes false, with its message in strErrorMessage and written
            // to the log.
            strErrorMessage = "";
            bool blnIsDone = false;
            try
            {

                int dsCount = 0;


                // Each table is matched to its validation row by TableName equal to SheetName.
                // SingleOrDefault throws if two rows share a sheet name, and a sheet with no row
                // yields null settings, which makes the later Parse calls throw into the catch
                // below.
                foreach (DataTable dt in dsExcelLoaded.Tables)
                {



                    String rCell = dtValidationData.AsEnumerable().Where(s => s.Field<string>("SheetName") == dt.TableName).Select(s => s.Field<string>("TotCol")).SingleOrDefault();

                    string rrow = dtValidationData.AsEnumerable().Where(s => s.Field<string>("SheetName") == dt.TableName).Select(s => s.Field<string>("TotRow")).SingleOrDefault();

                    int LastCol = 0;

                    // A table with an empty name keeps LastCol 0, StartCol 0 and a null Type.
                    if (!string.IsNullOrEmpty(dt.TableName)) LastCol = int.Parse(dtValidationData.AsEnumerable().Where(s => s.Field<string>("SheetName") == dt.TableName).Select(s => s.Field<string>("LastCol")).FirstOrDefault());

                    int StartCol = 0;

                    if (!string.IsNullOrEmpty(dt.TableName))StartCol= int.Parse(dtValidationData.AsEnumerable().Where(s => s.Field<string>("SheetName") == dt.TableName).Select(s => s.Field<string>("StartCol")).FirstOrDefault());

                    string type = null;

                    if (!string.IsNullOrEmpty(dt.TableName)) type = dtValidationData.AsEnumerable().Where(s => s.Field<string>("SheetName") == dt.TableName).Select(s => s.Field<string>("Type")).FirstOrDefault();



                    // Only the first value seen for a sheet name is stored, so a later call with
                    // the same sheet keeps the earlier settings in these shared tables.
                    if (!htSheetLastCol.ContainsKey(dt.TableName)) htSheetLastCol.Add(dt.TableName, LastCol);
                    if (!htSheetStartCol.ContainsKey(dt.TableName)) htSheetStartCol.Add(dt.TableName, StartCol);
                    if (!htSheetType.ContainsKey(dt.TableName)) htSheetType.Add(dt.TableName, type);


                    // The row count compared is one more than the DataTable rows, e.g. 10 rows
                    // compare as 11.
                    string excelRowCount = (dt.Rows.Count + 1).ToString();


                    string excelColCount = dt.Columns.Count.ToString();

                    bool blnIsRowValid = false;
                    bool blnIsColValid = false;

                    // TotCol and TotRow set the minimum column and row counts a sheet must reach,
                    // and the value "V" skips that check; e.g. TotCol "12" passes a sheet with 12
                    // or more columns and fails one with 11.
                    if (rCell == "V")
                        blnIsColValid = true;
                    else
                        if (Int32.Parse(rCell) <= Int32.Parse(excelColCount))
                        blnIsColValid = true;

                    if (rrow == "V")
                        blnIsRowValid = true;
                    else
                        if (Int32.Parse(rrow) <= Int32.Parse(excelRowCount))
                        blnIsRowValid = true;
                    if (blnIsRowValid & blnIsColValid)
                    {
                        dsCount = dsCount + 1;
                    }


                }
                // dsCount counts the tables that passed both checks, so one failing sheet makes
                // the whole workbook invalid and no rows are marked.
                if (dsExcelLoaded.Tables.Count == dsCount)
                    blnIsDone = true;

                if (blnIsDone)
                {
                    NewMarkNotNullRows(dsExcelLoaded);
                }
                else
                {
                    strErrorMessage = "Please select valid excel file.";
                }


            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                blnIsDone = false;
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            // Runs on both the success path and the caught-exception path, since the catch does
            // not rethrow.
            oCls_Memory.flush_memory();
            return blnIsDone;
        }
        

        /// <summary>
        /// Marks rows in order until the first row whose checked columns are all DBNull; that row
        /// and every row after it stay unmarked.
        /// </summary>
        private void MarkNotNullRows(DataSet dsExcelLoaded)
        {
            foreach (DataTable dt in dsExcelLoaded.Tables)
            {
                // Adding New Columns and ordering it.
                dt.Columns.Add("NotNullRow", typeof(System.String)).SetOrdinal(dt.Columns.Count - 1);
                int LastCol = 0;
                LastCol = Convert.ToInt32(htSheetLastCol[dt.TableName].ToString());
                int iStartCol = 0;
                iStartCol = Convert.ToInt32(htSheetStartCol[dt.TableName].ToString());
                // StartCol is 1-based in the settings, so StartCol 2 with LastCol 5 checks column
                // indexes 1 to 4.
                iStartCol = iStartCol - 1;

                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    int j = 0;
                    for (int i = iStartCol; i < LastCol; i++)
                    {
                        // For a "Fixed" sheet any row counts as filled without looking at cells,
                        // as long as the range has at least one column; an empty range leaves j at
                        // 0 and stops the table at its first row.
                        if (htSheetType[dt.TableName].ToString() == "Fixed")
                        {
                            j = j + 1;
                            break;
                        }
                        else
                        {
                            if (dr[i] != System.DBNull.Value)
                            {
                                j = j + 1;
                                break;
                            }
                        }
                    }
                    // This break ends the row loop of the current table only; the outer loop goes
                    // on with the next table.
                    if (j == 0)
                    {
                        // when row is ended, move to next table
                        break;
                    }
                    dr["NotNullRow"] = "Y";
                }
                
            }
        }

        /// <summary>
        /// Works column by column over the whole table with DataTable.Select, instead of row by row
        /// as MarkNotNullRows does.
        /// </summary>
        private void NewMarkNotNullRows(DataSet dsExcelLoaded)
        {
            foreach (DataTable dt in dsExcelLoaded.Tables)
            {
                // SetOrdinal with Count - 1 keeps the new column last; adding a column name that
                // already exists throws, so this can run only once per table.
                dt.Columns.Add("NotNullRow", typeof(System.String)).SetOrdinal(dt.Columns.Count - 1);

                int LastCol = 0;

                LastCol = Convert.ToInt32(htSheetLastCol[dt.TableName].ToString());

                int iStartCol = 0;

                iStartCol = Convert.ToInt32(htSheetStartCol[dt.TableName].ToString());


                // Converted to a 0-based index, as in MarkNotNullRows.
                iStartCol = iStartCol - 1;

                for (int m = 0, i = iStartCol; i < LastCol; i++)
                {

                    // A "Fixed" sheet marks every row Y on the first pass and stops, provided
                    // StartCol is not beyond LastCol.
                    if (htSheetType[dt.TableName].ToString() == "Fixed")
                    {

                        foreach (System.Data.DataRow dr in dt.Rows)
                            dr["NotNullRow"] = "Y";
                        break;
                    }
                    else
                    {
                        string colname = dt.Columns[i].ColumnName.ToString().Trim();
                        // The filter expressions below use the first character of the trimmed
                        // column name, e.g. "Amount" becomes A, so the column carries that name
                        // for the duration of this pass.
                        string revColname = colname.Substring(0, 1).ToString();
                        dt.Columns[i].ColumnName = revColname;
                        if (dt.Select(revColname + " is Not Null").Length > 0)
                        {
                            // Rows with a value in this column are wrapped in single-item tuples
                            // and passed one at a time to UpdateNullRow.
                            var l2 = dt.AsEnumerable().Where(a => a.Field<string>(revColname) != null).Select(a => new System.Tuple<System.Data.DataRow>(a)).ToArray();

                            Action<System.Tuple<System.Data.DataRow>> action = UpdateNullRow;
                            Array.ForEach(l2, action);
                        }
                        // The scan stops at the first column where every null cell already sits in
                        // a row marked Y; otherwise it moves on to the next column to look for
                        // values in the rows still unmarked.
                        if (dt.Select(revColname + " is Null AND ISNULL(NotNullRow, '') <> 'Y'").Length == 0)
                        {
                            // The original name is restored on both the stop path and the continue
                            // path, so later code sees the sheet's own column names.
                            dt.Columns[i].ColumnName = colname;
                            break;
                        }

                        dt.Columns[i].ColumnName = colname;
                    }
                }
            }
            oCls_Memory.flush_memory();
        }
        #endregion
        
        #region PutExcelDataIntoReqDatasetSchema
        //<summary>
        //To Put Excel Data In Table
        //</summary>
        //
        public bool PutExcelDataIntoReqDatasetSchema(string strproductName, String selectedYear, string selectedFormNo, String selectedQuarter, String excelPath, out DataSet dsSchemaTable, out Hashtable htReferenceVAriable, out string strErrorMessage, ref bool blnErrMsgProtected)
        {
            // The interop variables start as null; the finally block releases them only when MyApp
            // is set.
            Excel.Application MyApp = null;
            Excel.Workbook MyBook = null;
            Excel.Worksheet MySheet = null;
            strErrorMessage = "";
            htReferenceVAriable = null;
            bool blnIsDone = false;
            dsSchemaTable = null;
            // htSheetStartRow keeps the first StartRow found for each sheet name, including 0 for
            // an empty sheet name, and is later passed to ComputingColumnValues.
            Hashtable htSheetStartRow = new Hashtable();
            bool blnIsNotNullRowValidationFailed = false;

            try
            {
                DataSet dsSourceDataFile = new DataSet();

                //Read Config File
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                // CopyToDataTable throws when no active row matches the product, year and form,
                // which ends in the general catch with a logged message.
                dtMasterConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("ProductName") == strproductName && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();


                // Reading Excel file into DataSet
                dsSourceDataFile = ReadExcelToTable(excelPath, selectedYear, selectedFormNo, dtMasterConfig, out blnIsDone, out strErrorMessage);

                // A failed read is rethrown as ApplicationException so its message reaches the
                // caller without being logged.
                if (!blnIsDone)
                    throw new System.ApplicationException(strErrorMessage);

                // Each lookup expects one matching row, and SingleOrDefault throws if several
                // remain. The ExcelMappingName column names the table layout file,
                // SheetListConfigName the cell mapping file and TableConfigName the sheet list
                // file.
                string strTableLayoutConfigFileName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("ExcelMappingName")).SingleOrDefault();


                string strCellMappingConfigFileName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();

                string strListOfSheetFileName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("TableConfigName")).SingleOrDefault();



                DataTable dtListOfSheetData = loadConfigFiles.LoadingConfigFiles(strListOfSheetFileName);

                //Get the list of tables need to be created

                List<string> lstTables = loadConfigFiles.GetListOfTablesTobeCreate(dtListOfSheetData, selectedFormNo, selectedQuarter);


                DataTable dtTableLayoutData = loadConfigFiles.LoadingConfigFiles(strTableLayoutConfigFileName);
                DataTable dtCellMappingData = loadConfigFiles.LoadingConfigFiles(strCellMappingConfigFileName);

                //Create Table as per needs
                dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(dtTableLayoutData, lstTables, selectedFormNo);

                // Each output table is filled from its layout rows, where RowNo and ColNo decide
                // how each destination column gets its value.
                foreach (string table in lstTables)
                {
                    blnIsNotNullRowValidationFailed = false;
                    DataTable newtb = new DataTable();
                    newtb = dtTableLayoutData.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                    System.Data.DataRow dr = null;

                    // rowPointer starts at 1, so the loop runs once unless a "Details" mapping
                    // resets rowCounter and rowPointer to build one output row per marked source
                    // row; e.g. StartRow 2 with 5 marked rows gives rowCounter 0 to 4.
                    int rowPointer = 1;
                    for (int rowCounter = 0; rowCounter < rowPointer; rowCounter++)
                    {
                        dr = dsSchemaTable.Tables[table].NewRow();

                        foreach (System.Data.DataRow dr1 in newtb.Rows)
                        {
                            string strDestinationColumnName = dr1["Column"].ToString();
                            
                            if (strDestinationColumnName == "AmtOfCshWithdrawInExcesSection194N")
                            {
                                System.Threading.Thread.Sleep(1);
                            }
                            string strSheetName = dr1["SheetName"].ToString();
                            string strExcelTableName = dr1["TableName"].ToString();
                            string strRowNo = dr1["RowNo"].ToString();
                            string strColNo = dr1["ColNo"].ToString();

                            string formateType = "";
                            string split = "";
                            string format = "";


                            if (dr1.Table.Columns.Contains("FormateType"))
                                formateType = dr1["FormateType"].ToString();

                            if (dr1.Table.Columns.Contains("Split"))
                                split = dr1["Split"].ToString();

                            if (dr1.Table.Columns.Contains("Format"))
                                format = dr1["Format"].ToString();

                            // RowNo and ColNo hold either numbers or the keywords Details, Static
                            // and StaticCompute; the TryParse results together with those keywords
                            // pick the branch below.
                            bool rw = int.TryParse(strRowNo, out int i1);
                            bool cl = int.TryParse(strColNo, out int j1);
                            int startRow = 0;
                            // int.Parse throws when the sheet has no StartRow entry for this form.
                            if (!string.IsNullOrEmpty(strSheetName))
                                startRow = int.Parse(dtCellMappingData.AsEnumerable().Where(s => s.Field<string>("SheetName") == strSheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                            if (!htSheetStartRow.ContainsKey(strSheetName)) htSheetStartRow.Add(strSheetName, startRow);

                            // On the first pass, a mapped sheet with no marked rows sets the
                            // failure flag; the mapping loop stops, the row is not added, and the
                            // table is left without rows.
                            if (strSheetName != "" && rowPointer == 1 && strRowNo.ToUpper() != "STATICCOMPUTE")
                            {
                                if (dsSourceDataFile.Tables[strSheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count() <= 0)
                                {
                                    blnIsNotNullRowValidationFailed = true;
                                    break;
                                }                               
                            }
                            if (strRowNo == "Details" & cl)
                            {
                                // ColNo is 1-based, so ColNo 3 reads column index 2.
                                j1 = j1 - 1;
                                if (rowPointer == 1)
                                {
                                    // Only the first Details mapping resets the counters, since
                                    // rowPointer no longer equals 1 afterwards unless exactly one
                                    // row is marked; StartRow 2 makes this pass read row index 0.
                                    rowCounter = int.Parse(htSheetStartRow[strSheetName].ToString()) - 2;
                                    rowPointer = dsSourceDataFile.Tables[strSheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();

                                }
                                string value = FormattingData(dsSourceDataFile.Tables[strSheetName].Rows[rowCounter][j1].ToString(), formateType, format, split);

                                // These two total columns of the VIA table are always left blank
                                // when they map from the Salary sheet.
                                if (strExcelTableName == "VIA" && strSheetName == "Salary" && (strDestinationColumnName == "TotalGrossunderChapterVIA" || strDestinationColumnName == "TotalQualifyingunderChapterVIA"))
                                {
                                    value = "";
                                }
                                dr[strDestinationColumnName] = value;
                            }
                            else if (strRowNo == "Details" && strColNo == "Static")
                            {
                                dr[strDestinationColumnName] = (dr1["DefaultValue"]).ToString();
                            }
                            else if (rw & cl)
                            {
                                // A fixed cell address becomes a row index by subtracting the
                                // sheet's StartRow, e.g. RowNo 5 with StartRow 2 reads row index
                                // 3.
                                i1 = i1 - startRow;
                                j1 = j1 - 1;

                                string value = FormattingData(dsSourceDataFile.Tables[strSheetName].Rows[i1][j1].ToString(), formateType, format, split);

                                if (strExcelTableName == "VIA" && strSheetName == "Salary" && (strDestinationColumnName == "TotalGrossunderChapterVIA" || strDestinationColumnName == "TotalQualifyingunderChapterVIA"))
                                {
                                    value = "";
                                }
                                dr[strDestinationColumnName] = value;
                            }
                            else if (strRowNo == "Static" && strColNo == "Static")
                            {
                                dr[strDestinationColumnName] = (dr1["DefaultValue"]).ToString();
                            }
                            else if (strRowNo == "StaticCompute" && strColNo == "StaticCompute")
                            {
                                // StaticCompute columns are set to empty strings at this stage.
                                dr[strDestinationColumnName] = "";
                            }
                            else if (strRowNo == "Details" && strColNo == "StaticCompute")
                            {
                                dr[strDestinationColumnName] = "";
                            }
                        }
                        // After a failed check the rowCounter loop ends too, so no further rows
                        // are built for this table.
                        if (!blnIsNotNullRowValidationFailed)
                            dsSchemaTable.Tables[table].Rows.Add(dr);
                        else
                            break;
                    }

                }
                // Row removal runs once all tables are filled; the Section 16 zero-value pass
                // applies only to form 24Q in Q4.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4") RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable);

                RemoveRowsHavingBlankValuesSection16(ref dsSchemaTable);

                //Remove All Zero Rows having Chaper VIA Details Table
                RemoveRowsHavingZeroValuesChapVIADetails(ref dsSchemaTable, strproductName);

                // For 24Q Q4 with a year from 2013 on, read from the first four characters of
                // selectedYear (e.g. "2014-15" gives 2014), every table from index 8 onward is
                // merged into table 8.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4" && !(Int16.Parse(selectedYear.Substring(0, 4)) < 2013))
                {
                    DataSet newDatSchemaTable = new DataSet();

                    newDatSchemaTable = dsSchemaTable.Copy();
                    int intTableIndex = 8;
                    for (; intTableIndex <= newDatSchemaTable.Tables.Count - 1; intTableIndex++)
                    {
                        // The first pass merges table 8 into itself; later passes append the rows
                        // of each following table.
                        newDatSchemaTable.Tables[8].Merge(newDatSchemaTable.Tables[intTableIndex]);
                    }

                    dsSchemaTable.Clear();

                    dsSchemaTable = newDatSchemaTable.Copy();




                    // Indexes are taken from dsSchemaTable, which still holds every table, while
                    // removal is by name in newDatSchemaTable, so removing does not shift the
                    // indexes being walked; only tables 0 to 8 remain.
                    for (int myindex = 9; myindex <= dsSchemaTable.Tables.Count - 1; myindex++)
                    {
                        newDatSchemaTable.Tables.Remove(dsSchemaTable.Tables[myindex].TableName);
                    }
                    dsSchemaTable.Clear();
                    dsSchemaTable = newDatSchemaTable.Copy();
                }


                // ComputingColumnValues returns the dataset used from here on, and a non-empty
                // strErrorMessage from it is raised as an ApplicationException.
                dsSchemaTable = ComputingColumnValues(dsSourceDataFile, dsSchemaTable, dtTableLayoutData, htSheetStartRow, lstTables, selectedFormNo,  selectedQuarter, selectedYear, excelPath, out strErrorMessage, ref  blnErrMsgProtected);
				
                if (strErrorMessage != "")
                {
                    throw new System.ApplicationException(strErrorMessage);
                }
                
                htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, dtTableLayoutData, selectedFormNo);

                blnIsDone = true;
            }
            catch (System.ApplicationException exApp)
            {
                // An ApplicationException is returned without being logged, while any other
                // exception is also written to the log.
                blnIsDone = false;
                strErrorMessage = exApp.Message;
            }
            catch (Exception exApp)
            {
                strErrorMessage = exApp.Message;
                eTdsWizard.ErrorTracing.Logger.WriteLog(exApp.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                blnIsDone = false;
            }
            finally
            {
                // When an Excel application is held, the workbook is closed without saving, Excel
                // quits, and the COM references are released.
                if (MyApp != null)
                {
                    MyBook.Close(false, Type.Missing, Type.Missing);
                    MyApp.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(MySheet);
                    commonModule.releaseObject(MyBook);
                    commonModule.releaseObject(MyApp);
                }
            }
            return blnIsDone;
        }
        #endregion
        
    }
}
