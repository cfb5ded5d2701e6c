/*
 * Turns a caret-delimited return text file into in-memory tables and, for the bool-returning
 * readers, into a copy of an Excel template that is then filled. Each reader first scans the file
 * for its BH header line and stores form number, financial year, quarter and TAN in instance
 * fields. It then loads the matching configuration tables into dsConfig, builds empty output
 * tables in dsReadTXT, and fills them through one of two CopyFileDataToDataSet overloads. The
 * two-argument loader routes each record type to its own table and spreads Chapter VI-A lines over
 * twelve numbered VIA tables. The four-argument loader folds the S16 and VI-A lines after a salary
 * line into that salary row. dsConfig and the header fields must be set by a reader before either
 * loader, GetComboValueFromEnumTable or the Excel writers run, and SetDataInExcel lines one detail
 * column up against the SalaryDetails rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using CommonFunction = eTDSWizard.InitialLoadConfigFile.CommonModule;
using Excel = Microsoft.Office.Interop.Excel;


namespace eTDSWizard.ReadFiles
{
    public partial class ReadFile
    {

        /// <summary>
        /// Supplies the configuration DataSet, the list of output table names, the empty output
        /// DataSet shapes and the template and sample file names that the readers use.
        /// </summary>
        private eTDSWizard.InitialLoadConfigFile.LoadConfigFiles loadConfigFiles = new eTDSWizard.InitialLoadConfigFile.LoadConfigFiles();
		
        /// <summary>
        /// Used here only for GetDateWithSeparator, whose result has to be in dd/MM/yyyy form for
        /// the ParseExact calls in the four-argument loader to succeed.
        /// </summary>
        private eTDSWizard.InitialLoadConfigFile.CommonModule commonModule = new eTDSWizard.InitialLoadConfigFile.CommonModule();

        /// <summary>
        /// Set from the BH line by each reader before anything else. The loaders filter mapping
        /// rows on strFormNo, so a loader run before a reader would match nothing.
        /// </summary>
        private string strFormNo;
        /// <summary>
        /// Financial year such as 2013-14, built from the header's six-character year field; its
        /// leading part drives the 2013 and 2015 cut-offs in both loaders.
        /// </summary>
        private string strFinYear;
        private string strQuarter;
        /// <summary>
        /// TAN from header field 12, or field 11 when 12 is empty; it leads the output workbook
        /// name.
        /// </summary>
        private string strTAN;

        /// <summary>
        /// Configuration tables for the current form, year and quarter. They are replaced on each
        /// successful header read and queried by both loaders and by GetComboValueFromEnumTable.
        /// </summary>
        public DataSet dsConfig;
        /// <summary>
        /// Output tables filled from the text file, one DataTable per name in the configured table
        /// list; lines are routed to them by record type and filled by column position.
        /// </summary>
        public DataSet dsReadTXT;
        /// <summary>
        /// The template and sample locations are filled by GetSampleAndTemplateName; the
        /// bool-returning readers copy the template to create the output workbook.
        /// </summary>
        public string strExcelTemplatePath;
        public string strExcelTemplateFile;
        public string strExcelSamplePath;
        public string strExcelSampleFile;
        /// <summary>
        /// Output workbook name, TAN_Form_Quarter_FY plus the template's extension, also handed
        /// back to callers through strOutPutFileName.
        /// </summary>
        public string strNewExcelFileName;

        const string strPassword = "<sheet-password>";
        /// <summary>
        /// Builds the output workbook for one text file: reads the header, loads config, fills
        /// dsReadTXT, copies the template under a header-based name and writes the data into it.
        /// Returns false with strErrorMessage set when the header is incomplete, the template is
        /// missing or any step throws; otherwise it returns whatever the template-writing call
        /// returns.
        /// </summary>
        public bool ReadTextFile(string strProductName, string strApplicationPath, string strFileName, string strMasterConfigFileName, string strFileCreationPath, bool blnIsXLXSLicensed, out string strOutPutFileName, out string strErrorMessage, bool blnCopyDeductor)
        {

            bool blnResult = false;
            strErrorMessage = "";
            strOutPutFileName = "";
            List<string> listTablesNames;
            try
            {
                GetFormNoAndFinYrFromTextFile(strFileName, out strFinYear, out strFormNo, out strQuarter, out strTAN);
                // An empty value means no BH line with enough fields was found. The method then
                // returns before dsConfig and dsReadTXT are replaced, so both still hold the
                // previous file's data.
                if (strFinYear == "" || strFormNo == "" || strQuarter == "" || strTAN == "")
                {
                    strErrorMessage = "Select valid text file";
                    return false;
                }
                dsConfig = new DataSet();
                // Config is chosen by product, form, year and quarter, so the tables read below
                // (TableConfig, ExcelMappingConfig, the salary sheets and MasterConfig) must exist
                // in what this call returns.
                dsConfig = loadConfigFiles.GetRequiredConfigTable(strProductName, strMasterConfigFileName, strFinYear, strFormNo, strQuarter);
                // Form 24Q under ReadConso is driven by the salary sheet configuration; every
                // other product and form combination uses TableConfig and ExcelMappingConfig.
                if (strProductName == "ReadConso" && strFormNo == "24Q")
                {
                    listTablesNames = loadConfigFiles.GetListOfTablesTobeCreate(dsConfig.Tables["SalaryTableConfigSheet"], strFormNo, strQuarter);
                    dsReadTXT = new DataSet();
                    // dsReadTXT receives empty tables shaped from the mapping sheet; the loader
                    // then fills them by position, with field n of a line going to column n.
                    dsReadTXT = loadConfigFiles.CreateDataTableForFinalOutPut(dsConfig.Tables["SalaryExcelMappingConfigSheet"], listTablesNames, strFormNo);
                    CopyFileDataToDataSet(strFileName, "RecordType", strProductName, strFinYear);
                }
                else
                {
                    listTablesNames = loadConfigFiles.GetListOfTablesTobeCreate(dsConfig.Tables["TableConfig"], strFormNo, strQuarter);
                    dsReadTXT = new DataSet();
                    dsReadTXT = loadConfigFiles.CreateDataTableForFinalOutPut(dsConfig.Tables["ExcelMappingConfig"], listTablesNames, strFormNo);
                    // The eTdsWizard product uses the two-argument loader, which spreads VI-A
                    // lines over numbered tables; other products use the loader that folds those
                    // lines into the salary row.
                    if (strProductName == "eTdsWizard")
                        CopyFileDataToDataSet(strFileName, "RecordType");
                    else
                        CopyFileDataToDataSet(strFileName, "RecordType", strProductName, strFinYear);
                }
                //get template and sample name
                loadConfigFiles.GetSampleAndTemplateName(strProductName, strApplicationPath, dsConfig.Tables["MasterConfig"], blnIsXLXSLicensed, strFinYear, strFormNo, strQuarter, out strExcelTemplatePath, out strExcelTemplateFile, out strExcelSamplePath, out strExcelSampleFile, out strExcelSampleFile, out strExcelSampleFile, out strExcelSampleFile);                    

                // For TAN T, form 24Q, quarter Q4, year 2013-14 and a template ending in .xls, the
                // name becomes T_24Q_Q4_2013-14.xls.
                strNewExcelFileName = strTAN + "_" + strFormNo + "_" + strQuarter + "_" + strFinYear + System.IO.Path.GetExtension(strExcelTemplateFile);
                strOutPutFileName = strNewExcelFileName;
                // The copy overwrites any existing file of that name in the creation folder. If
                // the template is absent, the copy's error message is returned as this method's
                // message.
                if (CreateExcelFileCopy(strExcelTemplatePath, strExcelTemplateFile, strFileCreationPath, strNewExcelFileName, out strErrorMessage) == false)
                {
                    return blnResult;
                }
                // ReadConso always fills the template with SetDataToExcelTemplate; other products
                // use the copy-deductor variant only when blnCopyDeductor is set.
                if (strProductName == "ReadConso")
                    blnResult = SetDataToExcelTemplate(System.IO.Path.Combine(strFileCreationPath, strNewExcelFileName), out strErrorMessage);
                else
                    if (blnCopyDeductor)
                        blnResult = SetDataToExcelTemplateForCopyDeductor(System.IO.Path.Combine(strFileCreationPath, strNewExcelFileName), out strErrorMessage);
                    else
                        blnResult = SetDataToExcelTemplate(System.IO.Path.Combine(strFileCreationPath, strNewExcelFileName), out strErrorMessage);
            }
            catch (Exception ex)
            {
                // The log line carries the message plus the declaring type and method name. The
                // exception is not rethrown, so callers see only false and the message.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                blnResult = false;
                strErrorMessage = ex.Message;
                return blnResult;
            }
            return blnResult;
        }

        /// <summary>
        /// Same flow as ReadTextFile, with four differences: configuration is always loaded under
        /// the ReadConso name through the _Optimize config call, one column of the fourth output
        /// table is dropped before filling, the template is forced to .xlsx, and a single
        /// SetDataToExcelTemplate_Optimize call writes the workbook whatever the product.
        /// </summary>
        public bool ReadTextFile_optimize(string strProductName, string strApplicationPath, string strFileName, string strMasterConfigFileName, string strFileCreationPath, bool blnIsXLXSLicensed, out string strOutPutFileName, out string strErrorMessage, bool blnCopyDeductor)
        {

            bool blnResult = false;
            strErrorMessage = "";
            strOutPutFileName = "";
            List<string> listTablesNames;
            try
            {
                GetFormNoAndFinYrFromTextFile(strFileName, out strFinYear, out strFormNo, out strQuarter, out strTAN);
                if (strFinYear == "" || strFormNo == "" || strQuarter == "" || strTAN == "")
                {
                    strErrorMessage = "Select valid text file";
                    return false;
                }
                dsConfig = new DataSet();
                // The product argument is fixed to ReadConso here, so config selection does not
                // depend on strProductName.
                dsConfig = loadConfigFiles.GetRequiredConfigTable_Optimize("ReadConso", strMasterConfigFileName, strFinYear, strFormNo, strQuarter);
                if (strProductName == "ReadConso" && strFormNo == "24Q")
                {
                    listTablesNames = loadConfigFiles.GetListOfTablesTobeCreate(dsConfig.Tables["SalaryTableConfigSheet"], strFormNo, strQuarter);
                    dsReadTXT = new DataSet();
                    dsReadTXT = loadConfigFiles.CreateDataTableForFinalOutPut(dsConfig.Tables["SalaryExcelMappingConfigSheet"], listTablesNames, strFormNo);
                    // Column 32 of the fourth output table is removed before filling. Because the
                    // loader maps field n to column n, field 32 now fills the column that was 33
                    // and every later field moves the same way; tail offsets counted from
                    // Columns.Count also shift, since the count drops by one.
                    dsReadTXT.Tables[3].Columns.RemoveAt(32);
                    CopyFileDataToDataSet(strFileName, "RecordType", strProductName, strFinYear);
                }
                else
                {
                    listTablesNames = loadConfigFiles.GetListOfTablesTobeCreate(dsConfig.Tables["TableConfig"], strFormNo, strQuarter);
                    dsReadTXT = new DataSet();
                    // In this path the output tables are built from both ExcelMappingConfig and
                    // DeductorExcelMappingConfig.
                    dsReadTXT = loadConfigFiles.CreateDataTableForFinalOutPut_Optimize(dsConfig.Tables["ExcelMappingConfig"], dsConfig.Tables["DeductorExcelMappingConfig"], listTablesNames, strFormNo);
                    dsReadTXT.Tables[3].Columns.RemoveAt(32);
                    // ReadConso is passed as the product, which turns on the loader step that
                    // copies field 14 into the last column of tables other than SalaryDetails and
                    // DeducteeDetails.
                    CopyFileDataToDataSet(strFileName, "RecordType", "ReadConso", strFinYear);
                }
                //get template and sample name
                loadConfigFiles.GetSampleAndTemplateName(strProductName, strApplicationPath, dsConfig.Tables["MasterConfig"], blnIsXLXSLicensed, strFinYear, strFormNo, strQuarter, out strExcelTemplatePath, out strExcelTemplateFile, out strExcelSamplePath, out strExcelSampleFile, out strExcelSampleFile, out strExcelSampleFile, out strExcelSampleFile);                    

                // The extension is forced to .xlsx before copying. The file copied is therefore
                // the .xlsx template of the same name in the template folder, and the output name
                // ends in .xlsx too.
                strExcelTemplateFile = System.IO.Path.ChangeExtension(strExcelTemplateFile, ".xlsx");

                strNewExcelFileName = strTAN + "_" + strFormNo + "_" + strQuarter + "_" + strFinYear + System.IO.Path.GetExtension(strExcelTemplateFile);
                strOutPutFileName = strNewExcelFileName;
                if (CreateExcelFileCopy(strExcelTemplatePath, strExcelTemplateFile, strFileCreationPath, strNewExcelFileName, out strErrorMessage) == false)
                {
                    return blnResult;
                }
                blnResult = SetDataToExcelTemplate_Optimize(System.IO.Path.Combine(strFileCreationPath, strNewExcelFileName),strProductName, out strErrorMessage);
                 
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                blnResult = false;
                strErrorMessage = ex.Message;
                return blnResult;
            }
            return blnResult;
        }

        /// <summary>
        /// Reader for callers that only want the tables: fills dsReadTXT through the two-argument
        /// loader from TableConfig and ExcelMappingConfig and returns it without creating a
        /// workbook. On an incomplete header it returns dsReadTXT as it stands, which is null
        /// before any read and the previous file's tables afterwards. On an exception it logs, sets
        /// the message and returns whatever dsReadTXT holds at that point.
        /// </summary>
        public DataSet ReadTextFile(string strProductName, string strFileName, string strMasterConfigFileName, out string strErrorMessage)
        {

            strErrorMessage = "";
            List<string> listTablesNames;
            try
            {
                GetFormNoAndFinYrFromTextFile(strFileName, out strFinYear, out strFormNo, out strQuarter, out strTAN);
                if (strFinYear == "" || strFormNo == "" || strQuarter == "" || strTAN == "")
                {
                    strErrorMessage = "Select valid text file";
                    return dsReadTXT;
                }
                dsConfig = loadConfigFiles.GetRequiredConfigTable(strProductName, strMasterConfigFileName, strFinYear, strFormNo, strQuarter);
                listTablesNames = loadConfigFiles.GetListOfTablesTobeCreate(dsConfig.Tables["TableConfig"], strFormNo, strQuarter);
                dsReadTXT = new DataSet();
                dsReadTXT = loadConfigFiles.CreateDataTableForFinalOutPut(dsConfig.Tables["ExcelMappingConfig"], listTablesNames, strFormNo);
                CopyFileDataToDataSet(strFileName, "RecordType");

            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
            }
            return dsReadTXT;
        }

        /// <summary>
        /// Copies the template to the destination, creating the folder if needed and overwriting an
        /// existing file of the same name. Returns false with a "File does not exists." message
        /// when the source is missing; exceptions from the copy itself, such as a destination file
        /// in use, reach the caller.
        /// </summary>
        public bool CreateExcelFileCopy(string strSourcePath, string strSourceFile, string strDestPath, string strDestFile, out string strErroMessage)
        {
            bool blnResult;
            if (System.IO.File.Exists(System.IO.Path.Combine(strSourcePath, strSourceFile)))
            {
                if (!System.IO.Directory.Exists(strDestPath))
                {
                    // Create destination folder if it doesn't already exist
                    System.IO.Directory.CreateDirectory(strDestPath);
                }
                System.IO.File.Copy(System.IO.Path.Combine(strSourcePath, strSourceFile), System.IO.Path.Combine(strDestPath, strDestFile), true);
                blnResult = true;
                strErroMessage = "";
            }
            else
            {
                blnResult = false;
                strErroMessage = System.IO.Path.Combine(strSourcePath, strSourceFile) + " File does not exists.";
            }
            return blnResult;
        }

        /// <summary>
        /// Scans lines until the first BH record and reads fields split on '^', counted from zero:
        /// form number from field 4, year from 16, quarter from 17 and TAN from 12. Lines with one
        /// field or fewer are skipped. If no BH line qualifies, all four outputs stay empty, which
        /// every reader treats as an invalid file.
        /// </summary>
        public void GetFormNoAndFinYrFromTextFile(string strFileName, out string strFY,out string strFormNum,out string strQuarter,out string strTANNo)
        {
            using (System.IO.StreamReader readTextFile = new System.IO.StreamReader(strFileName))
            {
                const string strRecordType = "BH";
                int intColumnNo = 1;
                int intFormNoColumnNo=4;
                int intFinYrColumnNo=16;
                int intQuarterColumnNo=17;
				int intTANColumnNo=12;

                string contLine;
                strFY = "";
                strFormNum = "";
                strQuarter = "";
                strTANNo = "";

                while (!readTextFile.EndOfStream)
                {
                    contLine = readTextFile.ReadLine();
                    string[] strLineArray = contLine.Split('^');

                    if (strLineArray.Length > 1)
                    {
                        // Field 1 holds the record type; the check above guarantees that index 1
                        // exists.
                        if (strLineArray[intColumnNo].ToString() == strRecordType)
                        {
                            if (strLineArray.Length >= intFormNoColumnNo && strLineArray.Length >= intFinYrColumnNo && strLineArray.Length >= intQuarterColumnNo)
                            {
                                strFormNum = strLineArray[intFormNoColumnNo].ToString();
                                // Field 16 is read as a six-character year run such as 201314,
                                // which becomes 2013-14 from its first four and next two
                                // characters. A value shorter than six characters makes Substring
                                // throw.
                                strFY = strLineArray[intFinYrColumnNo].ToString().Substring(0, 4) + "-" + strLineArray[intFinYrColumnNo].ToString().Substring(4, 2);
                                strQuarter = strLineArray[intQuarterColumnNo].ToString();
								strTANNo = strLineArray[intTANColumnNo].ToString();
								// When field 12 is empty, the TAN is taken from field 11 instead.
								if (strTANNo == "")
                                {
									strTANNo = strLineArray[intTANColumnNo-1].ToString();
								}								
                                // Only the first qualifying BH line is used; the break also stops
                                // the reader from scanning the rest of the file.
                                break;
                            }
                        }
                    }
                }
                readTextFile.Close();
            }
        }

        /// <summary>
        /// Same BH scan as the five-output overload, also returning the company name from field 18
        /// and the PRN values from fields 7 and 8. Unlike that overload, an empty field 12 is
        /// returned as the TAN without falling back to field 11.
        /// </summary>
        public void GetFormNoAndFinYrFromTextFile(string strFileName, out string strFY, out string strFormNum, out string strQuarter, out string strTANNo, out string strCompanyName, out string strOriPRNNo, out string strPrePRNNo)
        {
            using (System.IO.StreamReader readTextFile = new System.IO.StreamReader(strFileName))
            {
                const string strRecordType = "BH";
                int intColumnNo = 1;
                int intFormNoColumnNo = 4;
                int intFinYrColumnNo = 16;
                int intQuarterColumnNo = 17;
                int intTANColumnNo = 12;
                int intOriPRNColumnNo = 7;
                int intPrePRNColumnNo = 8;
                int intCompanyNameColumnNo = 18;

                string contLine;
                strFY = "";
                strFormNum = "";
                strQuarter = "";
                strTANNo = "";
                strCompanyName = "";
                strOriPRNNo = "";
                strPrePRNNo = "";

                while (!readTextFile.EndOfStream)
                {
                    contLine = readTextFile.ReadLine();
                    string[] strLineArray = contLine.Split('^');

                    if (strLineArray.Length > 1)
                    {
                        if (strLineArray[intColumnNo].ToString() == strRecordType)
                        {
                            if (strLineArray.Length >= intFormNoColumnNo && strLineArray.Length >= intFinYrColumnNo && strLineArray.Length >= intQuarterColumnNo)
                            {
                                strFormNum = strLineArray[intFormNoColumnNo].ToString();
                                strFY = strLineArray[intFinYrColumnNo].ToString().Substring(0, 4) + "-" + strLineArray[intFinYrColumnNo].ToString().Substring(4, 2);
                                strQuarter = strLineArray[intQuarterColumnNo].ToString();
                                strTANNo = strLineArray[intTANColumnNo].ToString();
                                strOriPRNNo = strLineArray[intOriPRNColumnNo].ToString();
                                strPrePRNNo = strLineArray[intPrePRNColumnNo].ToString();
                                strCompanyName = strLineArray[intCompanyNameColumnNo].ToString();
                                break;
                            }
                        }
                    }
                }
                readTextFile.Close();
            }
        }

        /// <summary>
        /// Loader used for eTdsWizard and the DataSet-returning reader. It walks the file line by
        /// line, picks a target table from the record type in field 1, and adds one row per line
        /// with fields copied by position. Lines repeating the previous record type move to further
        /// tables named with extra '#' characters. From FY 2013, an SD line seeds placeholder rows
        /// in twelve VIA tables, which the following C6A lines then update in place. Exceptions are
        /// not caught here.
        /// </summary>
        private void CopyFileDataToDataSet(string strFileName, string strRecordTypeFieldName)
        {
            string contLine;
            // Record type of the last processed line. A table lookup happens only when the type
            // changes; otherwise the table name is derived from the current one.
            string strPreviousTableFlag = "";
            string strTableName = "";
            // True once placeholder VIA rows exist for the current SD record, so C6A lines update
            // those rows instead of adding new ones.
            bool blnIsSD = false;
            // Financial year text taken from the first row of the second output table; the 2013
            // checks parse its first four characters.
            string strFY = string.Empty;

                using (System.IO.StreamReader readTextFile = new System.IO.StreamReader(strFileName))
                {
                    while (!readTextFile.EndOfStream)
                    {
                        contLine = readTextFile.ReadLine();
                        string[] strLineArray = contLine.Split('^');

                        if (strLineArray.Length > 1)
                        {
                            // New record type: the candidates are the TableName values of every
                            // mapping row for this form whose RecordType default equals the type,
                            // in mapping-sheet order.
                            if (strPreviousTableFlag != strLineArray[1].ToString())
                            {
                                var result = (from s in dsConfig.Tables["ExcelMappingConfig"].AsEnumerable()
                                              where
                                                  s.Field<string>("Column") == strRecordTypeFieldName &&
                                                  s.Field<string>("FormNo") == strFormNo &&
                                                  s.Field<string>("DefaultValue") == strLineArray[1].ToString()
                                              select s.Field<string>("TableName")).ToList<string>();
                                // S16 lines pick a table by the section in field 5: 16(ii) takes
                                // the first candidate, 16(ia) the fixed Section16Details## table,
                                // and any other section the second candidate, which requires at
                                // least two S16 mapping rows or ElementAt throws.
                                if (strLineArray[1].ToString() == "S16")
                                {
                                    if (strLineArray[5].ToString() == "16(ii)")
                                    {
                                        strTableName = result.First<string>();
                                    }
                                    else if (strLineArray[5].ToString() == "16(ia)")
                                    {
                                        strTableName = "Section16Details##";
                                    }
                                    else
                                    {
                                        strTableName = result.ElementAt<string>(1);
                                    }
                                }
                                else
                                {
                                    // Any other new type takes the first candidate; a type with no
                                    // mapping row makes First throw and ends the load.
                                    strTableName = result.First<string>();
                                }
                            }
                            else
                            {
                                // Same type as the previous line. For S16 and VI-A tables each
                                // further line moves one table on by adding '#', so consecutive
                                // lines mapped to T fill T, T#, T## and so on. If the extended
                                // name is missing, one more '#' is added, and if that is missing
                                // too the line is dropped below. Other tables keep their name, so
                                // their rows accumulate in one table.
                                if (strTableName.Contains("ChapVIADetails") || strTableName.Contains("Section16Details") || strTableName.Contains("VIA"))
                                {
                                    if (strLineArray[5].ToString() == "16(ia)")
                                    {
                                        strTableName = "Section16Details##";
                                    }
                                    else
                                    {
                                        strTableName = strTableName + "#";
                                    }
                                    if (!dsReadTXT.Tables.Contains(strTableName))
                                    {
                                        strTableName = strTableName + "#";
                                    }
                                }
                            }
                            // A second SD line while placeholders are active clears the flag, so
                            // the new salary record gets its own set of placeholder rows.
                            if (strLineArray[1].ToString() == "SD" && blnIsSD)
                            { blnIsSD = false; }
                            // The year is read once, as soon as the second output table has a row.
                            // It stays empty until then, and the 2013 comparisons below need it to
                            // have at least four characters.
                            if(dsReadTXT.Tables[1].Rows.Count>0 && strFY==string.Empty)
                                strFY=dsReadTXT.Tables[1].Rows[0]["FY"].ToString();
                            // VI-A routing applies to lines already routed to a VIA table and,
                            // from FY 2013, also to SD lines; field 5 then picks one of twelve VIA
                            // tables by section code. A code outside the list leaves the table
                            // name unchanged.
                            if ((strTableName == "VIA" || strTableName == "VIA#" || strTableName == "VIA##" || strTableName == "VIA###"
                                || strTableName == "VIA####" || strTableName == "VIA#####" || strTableName == "VIA######" || strTableName == "VIA#######"
                                || strTableName == "VIA########" || strTableName == "VIA#########" || strTableName == "VIA##########" || strTableName == "VIA###########")
                                || (strLineArray[1].ToString() == "SD" && short.Parse(strFY.Substring(0, 4)) >= 2013))
                            {
                                // Each section has a fixed table: 80CCE uses VIA, 80CCG uses VIA#,
                                // OTHERS uses VIA##, and each following code adds one more '#', up
                                // to 80TTA in VIA###########. The two arrays below repeat the same
                                // pairing.
                                if (strLineArray[5].ToString() == "80CCG")
                                {
                                    strTableName = "VIA#";
                                }
                                else if (strLineArray[5].ToString() == "OTHERS")
                                {
                                    strTableName = "VIA##";
                                }
                                else if (strLineArray[5].ToString() == "80C")
                                {
                                    strTableName = "VIA###";
                                }
                                else if (strLineArray[5].ToString() == "80CCC")
                                {
                                    strTableName = "VIA####";
                                }
                                else if (strLineArray[5].ToString() == "80CCD(1)")
                                {
                                    strTableName = "VIA#####";
                                }
                                else if (strLineArray[5].ToString() == "80CCD(1B)")
                                {
                                    strTableName = "VIA######";
                                }
                                else if (strLineArray[5].ToString() == "80CCD(2)")
                                {
                                    strTableName = "VIA#######";
                                }
                                else if (strLineArray[5].ToString() == "80D")
                                {
                                    strTableName = "VIA########";
                                }
                                else if (strLineArray[5].ToString() == "80E")
                                {
                                    strTableName = "VIA#########";
                                }
                                else if (strLineArray[5].ToString() == "80G")
                                {
                                    strTableName = "VIA##########";
                                }
                                else if (strLineArray[5].ToString() == "80TTA")
                                {
                                    strTableName = "VIA###########";
                                }
                                else if (strLineArray[5].ToString() == "80CCE")
                                {
                                    strTableName = "VIA";
                                }
                                // On the first SD line of a record, one placeholder C6A row is
                                // added to each VIA table. Each row takes fields 2 and 3 from the
                                // SD line, 1 in column 4, the section code in column 5, and "0.00"
                                // in amount columns 6 to 8, where column 8 is set only if the
                                // table has it. Later C6A lines find these rows by section and
                                // salary record number.
                                if ((!blnIsSD) && strLineArray[1].ToString() == "SD")
                                {
                                    string[] arr = new string[] { "VIA", "VIA#", "VIA##", "VIA###", "VIA####", "VIA#####", "VIA######", "VIA#######", "VIA########", "VIA#########", "VIA##########", "VIA###########" };
                                    // arr1[i] is the section code for table arr[i]; both arrays
                                    // must keep the same length and order, or placeholders are
                                    // seeded with the wrong code.
                                    string[] arr1 = new string[] { "80CCE", "80CCG", "OTHERS", "80C", "80CCC", "80CCD(1)", "80CCD(1B)", "80CCD(2)", "80D", "80E", "80G", "80TTA" };
                                    int cnt1 = 0;
                                    foreach (string val in arr)
                                    {
                                        // All twelve VIA tables have to exist in dsReadTXT,
                                        // because the name indexer is used here without a Contains
                                        // check.
                                        DataRow row = dsReadTXT.Tables[val].NewRow();
                                        row[0] = "";
                                        row[1] = "C6A";
                                        row[2] = strLineArray[2].ToString();
                                        row[3] = strLineArray[3].ToString();
                                        row[4] = 1;
                                        row[5] = arr1[cnt1];
                                        row[6] = "0.00";
                                        row[7] = "0.00";
                                        if (row.ItemArray.Length > 8) {
                                            row[8] = "0.00";
                                        }
                                        dsReadTXT.Tables[val].Rows.Add(row);
                                        cnt1 = cnt1 + 1;
                                    }
                                    blnIsSD = true;
                                }
                            }
                            // A line whose resolved table is not in dsReadTXT adds nothing.
                            if (dsReadTXT.Tables.Contains(strTableName))
                            {
                                // With placeholders active and FY from 2013, a C6A line fills the
                                // placeholder row for its section and salary record instead of
                                // adding a row. Single quotes in the values are doubled so the
                                // Select filter still parses.
                                if (blnIsSD && strLineArray[1].ToString() == "C6A" && short.Parse(strFY.Substring(0, 4)) >= 2013)
                                {
                                    foreach (DataRow row in dsReadTXT.Tables[strTableName].Select("ChapterVIASectionID = '" + strLineArray[5].ToString().Replace("'", "''") + "' and SalaryRecNo = '" + strLineArray[3].ToString().Replace("'", "''") + "'"))
                                    {
                                        // An amount is replaced only while it still holds the
                                        // placeholder, so the first C6A line for a section and
                                        // record sets the values and later lines for the same pair
                                        // leave them unchanged.
                                        if (row[6] == "0.00")
                                        {
                                            row[6] = strLineArray[6].ToString();

                                        }
                                        // Fields 7 and 8 are copied only when both the line and
                                        // the row are long enough to hold them.
                                        if (strLineArray.ToArray().Length > 7)
                                        {
                                            if (row.ItemArray.Length > 7)
                                            {
                                                if (row[7] == "0.00")
                                                {
                                                    // An empty field 7 replaces the placeholder with an
                                                    // empty string instead of keeping "0.00".
                                                    if (strLineArray[7].ToString() == "")
                                                    {
                                                        row[7] = "";
                                                    }
                                                    else
                                                    {
                                                        row[7] = strLineArray[7].ToString();
                                                    }
                                                }
                                            }
                                        }
                                        if (strLineArray.ToArray().Length > 8)
                                        {
                                            if (row.ItemArray.Length > 8) {
                                                if (row[8] == "0.00")
                                                {
                                                    row[8] = strLineArray[8].ToString();
                                                }
                                            }
                                        }
                                    }
                                    // AcceptChanges commits the edits, so the updated rows end up
                                    // Unchanged rather than Modified.
                                    dsReadTXT.Tables[strTableName].AcceptChanges();
                                }
                                else
                                {
                                    // Default path: the new row takes the fields in order until
                                    // the table's columns run out. Extra fields are dropped, and
                                    // columns beyond the line's length keep their default value.
                                    DataRow row = dsReadTXT.Tables[strTableName].NewRow();
                                    int cnt = 0;
                                    foreach (string val in strLineArray)
                                    {
                                        if (row.ItemArray.Length > cnt) {
                                            row[cnt] = val.ToString();
                                            cnt++;
                                        } else {
                                            break;
                                        }
                                    }
                                    dsReadTXT.Tables[strTableName].Rows.Add(row);
                                }
                            }
                            // Stored after routing so the next line can tell whether its type
                            // repeats.
                            strPreviousTableFlag = strLineArray[1].ToString();
                        }
                    }

                }
        }

        /// <summary>
        /// Looks up the display value for an enum code in dsConfig's EnumConfig table by EnumId and
        /// EnumVal. SingleOrDefault returns null when no row matches and throws when more than one
        /// does; dsConfig must already have been loaded by a reader.
        /// </summary>
        public string GetComboValueFromEnumTable(string strEnumId, string strEnumValue)
        {
            return (from s in dsConfig.Tables["EnumConfig"].AsEnumerable()
             where
                 s.Field<string>("EnumId") == strEnumId &&
                 s.Field<string>("EnumVal") == strEnumValue
             select s.Field<string>("ComboVal")).SingleOrDefault<string>();
        }

        /// <summary>
        /// Variant used by the non-eTdsWizard products. A salary line absorbs its following S16 and
        /// VI-A lines into one wide row. Any exception is logged and passed on to the caller, and
        /// dsReadTXT keeps whatever rows were loaded before the failure.
        /// </summary>
        private void CopyFileDataToDataSet(string strFileName, string strRecordTypeFieldName, string strProductName, string strFinYear)
        {
            // Keeps its value across lines, so a line whose type has no mapping row is added to
            // the previous line's table.
            string strTableName = "";
            // All lines are read into memory first, so a salary line can look ahead at the S16 and
            // VI-A lines that follow it.
            List<string[]> strLineArray = new List<string[]>();
            int intFinYear = 0;
            string[] strFinYearParts = strFinYear.Split('-');
            // Takes the year's first part, e.g. 2013 from 2013-14. A value that does not parse
            // leaves 0, which sends every year check below down the pre-2013 path.
            int.TryParse(strFinYearParts[0], out intFinYear);
            try
            {
                using (System.IO.StreamReader readTextFile = new System.IO.StreamReader(strFileName))
                {
                    while (!readTextFile.EndOfStream)
                        strLineArray.Add(readTextFile.ReadLine().Split('^'));

                    List<string> result = null;
                    for (int k = 0; k < strLineArray.Count; k++)
                    {
                        // Lines with fewer than two fields have no record type and are skipped.
                        if (strLineArray[k].Length < 2)
                            continue;
                        // ReadConso 24Q maps record types through the salary sheet, matching the
                        // configuration the reader chose for that case.
                        if (strProductName == "ReadConso" && strFormNo == "24Q")
                        {
                            result = (from s in dsConfig.Tables["SalaryExcelMappingConfigSheet"].AsEnumerable()
                                      where
                                          s.Field<string>("Column") == strRecordTypeFieldName &&
                                          s.Field<string>("FormNo") == strFormNo &&
                                          s.Field<string>("DefaultValue") == strLineArray[k][1].ToString()
                                      select s.Field<string>("TableName")).ToList<string>();
                        }
                        else
                        {
                            result = (from s in dsConfig.Tables["ExcelMappingConfig"].AsEnumerable()
                                      where
                                          s.Field<string>("Column") == strRecordTypeFieldName &&
                                          s.Field<string>("FormNo") == strFormNo &&
                                          s.Field<string>("DefaultValue") == strLineArray[k][1].ToString()
                                      select s.Field<string>("TableName")).ToList<string>();
                        }
                        // Only the first mapping row counts; unlike the two-argument loader, there
                        // is no S16 section routing or '#' stepping here.
                        if (result.Count > 0)
                            strTableName = result.First<string>();

                        if (dsReadTXT.Tables.Contains(strTableName))
                        {
                            DataRow row = dsReadTXT.Tables[strTableName].NewRow();
                            // cnt is the target column. It normally equals intField until the
                            // salary skip below moves it ahead.
                            int cnt = 0;
                            for (int intField = 0; intField < strLineArray[k].Length; intField++)
                            {
                                string strValue = strLineArray[k][intField].ToString();
                                if (row.ItemArray.Length > cnt)
                                {
                                    // Columns 22 to 24 of the fourth output table hold dates. A
                                    // non-blank value is normalised by GetDateWithSeparator,
                                    // parsed as dd/MM/yyyy, and stored as an apostrophe-prefixed
                                    // short date in the current culture's format. A value that
                                    // fails to parse throws and ends the load.
                                    bool blnIsDateColumn = strTableName == dsReadTXT.Tables[3].TableName
                                        && (cnt == 22 || cnt == 23 || cnt == 24)
                                        && !string.IsNullOrWhiteSpace(strValue)
                                        && !string.IsNullOrEmpty(strValue);
                                    if (blnIsDateColumn)
                                    {
                                        DateTime dtDate = DateTime.ParseExact(commonModule.GetDateWithSeparator(strValue), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        row[cnt] = "'" + dtDate.ToShortDateString();
                                    }
                                    else if (dsReadTXT.Tables.Count > 4 && strTableName == dsReadTXT.Tables[4].TableName && (cnt == 10 || cnt == 11) && !string.IsNullOrEmpty(strValue) && !string.IsNullOrWhiteSpace(strValue))
                                    {
                                        // Columns 10 and 11 of the fifth output table, when that
                                        // table exists, get the same date treatment.
                                        DateTime dtDate = DateTime.ParseExact(commonModule.GetDateWithSeparator(strValue), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                        row[cnt] = "'" + dtDate.ToShortDateString();
                                    }
                                    else if (strTableName == "ChallanDetails" && cnt == 40 && strValue == "0" && Convert.ToInt64(strLineArray[1][16].ToString()) >= 201314)
                                    {
                                        // In ChallanDetails, a "0" in column 40 becomes empty when
                                        // field 16 of the file's second line, the position the
                                        // header parser reads as the year, is at least 201314.
                                        // That field must be numeric, or Convert throws.
                                        row[cnt] = "";
                                    }
                                    else if (strTableName == "ChallanDetails" && cnt == 36 && strValue.Trim() == "")
                                    {
                                        // A blank column 36 in ChallanDetails is stored as "N".
                                        row[cnt] = "N";
                                    }
                                    else if (strTableName == "DeducteeDetails" && cnt == 6 && strValue.Trim() == "0")
                                    {
                                        // A "0" in column 6 of DeducteeDetails is stored as empty.
                                        row[cnt] = "";
                                    }
                                    else
                                    {
                                        row[cnt] = strValue;
                                    }
                                    cnt++;
                                }
                                else
                                {
                                    break;
                                }

                                // For ReadConso, once a row outside SalaryDetails and
                                // DeducteeDetails has its last column written, that column is
                                // overwritten with field 14 of the line. Rows whose line is
                                // shorter than the column count never reach this step.
                                if (strProductName == "ReadConso" && row.ItemArray.Length == cnt && strTableName.ToUpper() != "SALARYDETAILS" && strTableName.ToUpper() != "DEDUCTEEDETAILS")
                                {
                                    row[cnt - 1] = strLineArray[k][14].ToString();
                                }

                                // A salary line is an SD record routed to SalaryDetails; only such
                                // lines take the column skip and look-ahead below.
                                bool blnIsSalaryLine = strTableName.ToUpper() == "SALARYDETAILS" && strLineArray[k][1].ToString() == "SD";
                                // After field 33 before 2013, or field 38 from 2013, the target
                                // column jumps by 18, leaving a gap for S16 and VI-A values. For a
                                // 2013-14 line, field 38 lands in column 38 and field 39 then goes
                                // to column 57.
                                if (blnIsSalaryLine && ((intField == 33 && intFinYear < 2013) || (intField == 38 && intFinYear > 2012)))
                                {
                                    cnt += 18;
                                }
                                // Absorption starts when the salary line reaches field 33 before
                                // 2013, field 78 from 2013 to 2015, or field 33 after 2015. The
                                // following lines are checked in a fixed order, each check looking
                                // only at the next unread line and writing into a column counted
                                // back from the table's end.
                                if (blnIsSalaryLine && ((intField == 33 && intFinYear < 2013) || (intField == 78 && intFinYear > 2012) || (intField == 33 && intFinYear > 2015)))
                                {
                                    // intNextLine marks the last consumed line; every check below
                                    // requires a following line to exist.
                                    int intNextLine = k;
                                    int intColumnCount = dsReadTXT.Tables[strTableName].Columns.Count;

                                    // A 16(ia) line directly after the salary line goes to column
                                    // count minus 67, e.g. column 83 of 150.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][1].ToString() == "S16" && strLineArray[intNextLine + 1][5].ToString() == "16(ia)")
                                    {
                                        row[intColumnCount - 67] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][1].ToString() == "S16" && strLineArray[intNextLine + 1][5].ToString() == "16(ii)")
                                    {
                                        // 16(ii) goes to count minus 5 before 2013 and to minus 69
                                        // from 2013, i.e. 145 or 81 with 150 columns.
                                        row[intFinYear < 2013 ? intColumnCount - 5 : intColumnCount - 69] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][1].ToString() == "S16" && strLineArray[intNextLine + 1][5].ToString() == "16(iii)")
                                    {
                                        // 16(iii) uses count minus 4 or minus 68, i.e. 146 or 82
                                        // with 150 columns.
                                        row[intFinYear < 2013 ? intColumnCount - 4 : intColumnCount - 68] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // The wizard writes 16(ia) after 16(iii): its record number follows theirs.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][1].ToString() == "S16" && strLineArray[intNextLine + 1][5].ToString() == "16(ia)")
                                    {
                                        row[intColumnCount - 67] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // 80CCE is matched on field 5 alone, without checking the
                                    // record type, and goes to count minus 3 before 2013 and minus
                                    // 66 from 2013.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80CCE")
                                    {
                                        row[intFinYear < 2013 ? intColumnCount - 3 : intColumnCount - 66] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // 80CCG and 80CCF share one column, count minus 2 or minus 65.
                                    if (intNextLine < strLineArray.Count - 1 && (strLineArray[intNextLine + 1][5].ToString() == "80CCG" || strLineArray[intNextLine + 1][5].ToString() == "80CCF"))
                                    {
                                        row[intFinYear < 2013 ? intColumnCount - 2 : intColumnCount - 65] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // Before 2013, OTHERS fills the table's last column; from 2013
                                    // its field 6 goes to count minus 64.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "OTHERS")
                                    {
                                        if (intFinYear < 2013)
                                        {
                                            row[intColumnCount - 1] = strLineArray[intNextLine + 1][6].ToString();
                                        }
                                        else
                                        {
                                            row[intColumnCount - 64] = strLineArray[intNextLine + 1][6].ToString();
                                            // From 2013, OTHERS also carries fields 7 and 8.
                                            row[intColumnCount - 42] = strLineArray[intNextLine + 1][7].ToString();
                                            row[intColumnCount - 41] = strLineArray[intNextLine + 1][8].ToString();
                                        }
                                        intNextLine++;
                                    }
                                    // From 80C through 80E, each section takes two adjacent
                                    // columns, field 7 in the lower and field 6 in the higher;
                                    // with 150 columns, 80C uses 87 and 88.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80C")
                                    {
                                        row[intColumnCount - 62] = strLineArray[intNextLine + 1][6].ToString();
                                        row[intColumnCount - 63] = strLineArray[intNextLine + 1][7].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80CCC")
                                    {
                                        row[intColumnCount - 61] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 60] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80CCD(1)")
                                    {
                                        row[intColumnCount - 59] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 58] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80CCD(1B)")
                                    {
                                        row[intColumnCount - 57] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 56] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80CCD(2)")
                                    {
                                        row[intColumnCount - 55] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 54] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80D")
                                    {
                                        row[intColumnCount - 53] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 52] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80E")
                                    {
                                        row[intColumnCount - 51] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 50] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // 80G takes three adjacent columns, filled with fields 7, 8
                                    // and 6 in that order.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80G")
                                    {
                                        row[intColumnCount - 49] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 48] = strLineArray[intNextLine + 1][8].ToString();
                                        row[intColumnCount - 47] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "80TTA")
                                    {
                                        // 80TTA goes to -46..-44; -42 and -41 hold the OTHERS gross
                                        // and qualifying amounts.
                                        row[intColumnCount - 46] = strLineArray[intNextLine + 1][7].ToString();
                                        row[intColumnCount - 45] = strLineArray[intNextLine + 1][8].ToString();
                                        row[intColumnCount - 44] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }
                                    // 87A writes only field 6, to count minus 43, e.g. column 107
                                    // of 150.
                                    if (intNextLine < strLineArray.Count - 1 && strLineArray[intNextLine + 1][5].ToString() == "87A")
                                    {
                                        row[intColumnCount - 43] = strLineArray[intNextLine + 1][6].ToString();
                                        intNextLine++;
                                    }

                                    // From 2013 the SD line carries extra fields beyond the 18
                                    // skipped columns. Fields 34-38 keep their positions, while
                                    // 39-75 (the 2021-22 SD record) go to the tail block. With 150
                                    // columns, field 39 lands in 150 - 79 + 39 = 110.
                                    if (intFinYear >= 2013)
                                    {
                                        // Requires the SD line to have at least 76 fields, or
                                        // indexing throws and the load fails. Columns 34 to 38 are
                                        // rewritten here; after 2015 the field loop stopped at
                                        // field 33, so this is the only place they are filled.
                                        for (int intCol = 34; intCol <= 38; intCol++)
                                        {
                                            row[intCol] = strLineArray[k][intCol].ToString();
                                        }
                                        for (int intCol = 39; intCol <= 68; intCol++)
                                        {
                                            row[intColumnCount - 79 + intCol] = strLineArray[k][intCol].ToString();
                                        }
                                        // Fields 69 and 70 are dates. They are stored with a
                                        // leading apostrophe so Excel keeps them as text. Blank
                                        // values leave the target column untouched.
                                        if (!string.IsNullOrEmpty(strLineArray[k][69].ToString()) && !string.IsNullOrWhiteSpace(strLineArray[k][69].ToString()))
                                        {
                                            DateTime dtDate = DateTime.ParseExact(commonModule.GetDateWithSeparator(strLineArray[k][69].ToString()), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            row[intColumnCount - 10] = "'" + dtDate.ToShortDateString();
                                        }
                                        if (!string.IsNullOrEmpty(strLineArray[k][70].ToString()) && !string.IsNullOrWhiteSpace(strLineArray[k][70].ToString()))
                                        {
                                            DateTime dtDate = DateTime.ParseExact(commonModule.GetDateWithSeparator(strLineArray[k][70].ToString()), "dd/MM/yyyy", CultureInfo.InvariantCulture);
                                            row[intColumnCount - 9] = "'" + dtDate.ToShortDateString();
                                        }
                                        // Fields 71 to 75 follow the two date columns (count minus
                                        // 10 and minus 9) in the tail block, i.e. columns 142 to
                                        // 146 with 150 columns.
                                        for (int intCol = 71; intCol <= 75; intCol++)
                                        {
                                            row[intColumnCount - 79 + intCol] = strLineArray[k][intCol].ToString();
                                        }
                                    }
                                    // k moves to the last absorbed line, so the for loop's
                                    // increment resumes at the first unconsumed line. An S16 or
                                    // VI-A line outside the expected order is then handled as a
                                    // record of its own.
                                    k = intNextLine;
                                    // Leaves the field loop; any salary fields after the trigger
                                    // field are not copied by the loop.
                                    break;
                                }
                            }
                            // Each routed line adds one row here; lines absorbed into a salary row
                            // add none.
                            dsReadTXT.Tables[strTableName].Rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and passed on to the caller.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Writes one column of a detail table into the sheet, lined up with the SalaryDetails
        /// employee rows from intStartRow onward. Starting at employee cnt, each employee whose
        /// serial differs from the detail row's SalaryDetailrecordNo gets "0". On a match the value
        /// is written and the method returns with cnt on the next employee, unless the detail row
        /// is the table's last, in which case all remaining employees are padded.
        /// </summary>
        public void SetDataInExcel(string strTableName, DataSet dsReadTXT, Excel.Worksheet excelSheet, int intStartRow, ref int intRowCounter, int intColNo, string strColumnName, int intRowCounterDatatable, ref int cnt)
        {
            while (cnt < dsReadTXT.Tables["SalaryDetails"].Rows.Count)
            {
                bool blnLastDetailWritten = false;
                // With intStartRow 5, cnt 0 and a detail matching the second employee, row 5 gets
                // 1 and "0", row 6 gets 2 and the value, and cnt comes back as 2.
                excelSheet.Cells[(cnt + intStartRow), 1] = cnt + 1;
                // The match uses row intRowCounter, while the written value comes from row
                // intRowCounterDatatable; intRowCounter is passed by ref but not changed here.
                if (dsReadTXT.Tables[strTableName].Rows[intRowCounter]["SalaryDetailrecordNo"].ToString() == dsReadTXT.Tables["SalaryDetails"].Rows[cnt]["SerialNumberofEmployee"].ToString())
                {
                    excelSheet.Cells[(cnt + intStartRow), intColNo] = dsReadTXT.Tables[strTableName].Rows[intRowCounterDatatable][strColumnName];
                    if (intRowCounter != dsReadTXT.Tables[strTableName].Rows.Count - 1)
                    {
                        cnt = cnt + 1;
                        break;
                    }
                    blnLastDetailWritten = true;
                    cnt = cnt + 1;
                }
                else
                {
                    excelSheet.Cells[(cnt + intStartRow), intColNo] = "0";
                }
                // Once the last detail row is written, every remaining employee row is padded
                // with "0" and the loop ends.
                if (blnLastDetailWritten)
                {
                    while (cnt < dsReadTXT.Tables["SalaryDetails"].Rows.Count)
                    {
                        excelSheet.Cells[(cnt + intStartRow), 1] = cnt + 1;
                        excelSheet.Cells[(cnt + intStartRow), intColNo] = "0";
                        cnt = cnt + 1;
                    }
                    break;
                }
                // Unmatched employee: move on and compare the same detail row with the next
                // employee. If none matches, the loop ends after the last employee, having written
                // "0" for each one.
                cnt = cnt + 1;
            }
        }
    }
}
