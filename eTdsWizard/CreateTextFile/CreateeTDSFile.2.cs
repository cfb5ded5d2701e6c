/*
 * Produces the correction text file for a quarterly statement by running a fixed series of
 * in-place passes over a DataSet of section tables, then writing the text that the class builds
 * from them. For correction runs, CreateFinalTextFile loads the form's configuration, sets
 * transaction types, applies the correction-type column rules, updates counts and amounts, and
 * then runs the three private passes below in a set order. Those passes locate tables by name and
 * also by position. The finished DataSet is stored in the instance field, which the text builder
 * then reads. Any failure is logged and rethrown as an exception with a generic message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using eTDSWizard.InitialLoadConfigFile;
using eTdsWizard.ErrorTracing;
using System.Reflection;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {

        /// <summary>
        /// Returns the newest javaw.exe found anywhere under the 32-bit Program Files Java folder,
        /// ranked by file creation time. If none is found, it checks the jre6 and then the jre7 bin
        /// folder under Program Files. The first branch returns the executable's full path, while
        /// the fallbacks return only the bin folder. The result is an empty string when nothing is
        /// found.
        /// </summary>
        private string GetJavaPath()
        {
            string strJavaPath = "";

            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
            {
                string fileToLookFor = "javaw.exe";
                string strProgPathx86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Java";
                // The search is recursive, so any installed Java version can match; ordering by
                // creation time, newest first, puts the most recently installed copy at index 0.
                string[] filePaths = Directory.Exists(strProgPathx86) ? (from f in Directory.GetFiles(strProgPathx86, fileToLookFor, SearchOption.AllDirectories) orderby File.GetCreationTime(f) descending select f).ToArray() : new string[0];

                if (filePaths.Count() > 0)
                {
                    strJavaPath = filePaths[0];
                }
            }

            // The fallback runs only when the 32-bit folder is missing or holds no javaw.exe. jre6
            // is preferred over jre7 when both are present.
            if (strJavaPath == "")
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
                {
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre6\\bin\\javaw.exe"))
                    {
                        strJavaPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre6\\bin";
                    }
                    else
                    {
                        if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre7\\bin\\javaw.exe"))
                        {
                            strJavaPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre7\\bin";
                        }
                    }
                }
            }

            return strJavaPath;

        }

        /// <summary>
        /// Returns true once the file is written. On any failure it logs the exception and throws a
        /// new exception carrying the generic message, so callers get an exception rather than
        /// false. strproductName "Correction" selects the full correction pipeline; any other value
        /// writes the DataSet as given.
        /// </summary>
        public bool CreateFinalTextFile(string strproductName, string strSelectedYear, string strSelectedFormNo, DataSet dsFinalData,DataSet dsAllSheetData,
            DataTable dtChallanCorrected, string strSeparator, string strFilePath, string strFileName, out string strErrorMessage)
        {
            bool boolStatus;
            strErrorMessage = "";

            LoadConfigFiles ldConfigFiles;
            ldConfigFiles = new LoadConfigFiles();

            StringBuilder stCompleteStringDump = new StringBuilder(0);
            ErrorTracing.Logger.WriteLog("Creation of eTds text file started.");
            try
            {

                // The match is exact and case-sensitive, so "correction" takes the plain path.
                if (strproductName == "Correction")
                {
                    DataTable dtMasterConfig;
                    string strMasterConfigXMLPAth = "MasterConfig.xml";
                    dtMasterConfig = ldConfigFiles.LoadingConfigFiles(strMasterConfigXMLPAth);

                    // Keeps only the configuration rows for the selected form, matched
                    // case-insensitively. CopyToDataTable throws when no row matches, and that
                    // lands in the catch below.
                    dtMasterConfig = dtMasterConfig.AsEnumerable()
                        .Where(row => row.Field<string>("FormId").ToUpper() == strSelectedFormNo.ToUpper()).CopyToDataTable();

                    // SingleOrDefault gives null when no BatchHeader row exists and throws when
                    // there is more than one, so each form needs exactly one BatchHeader row and
                    // one SCQ row.
                    string strbatchHeaderConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("SectionConfig") == "BatchHeader").Select(s => s.Field<string>("TranTypeConfig")).SingleOrDefault();
                    string strSCQConfig = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("SectionConfig") == "SCQ").Select(s => s.Field<string>("ColumnScqConfig")).SingleOrDefault();

                    DataTable dtBatchSectionExcel;
                    dtBatchSectionExcel = ldConfigFiles.LoadingConfigFiles(strbatchHeaderConfig);
                    // Transaction types must be set before the distinct list is read on the next
                    // lines, because that list drives the correction rules and the record counts.
                    UpdateTransactionType(dsFinalData, dtBatchSectionExcel,dtChallanCorrected);

                    DataTable dtSCQTOApply;
                    dtSCQTOApply = ldConfigFiles.LoadingConfigFiles(strSCQConfig);
                    List<string> lstDistinctTranType = GetDistinctTranTypeFromBatchHeader(dsFinalData);

                    // The correction rules are applied again after the amounts are recalculated,
                    // so the final data reflects both the rules and the new amounts.
                    dsFinalData = GetUpadtedDataSetWithCorrectionData(lstDistinctTranType,dtSCQTOApply, dsFinalData, dsAllSheetData);

                    UpdateRecordCountInDataSet(dsFinalData, lstDistinctTranType);

                    dsFinalData = UpdateAmountsInDataSet(dsFinalData, dsAllSheetData,strSelectedYear);

                    dsFinalData = GetUpadtedDataSetWithCorrectionData(lstDistinctTranType, dtSCQTOApply, dsFinalData, dsAllSheetData);

                    // The order below matters. UpdateBatchHeaderData blanks LastDeductorType on
                    // rows whose indicator is "0", and the deductor-status pass never refills
                    // those rows, because its rules only act on an empty indicator or on "1".
                    UpdateBatchHeaderData(dsFinalData);

                    UpdatePanNumberInDeducteeDetails(dsFinalData);

                    UpdateDeducterStatusInBatchHeader(dsFinalData, strSelectedYear);

                    // The text builder receives only the separator and product name, so the
                    // DataSet reaches it through this field, which must be set first.
                    this.dsFinalData = dsFinalData;
                    stCompleteStringDump = GetFinalTextDumpToCreateTextFile(strSeparator,strproductName);
                }
                else
                {

                    this.dsFinalData = dsFinalData;
                    stCompleteStringDump = GetFinalTextDumpToCreateTextFile(strSeparator);
                }

                // Non-breaking spaces anywhere in the output become ordinary spaces before the
                // file is written.
                stCompleteStringDump.Replace("\u00A0", " ");

                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }

                // File.WriteAllText replaces any existing file with the same name in the folder.
                if (Directory.Exists(strFilePath))
                {
                    File.WriteAllText(Path.Combine(strFilePath, strFileName), stCompleteStringDump.ToString());
                    
                    boolStatus = true;
                    strErrorMessage = "File successfully created.";
                }
                else
                {
                    boolStatus = false;
                    strErrorMessage = "Path not exists :" + strFilePath;
                }
            }
            catch (Exception ex)
            {
                boolStatus = false;
                // Only the exception message is logged, together with the declaring type and
                // method name; the stack trace and inner exception are not kept.
                ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = "Error Occured. Creation of eTds failed for selected excel.";
                throw new Exception(strErrorMessage);
            }
            ErrorTracing.Logger.WriteLog("Creation of eTds text file completed.");
            return boolStatus;
        }

        /// <summary>
        /// Clears or fills fields in every table except table 0, using the first year of
        /// strSelectedYear. For example, "2012-13" gives 2012. If that part does not parse, intyear
        /// stays 0 and no year-based rule fires. BatchHeader rows get their previous deductor type
        /// set from the indicator and transaction type. ChallanDetails rows lose fields depending
        /// on the indicator, correction mode and year. ChapVIADetails# rows are deleted or
        /// rewritten depending on the year.
        /// </summary>
        private void UpdateDeducterStatusInBatchHeader(DataSet dsFinalData, string strSelectedYear)
        {
            int intyear = 0;
            string[] strYear = strSelectedYear.Split('-');
            bool boolStatus = int.TryParse(strYear[0], out intyear);
            for (int intDeducteeDetailsIndex = 1; intDeducteeDetailsIndex < dsFinalData.Tables.Count; intDeducteeDetailsIndex++)
            {
                // ModeOfCorrection is dropped from every table after table 0, so it is never
                // written to the file.
                if (dsFinalData.Tables[intDeducteeDetailsIndex].Columns.Contains("ModeOfCorrection"))
                    dsFinalData.Tables[intDeducteeDetailsIndex].Columns.Remove("ModeOfCorrection");

                string lastDeducteeTypeColumnName = "LastDeductorType";
                string currentDeducteeTypeColumnName = "DeductorType";

                if (dsFinalData.Tables[intDeducteeDetailsIndex].TableName == "BatchHeader")
                {
                    for (int intLastDeductorType = 0; intLastDeductorType < dsFinalData.Tables[intDeducteeDetailsIndex].Rows.Count; intLastDeductorType++)
                    {
                        string strIndicator = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType]["BatchUpdationIndicator"].ToString();
                        string strTransactionType = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType]["TransactionType"].ToString();

                        // For a row with no indicator that is not C1, LastDeductorType is blanked
                        // when it is empty, holds the placeholder "DEDUCTOR STATUS", or has more
                        // than one character. For example, "AB" on a C3 row becomes empty, while a
                        // one-character code is kept.
                        if ((string.IsNullOrEmpty(dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString()) && string.IsNullOrEmpty(strIndicator) && strTransactionType != "C1") ||
                            (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString().ToUpper() == "DEDUCTOR STATUS" && string.IsNullOrEmpty(strIndicator) && strTransactionType != "C1") ||
                            (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString().Count() > 1 && string.IsNullOrEmpty(strIndicator) && strTransactionType != "C1"))
                                    dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName] = string.Empty;

                        // For indicator "1" on a row that is not C5, the same three cases take the
                        // current DeductorType. This rule and the one above need different
                        // indicators, so they never both apply to the same row.
                        if ((string.IsNullOrEmpty(dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString()) && strIndicator == "1" && strTransactionType != "C5") ||
                            (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString().ToUpper() == "DEDUCTOR STATUS" && strIndicator == "1" && strTransactionType != "C5") ||
                            (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString().Count() > 1 && strIndicator == "1" && strTransactionType != "C5"))
                                    dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName] = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][currentDeducteeTypeColumnName].ToString();
                       
                        // C1 rows with no indicator take the current DeductorType only when the
                        // previous value is empty or the placeholder. The first rule skips C1, so
                        // here a longer value is left as it is.
                        if ((string.IsNullOrEmpty(dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString()) && string.IsNullOrEmpty(strIndicator) && strTransactionType == "C1") ||
                            (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName].ToString().ToUpper() == "DEDUCTOR STATUS" && string.IsNullOrEmpty(strIndicator) && strTransactionType == "C1"))
                                    dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][lastDeducteeTypeColumnName] = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][currentDeducteeTypeColumnName].ToString();

                        // This is checked only on the first BatchHeader row. If its DeductorType
                        // is neither A nor S, LastTransferVoucherNo is blanked on every row of the
                        // table that comes right after BatchHeader in the DataSet.
                        if (dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][currentDeducteeTypeColumnName].ToString().ToUpper() != "A" && intLastDeductorType == 0 && dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intLastDeductorType][currentDeducteeTypeColumnName].ToString().ToUpper() != "S" && intLastDeductorType == 0)
                        {
                            for (int intBatchHeaderRowsIndex = 0; intBatchHeaderRowsIndex < dsFinalData.Tables[intDeducteeDetailsIndex + 1].Rows.Count;intBatchHeaderRowsIndex++ )
                                dsFinalData.Tables[intDeducteeDetailsIndex + 1].Rows[intBatchHeaderRowsIndex]["LastTransferVoucherNo"] = string.Empty;
                        }                                   
                    }
                }

                if (dsFinalData.Tables[intDeducteeDetailsIndex].TableName == "ChallanDetails")
                {
                    for (int intChallanDetailsIndex = 0; intChallanDetailsIndex < dsFinalData.Tables[intDeducteeDetailsIndex].Rows.Count; intChallanDetailsIndex++)
                    {
                        string strChallanUpdationIndicator = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["ChallanUpdationIndicator"].ToString();
                        string strChallancorrectionType = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["eTdsCorrMode"].ToString();

                        // For years 2007 to 2009, Section is cleared on challans with indicator
                        // "0", unless the mode is C2.
                        if (strChallanUpdationIndicator == "0" && intyear >= 2007 && intyear <= 2009 && strChallancorrectionType != "C2")
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["Section"] = string.Empty;

                        // For years 2007 to 2009, BookEntryFlag is cleared on every C5 challan,
                        // whatever its indicator.
                        if (strChallancorrectionType == "C5" && (intyear >= 2007 && intyear <= 2009))
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["BookEntryFlag"] = string.Empty;

                        // && binds tighter than ||, so this reads as: indicator "0" or empty, year
                        // 2013 or later, and mode not C2. For example, an empty indicator on C3 in
                        // 2014 clears MinorHeadofChallan.
                        if (strChallanUpdationIndicator == "0" && intyear >= 2013 && strChallancorrectionType != "C2" || string.IsNullOrEmpty(strChallanUpdationIndicator) && intyear >= 2013 && strChallancorrectionType != "C2")
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["MinorHeadofChallan"] = string.Empty;

                        // On C3 challans with indicator "0", the OLTAS amounts and ChqNo are
                        // blanked, whatever the year.
                        if ((strChallanUpdationIndicator == "0" && strChallancorrectionType == "C3"))
                        {
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["OLTAS_TDS"] = string.Empty;
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["OLTAS_SC"] = string.Empty;
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["OLTAS_CESS"] = string.Empty;
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["OLTAS_INT"] = string.Empty;
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["OLTAS_OTH"] = string.Empty;
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChallanDetailsIndex]["ChqNo"] = string.Empty;
                        }
                    }
                }

                if (dsFinalData.Tables[intDeducteeDetailsIndex].TableName == "ChapVIADetails#")
                {
                    // For years 2007 to 2009, every Chapter VIA row is deleted. Each row's
                    // SalaryDetailRecordNo is read first so that the linked rows can be updated
                    // after the deletion.
                    if (intyear >= 2007 && intyear <= 2009)
                    {
                        for (int intChapVIADetailIndex = 0; intChapVIADetailIndex < dsFinalData.Tables[intDeducteeDetailsIndex].Rows.Count; intChapVIADetailIndex++)
                        {
                            string strSalaryDetailRecordNo = dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChapVIADetailIndex]["SalaryDetailRecordNo"].ToString();
                            dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChapVIADetailIndex].Delete();
                            // Setting the index to -1 makes the loop's increment bring it back to
                            // 0, so the scan starts again from the first row.
                            intChapVIADetailIndex = -1;
                            // Tables[4] is used as the salary detail table. The first row whose
                            // SerialNumberofEmployee matches gets its Chapter VIA count set to 2.
                            for (int intUpdateCountofSalaryDetails = 0; intUpdateCountofSalaryDetails < dsFinalData.Tables[4].Rows.Count; intUpdateCountofSalaryDetails++)
                            {
                                if (dsFinalData.Tables[4].Rows[intUpdateCountofSalaryDetails]["SerialNumberofEmployee"].ToString() == strSalaryDetailRecordNo)
                                {
                                    dsFinalData.Tables[4].Rows[intUpdateCountofSalaryDetails]["CountofSalaryDetails_ChapterVIA"] = 2;
                                    break;
                                }
                            }

                            // In the table after ChapVIADetails#, the first row with the same
                            // SalaryDetailRecordNo gets SDChapVIADetailsRecordNo set to 2.
                            for (int intUpdateSD_Chap80GRecordNo = 0; intUpdateSD_Chap80GRecordNo < dsFinalData.Tables[intDeducteeDetailsIndex + 1].Rows.Count; intUpdateSD_Chap80GRecordNo++)
                            {
                                if (dsFinalData.Tables[intDeducteeDetailsIndex + 1].Rows[intUpdateSD_Chap80GRecordNo]["SalaryDetailRecordNo"].ToString() == strSalaryDetailRecordNo)
                                {
                                    dsFinalData.Tables[intDeducteeDetailsIndex + 1].Rows[intUpdateSD_Chap80GRecordNo]["SDChapVIADetailsRecordNo"] = 2;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int intChapVIADetailIndex = 0; intChapVIADetailIndex < dsFinalData.Tables[intDeducteeDetailsIndex].Rows.Count; intChapVIADetailIndex++)
                        {
                            // Only years 2010 and 2011 have their section rewritten to 80CCF; any
                            // other year outside 2007 to 2009 leaves these rows unchanged.
                            if (intyear >= 2010 && intyear <= 2011)
                                dsFinalData.Tables[intDeducteeDetailsIndex].Rows[intChapVIADetailIndex]["ChapterVIASectionID"] = "80CCF";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies PAN values onto C3 deductee rows that share both ChallanDetailRecordNumber and
        /// DeducteeRecordNo with another C2 or C3 row. For example, a C2 row and a C3 row that both
        /// have challan 3 and deductee 7 cause the C3 row in the live table to be updated.
        /// </summary>
        private void UpdatePanNumberInDeducteeDetails(DataSet dsFinalData)
        {

            // The column names are read through the schema, so a missing table or column fails
            // here, before any row is touched.
            string tableNameDeducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;
            string eTdsCorrMode = dsFinalData.Tables[tableNameDeducteeDetails].Columns["eTdsCorrMode"].ColumnName;
            string challanDetailRecordNumber = dsFinalData.Tables[tableNameDeducteeDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string deducteeRecordNo = dsFinalData.Tables[tableNameDeducteeDetails].Columns["DeducteeRecordNo"].ColumnName;
            DataTable dtInc;
            if (dsFinalData.Tables[tableNameDeducteeDetails] != null && dsFinalData.Tables[tableNameDeducteeDetails].Rows.Count > 0)
            {
                var incRows = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(r => r.Field<string>(eTdsCorrMode) == "C2" || r.Field<string>(eTdsCorrMode) == "C3");
                // CopyToDataTable throws on an empty sequence, so an empty clone is used when
                // there are no C2 or C3 rows.
                dtInc = incRows.Any() ? incRows.CopyToDataTable() : dsFinalData.Tables[tableNameDeducteeDetails].Clone();
                if (dtInc.Rows.Count > 0)
                {
                    // Every pair i < j is compared, so the work grows with the square of the
                    // number of C2 and C3 rows. When several pairs share the same keys, the
                    // matching rows are updated once for each pair.
                    for (int i = 0; i < dtInc.Rows.Count; i++)
                    {
                        for (int j = i + 1; j < dtInc.Rows.Count; j++)
                        {
                            if (dtInc.Rows[i][challanDetailRecordNumber].ToString() == dtInc.Rows[j][challanDetailRecordNumber].ToString())
                            {
                                if (dtInc.Rows[i][deducteeRecordNo].ToString() == dtInc.Rows[j][deducteeRecordNo].ToString())
                                {
                                    foreach (DataRow dr in dsFinalData.Tables[tableNameDeducteeDetails].Rows)
                                    {
                                        // Only C3 rows in the live table are changed; the C2 rows
                                        // and the copy in dtInc stay as they are.
                                        if (dr[eTdsCorrMode].ToString() == "C3" && dr[deducteeRecordNo].ToString() == dtInc.Rows[i][deducteeRecordNo].ToString() && dr[challanDetailRecordNumber].ToString() == dtInc.Rows[i][challanDetailRecordNumber].ToString() &&
                                            new[] { dtInc.Rows[i], dtInc.Rows[j] }.Where(s => !string.IsNullOrEmpty(s.Field<string>("DeducteePAN"))).Count() > 0
                                            )
                                        {
                                            // The new DeducteePAN is the first non-empty
                                            // DeducteePAN found in the matching pair.
                                            dr["DeducteePAN"] = (from s in new[] { dtInc.Rows[i], dtInc.Rows[j] } where !string.IsNullOrEmpty(s.Field<string>("DeducteePAN")) select s.Field<string>("DeducteePAN")).FirstOrDefault().ToString();
                                            // LastDeducteePAN is filled from the DeducteePAN of
                                            // the row of the matching pair whose LastDeducteePAN
                                            // is non-empty, not from that row's LastDeducteePAN;
                                            // without one the row keeps its own.
                                            dr["LastDeducteePAN"] = (from s in new[] { dtInc.Rows[i], dtInc.Rows[j] } where s.Field<string>("LastDeducteePAN") != string.Empty select s.Field<string>("DeducteePAN")).FirstOrDefault() ?? dr["LastDeducteePAN"];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blanks the deductor, responsible-person, government-office, alternate-contact and AIN
        /// fields on every BatchHeader row whose BatchUpdationIndicator is "0". Rows with any other
        /// indicator, including an empty one, keep all their values. Each listed column must exist
        /// in BatchHeader, or the assignment throws.
        /// </summary>
        private void UpdateBatchHeaderData(DataSet dsFinalData)
        {
            string batchHeaderTableName = dsFinalData.Tables["BatchHeader"].TableName;

            for (int intIndex = 0; intIndex < dsFinalData.Tables[batchHeaderTableName].Rows.Count; intIndex++)
            {
                string strBatchUpdationIndicator = dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["BatchUpdationIndicator"].ToString();

                if (strBatchUpdationIndicator == "0")
                {
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["PAN"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["EmployerBranch"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorAddress1"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorAddress2"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorAddress3"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorAddress4"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorAddress5"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorState"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorPIN"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorEmailID"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorSTDcode"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DeductorsTelPhoneNo"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ChangeofAddressofemployersincelastReturn"] = "";
                    
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonName"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonDesignation"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonAddress1"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonAddress2"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonAddress3"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonAddress4"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonAddress5"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonState"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonPIN"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonEmailID1"] = "";

                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["Mobilenumber"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonSTDCODE"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ResponsiblePersonTelPhoneNo"] = "";

                    
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["ChangeOfAddrOfRespPersonSinceLastReturn"] = "";

                    // Clearing LastDeductorType here means the later deductor-status pass leaves
                    // these rows empty, because its rules act only on an empty indicator or on
                    // "1".
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["LastDeductorType"] = "";

                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["StateName"] = "";                    
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["PAOCode"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DDOCode"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["MinistryName"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["PAORegistrationNo"] ="";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["DDORegistrationNo"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltDeductorSTDcode"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltDeductorTel_PhoneNo"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltDeductorEmailID"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltResponsiblePersonSTDCode"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltResponsiblePersonTel_PhoneNo"] = "";
                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AltResponsiblePersonEmailID"] = "";

                    dsFinalData.Tables[batchHeaderTableName].Rows[intIndex]["AIN"] = "";

                }
            }
        }

    }
}
