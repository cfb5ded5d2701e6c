/*
 * Turns a TDS Excel workbook into the output DataSet, driven by XML configuration files chosen for
 * the product, financial year and form number. Both public entry points follow the same path. They
 * filter MasterConfig.xml, read every sheet through ReadExcelToTable, and sort the corrected
 * tables for the Correction product. They then fill cloned output tables one section at a time,
 * drop zero or blank rows, compute column values and build the reference hashtable. The hashtable
 * hstDuplicateSalDed is created once per call and passed to every section filler and to
 * ComputingColumnValues, so they share its entries. GetDataInAscendingOrder reorders rows in place
 * and moves the tables it rewrites to the end of the DataSet.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using Excel = Microsoft.Office.Interop.Excel;
using eTDSWizard.InitialLoadConfigFile;
using ErrorTracing = eTdsWizard.ErrorTracing;
using System.Data.OleDb;
using System.Reflection;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// The method only ends in two ways: it returns true, or it throws. Every catch rethrows,
        /// so the out values are only usable after a successful return. dsAllSheet holds every
        /// sheet read from the workbook. dsSchemaTable holds the computed output tables, and
        /// htReferenceVAriable holds what UpdateReferenceVariable builds from them.
        /// </summary>
        public bool PutExcelDataIntoReqDatasetSchema(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter, string excelPath, out DataSet dsSchemaTable, out DataSet dsAllSheet, out DataTable dtChallanCorrected, out Hashtable htReferenceVAriable, out string strErrorMessage, ref bool blnErrMsgProtedted)
        {
            Excel.Application oXlApp_m = null;
            Excel.Workbook oWorkBook_m = null;
            Excel.Worksheet oWorkSheet_m = null;

            strErrorMessage = "";
            htReferenceVAriable = null;
            bool blnRetVal = false;
            dsSchemaTable = null;
            dtChallanCorrected = new DataTable();
            Hashtable hstDuplicateSalDed = new Hashtable();
            bool chk_IsNonPAN = false;
            DateTime dt_PrevYrEnd = new DateTime();

            try
            {
                dsAllSheet = new DataSet();
                // The master config is narrowed to the active rows for this product, year and
                // form, and stored in the dtMasterConfig field. CopyToDataTable throws when no row
                // matches, and the generic catch below turns that into the standard "check excel
                // data" message.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                // Taking Active Data From dataTable 
                dtMasterConfig = (from s in dtMasterConfig.AsEnumerable()
                                  where s.Field<string>("Active") == "true"
                                  && s.Field<string>("ProductName") == strproductName
                                  && s.Field<string>("FinYear") == selectedYear
                                  && s.Field<string>("FormNo") == selectedFormNo
                                  select s).CopyToDataTable();
                                  
                // To Get Data from Excel into Table
                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable started.");
                bool isDataExtracted;
                // A failed read reports through isDataExtracted and strErrorMessage rather than by
                // exception. The ApplicationException keeps that message intact for the caller.
                dsAllSheet = ReadExcelToTable(strproductName, excelPath, selectedYear, selectedFormNo, dtMasterConfig, out isDataExtracted, out strErrorMessage);
                if (!isDataExtracted)
                {
                    throw new ApplicationException(strErrorMessage);
                }

                // The workbook data must contain a table named Challan_Corrected, or this line
                // fails and ends in the generic error. The copy is taken before
                // GetDataInAscendingOrder rearranges dsAllSheet.
                dtChallanCorrected = dsAllSheet.Tables["Challan_Corrected"].Copy();

                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable completed.");
                // End
                
                ErrorTracing.Logger.WriteLog("Formating of data using xml configuration started.");

                #region "Correction"
                { 
                    // To get the data of 'Delete', 'PAN_Update' & 'Problematic' in ascending order for Correction
                    if (strproductName == "Correction")
                    {
                        // For Correction, the Deductee_Corrected and Salary_Corrected tables in
                        // dsAllSheet are reordered in place before GetDataForCorrection reads
                        // them.
                        GetDataInAscendingOrder(dsAllSheet);
                        dsSchemaTable = GetDataForCorrection(dsAllSheet, selectedFormNo, selectedQuarter);
                    }
                }
                #endregion

                #region "Other than Correction"
                {
                    // This block has no product check, so it also runs after the Correction branch
                    // and assigns dsSchemaTable again further down.
                    if (!isDataExtracted)
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    // SingleOrDefault yields null when no row matches and throws when more than
                    // one does. Each of these three lookups therefore expects exactly one active
                    // row for the year and form.
                    string strXmlConfigFileName = (from s in dtMasterConfig.AsEnumerable()
                                                   where s.Field<string>("Active") == "true"
                                                   && s.Field<string>("FinYear") == selectedYear
                                                   && s.Field<string>("FormNo") == selectedFormNo
                                                   select s.Field<string>("TableConfigName")).SingleOrDefault();

                    string strFormulaFromDBFileName = (from s in dtMasterConfig.AsEnumerable()
                                                       where s.Field<string>("Active") == "true"
                                                       && s.Field<string>("FinYear") == selectedYear
                                                       && s.Field<string>("FormNo") == selectedFormNo
                                                       select s.Field<string>("ExcelMappingName")).SingleOrDefault();

                    string strNameOfList = (from s in dtMasterConfig.AsEnumerable()
                                            where s.Field<string>("Active") == "true"
                                            && s.Field<string>("FinYear") == selectedYear
                                            && s.Field<string>("FormNo") == selectedFormNo
                                            select s.Field<string>("SheetListConfigName")).SingleOrDefault();

                    // The table config yields the ordered list of output table names for this form
                    // and quarter. The position of each name in the list matters to the
                    // SALARYDETAILS case below.
                    DataTable dtConfigSchema = loadConfigFiles.LoadingConfigFiles(strXmlConfigFileName);

                    List<string> listOFTableNamesToBeCreated = loadConfigFiles.GetListOfTablesTobeCreate(dtConfigSchema, selectedFormNo, selectedQuarter);

                    // The ExcelMappingName file is loaded into dtXmlData and the
                    // SheetListConfigName file into dtFormulaFromDB. Both are handed to every
                    // section filler and to ComputingColumnValues.
                    DataTable dtXmlData = loadConfigFiles.LoadingConfigFiles(strFormulaFromDBFileName);
                    DataTable dtFormulaFromDB = loadConfigFiles.LoadingConfigFiles(strNameOfList);

                    oCls_Memory.flush_memory();
                    // dsSchemaTable supplies the empty table schemas. Rows are written into clones
                    // held in dsSchemaTable_temp, which becomes the input to
                    // ComputingColumnValues.
                    dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(dtXmlData, listOFTableNamesToBeCreated, selectedFormNo);

                    DataTable dtStatus = new DataTable();
                    DataSet dsSchemaTable_temp = new DataSet();
                    List<string> listOfExtraTableNams = new List<string>();
                    string strTableNamePartB = string.Empty;

                    foreach (string strTableName in listOFTableNamesToBeCreated)
                    {
                        // The Contains check stops a table from being cloned twice. This matters
                        // because tables already added by the SALARYDETAILS inner loop come up
                        // again later in this outer loop.
                        if (!dsSchemaTable_temp.Tables.Contains(strTableName))
                            dsSchemaTable_temp.Tables.Add(dsSchemaTable.Tables[strTableName].Clone());

                        // Names are compared in upper case, so config names match whatever their
                        // casing. Names that match no case fall to default and get an empty clone
                        // only.
                        switch (strTableName.ToUpper())
                        {
                            case "FILEHEADER":
                                oCls_Memory.flush_memory();
                                GetDataFromExcelToDataTableFileHeader(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                break;
                            case "BATCHHEADER":
                                oCls_Memory.flush_memory();
                                GetDataFromExcelToDataTableBatchHeader(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                break;
                            case "CHALLANDETAILS":
                                oCls_Memory.flush_memory();
                                //********* To Get Data For Challan Details *************************************

                                GetDataFromExcelToDataTableChallan(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                //********************* End ************************************
                                break;
                            case "DEDUCTEEDETAILS":
                                oCls_Memory.flush_memory();
                                #region "Deductee"
                                GetDataFromExcelToDataTableDeductee(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                #endregion
                                break;
                            case "SALARYDETAILS":
                                {
                                    // Every name from position 4 to the end of the list is filled
                                    // as a salary-part table here. When the outer loop later
                                    // reaches those names, they already exist and fall to default
                                    // unless they match another case.
                                    for (int m = 4; m < listOFTableNamesToBeCreated.Count; m++)
                                    {
                                        strTableNamePartB = listOFTableNamesToBeCreated[m];

                                        if (!dsSchemaTable_temp.Tables.Contains(strTableNamePartB))
                                            dsSchemaTable_temp.Tables.Add(dsSchemaTable.Tables[strTableNamePartB].Clone());

                                        oCls_Memory.flush_memory();
                                        #region "Form16"
                                        
                                        GetDataFromExcelToDataTableSalary(dtXmlData, strTableNamePartB, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                        #endregion
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    oCls_Memory.flush_memory();

                    // The zero-value removal for section 16 applies only to form 24Q in quarter
                    // Q4. The blank-value removal below runs for every form.
                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                        RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable_temp);

                    oCls_Memory.flush_memory();
                    RemoveRowsHavingBlankValuesSection16(ref dsSchemaTable_temp);

                    oCls_Memory.flush_memory();
                    // This step works on dsSchemaTable, the schema set, not on dsSchemaTable_temp.
                    // The temp set passed on to ComputingColumnValues is therefore not affected by
                    // it.
                    RemoveRowsHavingZeroValuesChapVIADetails(ref dsSchemaTable, strproductName);

                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                        RemoveRowsHavingZeroValuesChapVIADetails_24Q(ref dsSchemaTable_temp);

                    // The year check reads the first four characters of selectedYear, so "2013-14"
                    // parses to 2013 and qualifies. A value that is not numeric there throws and
                    // ends in the generic error.
                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4" && Int16.Parse(selectedYear.Substring(0, 4))>=2013)
                        {
                            DataSet dsSchemaTable_temp1 = new DataSet();
                            dsSchemaTable_temp1 = dsSchemaTable_temp.Copy();

                            // Tables from index 8 to the end are merged into table 8. For example,
                            // with 11 tables, the rows of tables 9 and 10 end up in table 8. Merge
                            // adds any columns that table 8 lacks.
                            for (int k = 8; k <= dsSchemaTable_temp1.Tables.Count - 1; k++)
                            {
                                dsSchemaTable_temp1.Tables[8].Merge(dsSchemaTable_temp1.Tables[k]);
                            }

                            dsSchemaTable_temp.Clear();
                            dsSchemaTable_temp = dsSchemaTable_temp1.Copy();

                            // Names are taken from dsSchemaTable_temp, whose indexes stay fixed,
                            // while tables are removed from dsSchemaTable_temp1 as it shrinks.
                            // Each k therefore still names the right table. With 11 tables, 9 and
                            // 10 are removed and tables 0 to 8 remain.
                            for (int k = 9; k <= dsSchemaTable_temp.Tables.Count - 1; k++)
                            {
                                dsSchemaTable_temp1.Tables.Remove(dsSchemaTable_temp.Tables[k].TableName);
                            }

                            dsSchemaTable_temp.Clear();
                            dsSchemaTable_temp = dsSchemaTable_temp1.Copy();
                        }

                    // ComputingColumnValues reports failure through strErrorMessage. Any non-empty
                    // message aborts the call with that text.
                    dsSchemaTable = ComputingColumnValues(strproductName, dsAllSheet, dsSchemaTable_temp, dtXmlData, hstDuplicateSalDed, listOFTableNamesToBeCreated, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage);
                    if (strErrorMessage != "")
                        throw new ApplicationException(strErrorMessage);

                    /* 
                     * Created for Finding Out Duplicates In Salary and Deductee Before Challan Data is Inserted into Database.
                     * Hash Table hstDuplicateSalDed Contains Data on the basis if the flag buildReferenceVarForSalaryDeductee="true"
                     */
                    htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, dtXmlData, selectedFormNo);

                    // Success is only marked after the reference hashtable is built, so a failure
                    // in any earlier step leaves the method throwing instead.
                    blnRetVal = true;
                    ErrorTracing.Logger.WriteLog("Formating of data using xml configuration completed.");
                }
                #endregion
            }
            catch (InvalidDataException IOex)
            {
                // A new exception with only the original message is thrown, so the caller sees the
                // message but not the original stack trace.
                throw new InvalidDataException(IOex.Message);
            }
            catch (ApplicationException appEx)
            {
                blnRetVal = false;
                throw new ApplicationException(appEx.Message);
            }
            catch (Exception ex)
            {
                // Any exception type not caught above is logged with its real message and the
                // class and method name. The caller receives only this fixed message.
                strErrorMessage = "Error occured while reading excel data. Please check excel data & Retry.";
                ErrorTracing.Logger.WriteLog(ex.Message + " " +
                                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " +
                                    System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                blnRetVal = false;
                throw new Exception(strErrorMessage);
            }
            finally
            {
                if (oXlApp_m != null)
                {
                    (oWorkBook_m as Excel._Workbook).Close(false, Type.Missing, Type.Missing);
                    oXlApp_m.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(oWorkSheet_m);
                    commonModule.releaseObject(oWorkBook_m);
                    commonModule.releaseObject(oXlApp_m);
                }
            }

            // This line is reached only after the try block succeeds, so the value returned is
            // true.
            return blnRetVal;
        }

        /// <summary>
        /// This method follows the same path as PutExcelDataIntoReqDatasetSchema, with three
        /// differences. It makes no flush_memory calls. It skips the 24Q-specific Chapter VI-A
        /// removal. It does not merge tables from index 8 onward into one table for 24Q Q4 from
        /// 2013.
        /// </summary>
        public bool PutExcelDataIntoReqDatasetSchema_EstSlip(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter, string excelPath, out DataSet dsSchemaTable, out DataSet dsAllSheet, out DataTable dtChallanCorrected, out Hashtable htReferenceVAriable, out string strErrorMessage, string strSelectedMonth)
        {
            Excel.Application oXlApp_m = null;
            Excel.Workbook oWorkBook_m = null;
            Excel.Worksheet oWorkSheet_m = null;

            strErrorMessage = "";
            htReferenceVAriable = null;
            bool blnRetVal = false;
            dsSchemaTable = null;
            dtChallanCorrected = new DataTable();
            Hashtable hstDuplicateSalDed = new Hashtable();
            bool chk_IsNonPAN = false;
            DateTime dt_PrevYrEnd = new DateTime();

            try
            {
                dsAllSheet = new DataSet();
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                // Taking Active Data From dataTable 
                dtMasterConfig = (from s in dtMasterConfig.AsEnumerable()
                                  where s.Field<string>("Active") == "true"
                                  && s.Field<string>("ProductName") == strproductName
                                  && s.Field<string>("FinYear") == selectedYear
                                  && s.Field<string>("FormNo") == selectedFormNo
                                  select s).CopyToDataTable();

                // To Get Data from Excel into Table
                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable started.");
                bool isDataExtracted;
                dsAllSheet = ReadExcelToTable(strproductName, excelPath, selectedYear, selectedFormNo, dtMasterConfig, out isDataExtracted, out strErrorMessage);
                if (!isDataExtracted)
                {
                    throw new ApplicationException(strErrorMessage);
                }

                // As in the method above, Challan_Corrected must exist in the data read from the
                // workbook, and it is copied before any reordering.
                dtChallanCorrected = dsAllSheet.Tables["Challan_Corrected"].Copy();

                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable completed.");
                // End

                ErrorTracing.Logger.WriteLog("Formating of data using xml configuration started.");

                #region "Correction"
                {
                    // To get the data of 'Delete', 'PAN_Update' & 'Problematic' in ascending order for Correction
                    if (strproductName == "Correction")
                    {
                        GetDataInAscendingOrder(dsAllSheet);
                        dsSchemaTable = GetDataForCorrection(dsAllSheet, selectedFormNo, selectedQuarter);
                    }
                }
                #endregion

                #region "Other than Correction"
                {
                    if (!isDataExtracted)
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    // Each lookup needs exactly one active row for the year and form, because
                    // SingleOrDefault throws on duplicates and returns null when nothing matches.
                    string strXmlConfigFileName = (from s in dtMasterConfig.AsEnumerable()
                                                   where s.Field<string>("Active") == "true"
                                                   && s.Field<string>("FinYear") == selectedYear
                                                   && s.Field<string>("FormNo") == selectedFormNo
                                                   select s.Field<string>("TableConfigName")).SingleOrDefault();

                    string strFormulaFromDBFileName = (from s in dtMasterConfig.AsEnumerable()
                                                       where s.Field<string>("Active") == "true"
                                                       && s.Field<string>("FinYear") == selectedYear
                                                       && s.Field<string>("FormNo") == selectedFormNo
                                                       select s.Field<string>("ExcelMappingName")).SingleOrDefault();

                    string strNameOfList = (from s in dtMasterConfig.AsEnumerable()
                                            where s.Field<string>("Active") == "true"
                                            && s.Field<string>("FinYear") == selectedYear
                                            && s.Field<string>("FormNo") == selectedFormNo
                                            select s.Field<string>("SheetListConfigName")).SingleOrDefault();

                    DataTable dtConfigSchema = loadConfigFiles.LoadingConfigFiles(strXmlConfigFileName);

                    List<string> listOFTableNamesToBeCreated = loadConfigFiles.GetListOfTablesTobeCreate(dtConfigSchema, selectedFormNo, selectedQuarter);

                    DataTable dtXmlData = loadConfigFiles.LoadingConfigFiles(strFormulaFromDBFileName);
                    DataTable dtFormulaFromDB = loadConfigFiles.LoadingConfigFiles(strNameOfList);
                    dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(dtXmlData, listOFTableNamesToBeCreated, selectedFormNo);

                    DataTable dtStatus = new DataTable();
                    DataSet dsSchemaTable_temp = new DataSet();
                    List<string> listOfExtraTableNams = new List<string>();
                    string strTableNamePartB = string.Empty;

                    // Each output table is cloned into dsSchemaTable_temp once and filled by the
                    // section method that matches its upper-cased name.
                    foreach (string strTableName in listOFTableNamesToBeCreated)
                    {
                        if (!dsSchemaTable_temp.Tables.Contains(strTableName))
                            dsSchemaTable_temp.Tables.Add(dsSchemaTable.Tables[strTableName].Clone());

                        switch (strTableName.ToUpper())
                        {
                            case "FILEHEADER":
                                GetDataFromExcelToDataTableFileHeader(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                break;
                            case "BATCHHEADER":
                                GetDataFromExcelToDataTableBatchHeader(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                break;
                            case "CHALLANDETAILS":
                                //********* To Get Data For Challan Details *************************************

                                GetDataFromExcelToDataTableChallan(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                //********************* End ************************************
                                break;
                            case "DEDUCTEEDETAILS":
                                #region "Deductee"
                                GetDataFromExcelToDataTableDeductee(dtXmlData, strTableName, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                #endregion
                                break;
                            case "SALARYDETAILS":
                                {
                                    // Names from list position 4 onward are all filled as
                                    // salary-part tables.
                                    for (int m = 4; m < listOFTableNamesToBeCreated.Count; m++)
                                    {
                                        strTableNamePartB = listOFTableNamesToBeCreated[m];

                                        if (!dsSchemaTable_temp.Tables.Contains(strTableNamePartB))
                                            dsSchemaTable_temp.Tables.Add(dsSchemaTable.Tables[strTableNamePartB].Clone());

                                        #region "Form16"
                                        GetDataFromExcelToDataTableSalary(dtXmlData, strTableNamePartB, selectedFormNo, strproductName, dsSchemaTable_temp, dtFormulaFromDB, hstDuplicateSalDed, dsAllSheet, chk_IsNonPAN);
                                        #endregion
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                        RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable_temp);

                    RemoveRowsHavingBlankValuesSection16(ref dsSchemaTable_temp);

                    // Like the method above, this removal runs on dsSchemaTable, while
                    // dsSchemaTable_temp is what goes to ComputingColumnValues.
                    RemoveRowsHavingZeroValuesChapVIADetails(ref dsSchemaTable, strproductName);

                    // Because the list merge step is absent here, ComputingColumnValues receives
                    // every salary-part table separately.
                    dsSchemaTable = ComputingColumnValues(strproductName, dsAllSheet, dsSchemaTable_temp, dtXmlData, hstDuplicateSalDed, listOFTableNamesToBeCreated, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage);


                    if (strErrorMessage != "")
                        throw new ApplicationException(strErrorMessage);

                    /* 
                     * Created for Finding Out Duplicates In Salary and Deductee Before Challan Data is Inserted into Database.
                     * Hash Table hstDuplicateSalDed Contains Data on the basis if the flag buildReferenceVarForSalaryDeductee="true"
                     */
                    htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, dtXmlData, selectedFormNo);

                    blnRetVal = true;
                    ErrorTracing.Logger.WriteLog("Formating of data using xml configuration completed.");
                }
                #endregion
            }
            catch (InvalidDataException IOex)
            {
                throw new InvalidDataException(IOex.Message);
            }
            catch (ApplicationException appEx)
            {
                blnRetVal = false;
                throw new ApplicationException(appEx.Message);
            }
            catch (Exception ex)
            {
                strErrorMessage = "Error occured while reading excel data. Please check excel data & Retry.";
                ErrorTracing.Logger.WriteLog(ex.Message + " " +
                                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " +
                                    System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                blnRetVal = false;
                throw new Exception(strErrorMessage);
            }
            finally
            {
                if (oXlApp_m != null)
                {
                    (oWorkBook_m as Excel._Workbook).Close(false, Type.Missing, Type.Missing);
                    oXlApp_m.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(oWorkSheet_m);
                    commonModule.releaseObject(oWorkBook_m);
                    commonModule.releaseObject(oXlApp_m);
                }
            }

            // Every catch rethrows, so a value returned here is always true.
            return blnRetVal;
        }

        // To get the data of 'Delete', 'PAN_Update' & 'Problematic' in ascending order for Correction
        public void GetDataInAscendingOrder(DataSet dsSchemaTable)
        {
            try
            {
                // intTableCount is held separately from Tables.Count so the loop can shrink it as
                // rewritten tables are moved to the end of the collection.
                for (int i = 0, intTableCount = dsSchemaTable.Tables.Count; i < intTableCount; i++)
                {
                    // Only the two corrected tables are reordered, matched by upper-cased name.
                    // All other tables are left as they are.
                    if (dsSchemaTable.Tables[i].TableName.ToUpper() == "DEDUCTEE_CORRECTED" ||
                        dsSchemaTable.Tables[i].TableName.ToUpper() == "SALARY_CORRECTED")
                    {

                        DataTable dtFirst = dsSchemaTable.Tables[i].Clone();
                        DataTable dtSecond = dsSchemaTable.Tables[i].Clone();

                        // The code relies on column order by position: column 0 holds the mode,
                        // column 1 the numeric sort key, and column 2 the challan reference.
                        string strColumnName = dsSchemaTable.Tables[i].Columns[1].ColumnName;
                        string strColumNameChallan = dsSchemaTable.Tables[i].Columns[2].ColumnName;
                        string strColumNameMode = dsSchemaTable.Tables[i].Columns[0].ColumnName;

                        // When the sort key is stored as text, all rows are sorted by it as a
                        // number, with no separate handling of Delete or PAN_Update rows.
                        if (dsSchemaTable.Tables[i].Columns[1].DataType.Name.ToUpper() == "STRING")
                        {
                            DataTable dtTyped = dsSchemaTable.Tables[i].Clone();
                            // Changing the type is possible because the clone has no rows yet.
                            // Each copied row then has its column 1 text converted to Int32 as it
                            // is added.
                            dtTyped.Columns[1].DataType = Type.GetType("System.Int32");
                            foreach (DataRow drRow in dsSchemaTable.Tables[i].Rows)
                                dtTyped.Rows.Add(drRow.ItemArray);
                            dtTyped.AcceptChanges();

                            // When there are no rows, dtFirst stays an empty clone and the table
                            // is left unreplaced below.
                            if (dtTyped.Rows.Count > 0)
                                dtFirst = (from s in dtTyped.AsEnumerable()
                                       orderby s.Field<int?>(strColumnName)
                                       select s).CopyToDataTable();
                        }
                        else
                        {
                            // Because the second OrderBy replaces the first and LINQ ordering is
                            // stable, rows end up sorted by the challan column, and rows with the
                            // same challan stay in sort-key order. Delete and PAN_Update rows are
                            // excluded here.
                            var orderdata = dsSchemaTable.Tables[i].AsEnumerable()
                                       .Where(r => r.Field<string>(strColumNameMode) != "Delete" && r.Field<string>(strColumNameMode) != "PAN_Update")
                                       .OrderBy(s => s.Field<int?>(strColumnName))
                                       .OrderBy(row => row[strColumNameChallan]);
                            if (orderdata.Any())
                                dtFirst = orderdata.CopyToDataTable();


                            // Delete and PAN_Update rows are sorted only by the sort key, so that
                            // they can be placed after the other rows.
                            var data = dsSchemaTable.Tables[i].AsEnumerable()
                                       .Where(r => r.Field<string>(strColumNameMode) == "Delete" || r.Field<string>(strColumNameMode) == "PAN_Update")
                                       .OrderBy(s => s.Field<int?>(strColumnName));
                            
                            if (data.Any())
                            {
                                dtSecond = data.CopyToDataTable();
                            }
                            // If there were no other rows, dtFirst is still the empty clone, so
                            // the result holds just the Delete and PAN_Update rows.
                            dtFirst.Merge(dtSecond);
                        }

                        // The new table takes the old name so later lookups by name find the
                        // sorted version.
                        dtFirst.TableName = dsSchemaTable.Tables[i].TableName;
                        // The old table is replaced only when the sorted table has rows. An empty
                        // corrected table keeps its place in the collection.
                        if (dtFirst.Rows.Count > 0)
                        {
                            if (dsSchemaTable.Tables.Contains(dsSchemaTable.Tables[i].TableName))
                                dsSchemaTable.Tables.Remove(dsSchemaTable.Tables[i].TableName);
                            dsSchemaTable.Tables.Add(dtFirst);
                            dsSchemaTable.AcceptChanges();
                            // Removing the table shifts the next one into index i, so i is stepped
                            // back to examine it. The count is lowered so the loop stops before
                            // the moved table at the end. For example, in [A, Deductee_Corrected,
                            // Salary_Corrected, B], each corrected table is handled once and the
                            // final order is [A, B, Deductee_Corrected, Salary_Corrected].
                            i--;
                            intTableCount--;
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorTracing.Logger.WriteLog(ex.Message);
                // After logging, the exception is rethrown with its original stack trace kept.
                throw;
            }
        }
    }
}
