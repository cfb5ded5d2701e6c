/*
 * Loads a tax-deduction spreadsheet and turns it into the output tables listed in the XML
 * configuration for one product, form, year and quarter. ReadExcelToTable reads the configuration
 * record for the form, year and product into the dtMasterConfig field, then checks that every
 * configured sheet exists. It reads the "Welcome" sheet to check the template version and loads
 * each configured sheet into a DataTable named after it. The two PutExcelDataIntoReqDatasetSchema
 * overloads then fill new rows from those sheet tables, cell by cell, as each mapping row directs.
 * They fill computed columns through ComputingColumnValues and return the reference variables from
 * UpdateReferenceVariable. The first overload reports failure through its return value and
 * message, while the second throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using eTDSWizard.InitialLoadConfigFile;
using ErrorTracing = eTdsWizard.ErrorTracing;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Builds the output DataSet with one generic mapping loop for every table, and reports
        /// errors only through the false return value and strErrorMessage. An ApplicationException
        /// is not logged, but any other exception is logged before its message is returned.
        /// htReferenceVAriable stays null on failure.
        /// </summary>
        public bool PutExcelDataIntoReqDatasetSchema(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter,
                                                        string excelPath, out DataSet dsSchemaTable, out Hashtable htReferenceVAriable,
                                                        out string strErrorMessage)
        {
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            Excel.Worksheet excelWorksheet = null;
            strErrorMessage = "";
            htReferenceVAriable = null;
            bool Status = false;
            dsSchemaTable = null;
            // Maps each sheet name from the mapping rows to its StartRow from the sheet list, with
            // the first value kept. It is filled during mapping and handed to
            // ComputingColumnValues, so later computations use the same start rows. Mapping rows
            // without a sheet add an entry under the empty key with 0.
            Hashtable htStartRow = new Hashtable();
            bool isTooTerminateReading = false;

            try
            {
                DataSet dsAllSheet = new DataSet();

                // The filtered master record is kept in the dtMasterConfig field, and the three
                // config-file lookups below read it. ReadExcelToTable receives it as a parameter
                // of the same name, so reassigning it inside that method leaves the field
                // untouched.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                // CopyToDataTable throws when no master record matches the product, form and year,
                // so an unknown combination ends in the general catch.
                this.dtMasterConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                            && s.Field<string>("ProductName") == strproductName
                                                                            && s.Field<string>("Year") == selectedYear).CopyToDataTable();

                dsAllSheet = ReadExcelToTable(excelPath, selectedYear, selectedFormNo, dtMasterConfig, out Status, out strErrorMessage);

                if (!Status)
                {
                    throw new ApplicationException(strErrorMessage);
                }
                // The table-config, mapping and sheet-list file names are read from the same
                // filtered rows. SingleOrDefault returns null when nothing matches and throws when
                // two records match, so the master file must hold exactly one record per product,
                // form and year.
                string sourceTableConfigFileName = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                               && s.Field<string>("ProductName") == strproductName
                                                                               && s.Field<string>("Year") == selectedYear)
                                                                               .Select(s => s.Field<string>("TableConfigName")).SingleOrDefault();
                string ExcelMapping = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                    && s.Field<string>("ProductName") == strproductName
                                                                                    && s.Field<string>("Year") == selectedYear)
                                                                                    .Select(s => s.Field<string>("ExcelMappingName")).SingleOrDefault();
                string strSheetList = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                    && s.Field<string>("ProductName") == strproductName
                                                                                    && s.Field<string>("Year") == selectedYear)
                                                                                    .Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                DataTable sourceTableConfigFileValues = loadConfigFiles.LoadingConfigFiles(sourceTableConfigFileName);
                // The table list decides both which output tables are filled and the order in
                // which they are filled.
                List<string> lstTablesTobeCreate = loadConfigFiles.GetListOfTablesTobeCreate(sourceTableConfigFileValues, selectedFormNo, selectedQuarter);

                DataTable ExcelMappingValues = loadConfigFiles.LoadingConfigFiles(ExcelMapping);
                DataTable SheetconfigValues = loadConfigFiles.LoadingConfigFiles(strSheetList);

                // Creates the empty output tables whose columns come from the mapping file, and
                // every DataRow below is made from these schemas.
                dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(ExcelMappingValues, lstTablesTobeCreate, selectedFormNo);

                foreach (string table in lstTablesTobeCreate)
                {
                    isTooTerminateReading = false;

                    // The table name is matched without regard to case. A table in the list with
                    // no mapping rows makes CopyToDataTable throw.
                    DataTable ExcelMappingFilterd = ExcelMappingValues.AsEnumerable().Where(s => s.Field<string>("TableName").ToUpper() == table.ToUpper()).CopyToDataTable();

                    DataRow drow = null;
                    // Starts at 1 so that header-style tables get exactly one row. A "Details"
                    // mapping replaces it with the number of sheet rows flagged "Y" in NotNullRow,
                    // which turns the loop into a walk over the data rows.
                    int countOfRowsInPreSchemaTable = 1;
                    for (int i = 0; i < countOfRowsInPreSchemaTable; i++)
                    {
                        // A fresh row is built on each pass, and it is added only when no mapping
                        // asked to stop reading.
                        drow = dsSchemaTable.Tables[table].NewRow();

                        // Compute for each row
                        foreach (DataRow row in ExcelMappingFilterd.Rows)  // putting data from preschema to final schema
                        {
                            string column = row["Column"].ToString();
                            string sheetName = row["SheetName"].ToString();
                            string rowNo = row["RowNo"].ToString();
                            string colNo = row["ColNo"].ToString();

                            string FormateType = "";
                            string Split = "";
                            string Format = "";

                            // FormateType, Split and Format are optional columns in the mapping
                            // file, so an older mapping file without them passes empty strings to
                            // FormattingData.
                            if (row.Table.Columns.Contains("FormateType"))
                                FormateType = row["FormateType"].ToString();

                            if (row.Table.Columns.Contains("Split"))
                                Split = row["Split"].ToString();

                            if (row.Table.Columns.Contains("Format"))
                                Format = row["Format"].ToString();

                            bool isRowNoConverted = int.TryParse(rowNo, out int iRowNo);
                            bool isColNoConverted = int.TryParse(colNo, out int iColNo);
                            int iStartRow = 0;

                            // The StartRow comes from the sheet-list config. If the sheet is not
                            // listed there, FirstOrDefault yields null and int.Parse throws, which
                            // ends the whole read.
                            if (!string.IsNullOrEmpty(sheetName))
                                iStartRow = int.Parse(SheetconfigValues.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName).Select(s => s.Field<string>("StartRow")).FirstOrDefault()); // start row from SheetList.xml

                            if (!htStartRow.ContainsKey(sheetName))
                                htStartRow.Add(sheetName, iStartRow);


                            // Runs only on the first pass, while the count is still 1, and skips
                            // StaticCompute rows. If the mapped sheet has no row flagged "Y" in
                            // NotNullRow, the mapping loop stops, this row is discarded and no
                            // more rows are built for the table.
                            if (sheetName != "" && countOfRowsInPreSchemaTable == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                            {
                                if (dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count() == 0)
                                {
                                    isTooTerminateReading = true;
                                    break;
                                }
                            }
                            // Handles the RowNo/ColNo kinds in this order: Details with a numeric
                            // column, Details/Static, numeric row and column, Static/Static, and
                            // the StaticCompute pairs. A mapping row that fits none of them leaves
                            // its column unset in the new row.
                            if (rowNo == "Details" && isColNoConverted)                  // for values in sheet , values in in same rows for all deductess
                            {
                                // ColNo in the mapping counts from 1 while DataTable columns count
                                // from 0, so column 3 reads index 2.
                                iColNo = iColNo - 1;
                                if (countOfRowsInPreSchemaTable == 1)
                                {
                                    // Excel row 1 is turned into column names and then deleted, so
                                    // sheet row r sits at index r - 2. This line moves the loop
                                    // variable itself; with a start row of 5 the first row read is
                                    // index 3.
                                    i = (int.Parse(htStartRow[sheetName].ToString()) - 2); //  Hard coded `2` is put to covert  '5' to '3' and '4' to '2' for getting the right start row
                                    // With 10 flagged rows and a start row of 5, the loop reads
                                    // indexes 3 through 9. Every Details mapping in the same pass
                                    // reads the same index i, so all of them land in one output
                                    // row.
                                    countOfRowsInPreSchemaTable = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                }
                                string formattedData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][iColNo].ToString(), FormateType, Format, Split);
                                drow[column] = formattedData;
                            }
                            else if (rowNo == "Details" && colNo == "Static")
                            {
                                // A Details row whose ColNo is "Static" gets the configured
                                // DefaultValue rather than sheet data.
                                drow[column] = row["DefaultValue"].ToString();
                            }
                            else if (isRowNoConverted && isColNoConverted) // for value having StartRow No in SheetList.xml
                            {
                                // A fixed cell is given as a sheet row number, and subtracting the
                                // sheet's StartRow turns it into a table index. With RowNo 7 and
                                // StartRow 5, Rows[2] is read.
                                iRowNo = iRowNo - iStartRow;
                                iColNo = iColNo - 1;
                                string formattedData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iRowNo][iColNo].ToString(), FormateType, Format, Split);
                                drow[column] = formattedData;
                            }
                            else if (rowNo == "Static" && colNo == "Static")
                            {
                                drow[column] = row["DefaultValue"].ToString();
                            }
                            else if (rowNo == "StaticCompute" && colNo == "StaticCompute" || rowNo == "Details" && colNo == "StaticCompute")
                            {
                                drow[column] = "";
                            }

                        }// Compute ends

                        // When reading was stopped, the half-built row is dropped, and rows added
                        // on earlier passes stay in the table.
                        if (!isTooTerminateReading)
                        {
                            dsSchemaTable.Tables[table].Rows.Add(drow);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // Only form 24Q in quarter Q4 gets this pass, and it runs on the filled tables
                // before the computed columns are worked out.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                    RemoveRowsHavingZeroValuesSection16(ref dsSchemaTable);

                // ComputingColumnValues returns the final DataSet. Any non-empty message from it
                // counts as a failure, even though it returns a DataSet.
                dsSchemaTable = ComputingColumnValues(dsAllSheet, dsSchemaTable, ExcelMappingValues, htStartRow, lstTablesTobeCreate, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage);
                if (strErrorMessage != "")
                {
                    throw new ApplicationException(strErrorMessage);
                }

                // Status becomes true only after every step has succeeded, so a true return always
                // comes with a non-null reference table.
                htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, ExcelMappingValues, selectedFormNo);
                                Status = true;

            }
            catch (ApplicationException AppEx)
            {
                Status = false;
                string msg = AppEx.Message;
                strErrorMessage = AppEx.Message;
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                ErrorTracing.Logger.WriteLog(ex.Message +" "+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                Status = false;
            }
            finally
            {
                if (excelApp != null)
                {
                    excelWorkbook.Close(false, Type.Missing, Type.Missing);
                    excelApp.Quit();

                    commonModule.KillProcess();

                    commonModule.releaseObject(excelWorksheet);
                    commonModule.releaseObject(excelWorkbook);
                    commonModule.releaseObject(excelApp);

                }
            }
            return Status;
        }

        /// <summary>
        /// Loads every configured sheet into a DataSet table named after that sheet, in sheet-list
        /// order. isValidExcelSheet is true only when ValidateExcelTemplate accepts the result.
        /// Every exception, including the missing-sheet and version checks, is logged, and the
        /// method returns false with the exception message and the tables read so far.
        /// </summary>
        private DataSet ReadExcelToTable(
     string strproductName,
    string excelPath, string selectedYear, string selectedFormNo, DataTable dtMasterConfig, out bool isValidExcelSheet, out string strErrorMessage)
        {
            string strSQL = null;
            string ExcelCurrentVersion;
            // Sets the columns fetched per query: A to Z for the Welcome sheet and A to CZ for
            // data sheets. Since no end row is given, each query reads down to the last used row.
            string Range1 = "A1", Range2 = "CZ", Range3 = "Z";          // this range will decide how many columns will be fetched for particular sheet
            strErrorMessage = "";
            // i and n locate the version cell. Rows[i - 2][n - 1] is Rows[1][6], which is Excel
            // row 3, column G, once header row 1 is removed.
            int i = 3;
            int n = 7;

            isValidExcelSheet = false;

            DataSet dsAllSheets = new DataSet();

            try
            {

                string connectionString = null;

                string extension = System.IO.Path.GetExtension(excelPath);

                // HDR=NO keeps row 1 as data so that its text can become the column names below.
                // IMEX=1 makes the provider read mixed columns as text. Any other file extension
                // leaves the connection string null, so opening the connection fails and the catch
                // reports it.
                if (string.Equals(extension, ".xls", StringComparison.OrdinalIgnoreCase))
                {
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                    "Data Source=" + excelPath + ";" +
                    "Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                }
                else if (string.Equals(extension, ".xlsx", StringComparison.OrdinalIgnoreCase))
                {
                    connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;" +
                            "Data Source=" + excelPath + ";" +
                            "Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                }



                // Looks up the record by form and year only; the caller has already narrowed
                // dtMasterConfig to one product.
                string sheetListConfigName = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                   && s.Field<string>("Year") == selectedYear)
                                                                                  .Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();

                ExcelCurrentVersion = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                   && s.Field<string>("Year") == selectedYear)
                                                                                  .Select(s => s.Field<string>("ExcelCurrentVersion")).SingleOrDefault();

                // From here the parameter holds the sheet-list config, and later it holds each
                // sheet's data in turn.
                dtMasterConfig = loadConfigFiles.LoadingConfigFiles(sheetListConfigName);  // it return SheetList.xml config file values

                DataTable Filterd = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                     && s.Field<string>("Year") == selectedYear).CopyToDataTable();

                // creating the declaration dt tabel with 'SheetName' values
                List<string> lstSheetName = Filterd.AsEnumerable().Select(s => s.Field<string>("SheetName")).ToList();


                using (OleDbConnection con = new OleDbConnection(connectionString))            // creating the oledb connection object
                {
                    con.Open();

                    // The OLE DB schema lists worksheets and named ranges together, and only names
                    // containing "$" are kept as sheet candidates.
                    DataTable dtExcelSchemaSheets = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" });   // it returns all the sheets of workbook

                    List<string> lstSheetNamesInExcel = dtExcelSchemaSheets.AsEnumerable().Where(s => s.Field<string>("TABLE_NAME").Contains("$"))
                                                                           .Select(s => s.Field<string>("TABLE_NAME")).ToList();

                    int count = 0;

                    foreach (string SheetName in lstSheetName)           // checking for all sheet exist or not
                    {
                        foreach (string ExcelSheetName in lstSheetNamesInExcel)
                        {
                            // Sheet names with spaces come back quoted, for example 'My Sheet$',
                            // so the quotes are removed before the name is compared with the
                            // configured name plus "$".
                            if (SheetName + "$" == ExcelSheetName.Replace("'", ""))                  // checking with '$'
                            {
                                count++;
                                break;
                            }
                        }
                    }

                    // Each configured sheet adds at most one to count because of the break. Any
                    // configured sheet missing from the workbook therefore leaves count short and
                    // rejects the file.
                    if (lstSheetName.Count != count)
                    {
                        throw new ApplicationException("Invalid Excel file. Required Sheets missing.");
                    }

                    bool isFirstTableReadComplited = false;

                    // Starting at -1 gives one extra pass that reads the Welcome sheet for the
                    // version check without adding it to the DataSet. Passes 0 to Count - 1 read
                    // the configured sheets, so table index i2 lines up with lstSheetName[i2].
                    for (int i2 = -1; i2 < lstSheetName.Count; i2++)         // iterating all the sheets
                    {
                        dtMasterConfig = null;
                        dtMasterConfig = new System.Data.DataTable();

                        if (!isFirstTableReadComplited)
                            strSQL = string.Format("SELECT * FROM [{0}${1}:{2}]", "Welcome", Range1, Range3); // creating query
                        else
                            strSQL = string.Format("SELECT * FROM [{0}${1}:{2}]", lstSheetName[i2], Range1, Range2); // creating query

                        // This adapter opens its own connection from the connection string rather
                        // than using con.
                        OleDbDataAdapter oleDbAdptr = new OleDbDataAdapter(strSQL, connectionString);
                        oleDbAdptr.Fill(dtMasterConfig);

                        //Modify the DataTable columns
                        foreach (DataColumn column in dtMasterConfig.Columns)
                        {
                            string columnName = dtMasterConfig.Rows[0][column.ColumnName].ToString();
                            if (!dtMasterConfig.Columns.Contains(columnName) && columnName != "")
                            {
                                column.ColumnName = columnName;
                            }
                        }
                        // The header row is removed once its text has become the column names, so
                        // data starts at index 0, which is Excel row 2.
                        dtMasterConfig.Rows[0].Delete();
                        dtMasterConfig.AcceptChanges();


                        if (!isFirstTableReadComplited)
                        {
                            isFirstTableReadComplited = true;
                            // The version text in the template must equal ExcelCurrentVersion
                            // exactly. The check happens before any data sheet is read.
                            if (dtMasterConfig.Rows[(i - 2)][n - 1].ToString() != ExcelCurrentVersion)
                                throw new ApplicationException("Excel version mismatch. Select Excel of latest version which is -: " + ExcelCurrentVersion);
                        }
                        else
                        {
                            if (lstSheetName[i2] == "Deductee_Submitted")
                            {
                                if (dtMasterConfig.Rows.Count > 0)
                                {
                                    // In Deductee_Submitted, a first data row with an empty first
                                    // cell is dropped. Only that one row is checked.
                                    if (dtMasterConfig.Rows[0].ItemArray[0].ToString() == "")
                                    {
                                        dtMasterConfig.Rows[0].Delete();
                                        dtMasterConfig.AcceptChanges();
                                    }
                                }
                            }

                            DataTable table2 = new DataTable();
                            // Changing a DataType is allowed only while a column holds no data.
                            // The sheet is therefore cloned, the two serial-number columns are
                            // retyped to int, and the rows are then imported into the clone. The
                            // header texts must match the sheet exactly, spacing included, or the
                            // columns stay as text.
                            if (lstSheetName[i2] == "Deductee_Corrected")
                            {
                                table2 = dtMasterConfig.Clone();

                                foreach (DataColumn column in table2.Columns)
                                {

                                    string strColumnName = column.ColumnName;
                                    column.ColumnName = strColumnName;

                                    if (strColumnName == "Employee Serial No                  (313)" ||
                                       strColumnName == "Deductee Serial No                                       (412)")
                                    {
                                        column.DataType = typeof(int);
                                    }
                                }
                                table2.AcceptChanges();

                                foreach (DataRow row in dtMasterConfig.Rows)
                                {
                                    table2.ImportRow(row);
                                }
                                dtMasterConfig = table2.Copy();
                            }

                            // Tables added here are named after their sheet, and the mapping code
                            // looks them up by those names.
                            dsAllSheets.Tables.Add(dtMasterConfig);
                            dsAllSheets.Tables[i2].TableName = lstSheetName[i2];
                        }
                    }
                    // The reader's result is whatever ValidateExcelTemplate decides. Its message
                    // replaces any earlier one.
                    isValidExcelSheet = ValidateExcelTemplate(Filterd, dsAllSheets, out strErrorMessage);
                }

            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                isValidExcelSheet = false;
                ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            finally
            {
                GC.Collect();
            }

            return dsAllSheets;
        }

        /// <summary>
        /// Fills each output table with a reader chosen by the table's name, and also hands back
        /// the raw sheet tables and a copy of Challan_Corrected. Every failure is thrown rather
        /// than returned, so a normal return is always true. ApplicationException and
        /// InvalidDataException are thrown again with only their message. Any other error is logged
        /// and replaced with a generic message.
        /// </summary>
        public bool PutExcelDataIntoReqDatasetSchema(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter,
                                                       string excelPath, out DataSet dsSchemaTable,out DataSet dsAllSheet, out DataTable dtChallanCorrected, out Hashtable htReferenceVAriable,
                                                       out string strErrorMessage)
        {
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            Excel.Worksheet excelWorksheet = null;
            strErrorMessage = "";
            htReferenceVAriable = null;
            bool Status = false;
            dsSchemaTable = null;
            dtChallanCorrected = new DataTable();
            Hashtable htStartRow = new Hashtable();
            bool isTooTerminateReading = false;

            try
            {
                dsAllSheet = new DataSet();

                dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");

                this.dtMasterConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                            && s.Field<string>("ProductName") == strproductName
                                                                            && s.Field<string>("Year") == selectedYear).CopyToDataTable();
                // The log lines around the reading and formatting phases show which of them an
                // error happened in.
                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable started.");

                dsAllSheet = ReadExcelToTable(strproductName, excelPath, selectedYear, selectedFormNo, dtMasterConfig, out Status, out strErrorMessage);

                if (!Status)
                {
                    throw new ApplicationException(strErrorMessage);
                }

                // If the workbook config has no Challan_Corrected sheet, the indexer returns null
                // and Copy throws. The caller then gets the generic read error.
                dtChallanCorrected = dsAllSheet.Tables["Challan_Corrected"].Copy();

                ErrorTracing.Logger.WriteLog("Reading excel data and putting into the dataTable completed.");

                ErrorTracing.Logger.WriteLog("Formating of data using xml configuration started.");

                // For the Correction product the sheet tables are sorted and passed to
                // GetDataForCorrection before the configured mapping runs.
                if (strproductName == "Correction")
                {
                    GetDataInAscendingOrder(dsAllSheet);
                    dsSchemaTable = GetDataForCorrection(dsAllSheet, selectedFormNo, selectedQuarter);
                }

                if (!Status)
                {
                    throw new ApplicationException(strErrorMessage);
                }

                string sourceTableConfigFileName = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                               && s.Field<string>("ProductName") == strproductName
                                                                               && s.Field<string>("Year") == selectedYear)
                                                                               .Select(s => s.Field<string>("TableConfigName")).SingleOrDefault();
                string ExcelMapping = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                    && s.Field<string>("ProductName") == strproductName
                                                                                    && s.Field<string>("Year") == selectedYear)
                                                                                    .Select(s => s.Field<string>("ExcelMappingName")).SingleOrDefault();
                string strSheetList = this.dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo
                                                                                    && s.Field<string>("ProductName") == strproductName
                                                                                    && s.Field<string>("Year") == selectedYear)
                                                                                    .Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                DataTable sourceTableConfigFileValues = loadConfigFiles.LoadingConfigFiles(sourceTableConfigFileName);
                List<string> lstTablesTobeCreate = loadConfigFiles.GetListOfTablesTobeCreate(sourceTableConfigFileValues, selectedFormNo, selectedQuarter);

                DataTable ExcelMappingValues = loadConfigFiles.LoadingConfigFiles(ExcelMapping);
                DataTable SheetconfigValues = loadConfigFiles.LoadingConfigFiles(strSheetList);

                dsSchemaTable = loadConfigFiles.CreateDataTableForFinalOutPut(ExcelMappingValues, lstTablesTobeCreate, selectedFormNo);
                // ds collects the per-table results. Each table is cloned from the output schema
                // the first time it is seen, so each reader gets an empty table with the right
                // columns.
                DataSet ds = new DataSet();
                String table1 = string.Empty;
                foreach (string table1LstTables in lstTablesTobeCreate)
                {
                    if (!ds.Tables.Contains(table1LstTables))
                        ds.Tables.Add(dsSchemaTable.Tables[table1LstTables].Clone());

                    // The table name is matched in upper case, so the config may use any casing.
                    // Tables whose names match no case are cloned but left empty here.
                    switch (table1LstTables.ToUpper())
                    {
                        case "FILEHEADER":
                            GetDataFromExcelToDataTableFileHeader(ExcelMappingValues, table1LstTables.ToString(), selectedFormNo, strproductName,
                                                                              ds, SheetconfigValues, htStartRow, dsAllSheet, isTooTerminateReading);
                            break;
                        case "BATCHHEADER":
                            GetDataFromExcelToDataTableBatchHeader(ExcelMappingValues, table1LstTables.ToString(), selectedFormNo, strproductName,
                                                                              ds, SheetconfigValues, htStartRow, dsAllSheet, isTooTerminateReading);
                            break;
                        case "CHALLANDETAILS":
                            GetDataFromExcelToDataTableChallan(ExcelMappingValues, table1LstTables.ToString(), selectedFormNo, strproductName,
                                                                              ds, SheetconfigValues, htStartRow, dsAllSheet, isTooTerminateReading);
                            break;
                        case "DEDUCTEEDETAILS":
                            GetDataFromExcelToDataTableDeductee(ExcelMappingValues, table1LstTables.ToString(), selectedFormNo, strproductName,
                                                                              ds, SheetconfigValues, htStartRow, dsAllSheet, isTooTerminateReading);
                            break;
                        case "SALARYDETAILS":
                            // Every table from list position 4 onward goes to the salary reader.
                            // With FileHeader, BatchHeader, ChallanDetails, DeducteeDetails,
                            // SalaryDetails and X, positions 4 and 5 cover SalaryDetails and X.
                            // Tables listed at position 4 or later therefore get the salary reader
                            // even when their own name matches another case.
                            for (int j = 4; j < lstTablesTobeCreate.Count; j++)
                            {
                                table1 = lstTablesTobeCreate[j];
                                if (!ds.Tables.Contains(table1))
                                    ds.Tables.Add(dsSchemaTable.Tables[table1].Clone());
                                GetDataFromExcelToDataTableSalary(ExcelMappingValues, table1, selectedFormNo, strproductName,
                                                                              ds, SheetconfigValues, htStartRow, dsAllSheet, isTooTerminateReading);
                            }
                            break;
                    }
                }

                // As in the other overload, only 24Q in Q4 gets this pass, and it works on the
                // collected tables before the computed columns.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                    RemoveRowsHavingZeroValuesSection16(ref ds);

                // The product name is passed along with the raw sheets, the collected tables and
                // the shared start rows. Any non-empty message from this step counts as a failure.
                dsSchemaTable = ComputingColumnValues(strproductName, dsAllSheet, ds, ExcelMappingValues, htStartRow, lstTablesTobeCreate, selectedFormNo, selectedQuarter, selectedYear, excelPath, out strErrorMessage);
                if (strErrorMessage != "")
                {
                    throw new ApplicationException(strErrorMessage);
                }

                htReferenceVAriable = UpdateReferenceVariable(dsSchemaTable, ExcelMappingValues, selectedFormNo);
                Status = true;

                ErrorTracing.Logger.WriteLog("Formating of data using xml configuration completed.");
            }
            catch (InvalidDataException invalEx)
            {
                // A new exception carrying only the message is thrown, so the original stack trace
                // does not reach the caller.
                throw new InvalidDataException(invalEx.Message);
            }
            catch (ApplicationException AppEx)
            {
                Status = false;
                throw new ApplicationException (AppEx.Message);               
            }
            catch (Exception ex)
            {
                // Errors of any other type are logged in full, but the caller receives only this
                // fixed message.
                strErrorMessage = "Error occured while reading excel data. Please check excel data & Retry.";
                ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                Status = false;
                throw new Exception(strErrorMessage);
            }
            finally
            {
                if (excelApp != null)
                {
                    excelWorkbook.Close(false, Type.Missing, Type.Missing);
                    excelApp.Quit();

                    commonModule.KillProcess();

                    commonModule.releaseObject(excelWorksheet);
                    commonModule.releaseObject(excelWorkbook);
                    commonModule.releaseObject(excelApp);

                }
            }
            return Status;
        }
    }
}
