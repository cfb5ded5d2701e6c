/*
 * Rewrites the BatchHeader table of a return's DataSet and validates the finished text file.
 * GetDistinctTranTypeFromBatchHeader collects the transaction types stored in the header rows,
 * drops C1 when C2 or C3 is also present, and writes the remaining types into the leading rows in
 * sortOrder order. UpdateBachHeader clones or relabels header rows when a sub-table's transaction
 * type differs, and moves the caller's row index through its ref parameter. ValidateWithJAR
 * expects the text file to exist already. It reads strValidJARConfigName, strFinYear and
 * strAppPath from elsewhere in the class, regenerates ValidateFVU.bat and runs it hidden until the
 * Java utility exits.
 */
#region Namespaces
using System;
using System.Data;
using System.IO;
using eTDSWizard.InitialLoadConfigFile;
using eTDSWizard.TDSFIleDescription;
using System.Collections.Generic;
using System.Linq;
using eTDSWizard.ConfigFileSettings;
using System.Diagnostics;
using System.Reflection;
#endregion

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Returns the header transaction types in sortOrder order and writes them, with their mode
        /// of correction, into the first rows of BatchHeader; for rows "C3,C1" and "C9" the result
        /// is [C3, C9].
        /// </summary>
        private List<string> GetDistinctTranTypeFromBatchHeader(DataSet dsFinalData)
        {
            string strTranType = string.Empty;
            // A type's position in this array becomes its key in toBeOrderedList, which sets the
            // output order.
            string[] sortOrder = { "C5", "C2", "C3", "C1", "C9","C4" };
            Dictionary<int, string> toBeOrderedList = new Dictionary<int, string>();
            string[] tempCorrectionMode = null;
            string tableName = dsFinalData.Tables["BatchHeader"].TableName;
            string columnNameTransactionType = dsFinalData.Tables[tableName].Columns["TransactionType"].ColumnName;
            // Maps each transaction type to the ModeOfCorrection of the first row that carries it;
            // for a comma-separated value only the first type is mapped.
            Dictionary<string, string> getEachTranTypeWithModeofCorrenction = new Dictionary<string, string>();
            List<string> distinctTranType = new List<string>();
            List<string> lstDistinctTrType = new List<string>();
            List<string> uniqueCorrectionMode = new List<string>();
            // Getting Distinct Tran Type.
            uniqueCorrectionMode = (from DataRow dr in dsFinalData.Tables[tableName].AsEnumerable() select dr.Field<string>(columnNameTransactionType)).Distinct().ToList();
            // The duplicate checks keep Add from throwing when several rows share a type; a later
            // row with the same type never overrides the first row's mode.
            foreach (DataRow dr in dsFinalData.Tables[tableName].Rows)
            {
                if (!getEachTranTypeWithModeofCorrenction.ContainsKey(dr[columnNameTransactionType].ToString()))
                {
                    if (dr[columnNameTransactionType].ToString().Contains(','))
                    {
                        tempCorrectionMode = dr[columnNameTransactionType].ToString().Split(',');
                        if (!getEachTranTypeWithModeofCorrenction.ContainsKey(tempCorrectionMode[0].ToString()))
                        {
                            getEachTranTypeWithModeofCorrenction.Add(dr[columnNameTransactionType].ToString() == null ? "" : tempCorrectionMode[0].ToString(),
                                dr["ModeOfCorrection"].ToString() == null ? "" : dr["ModeOfCorrection"].ToString());
                        }
                    }
                    else
                    {
                        getEachTranTypeWithModeofCorrenction.Add(dr[columnNameTransactionType].ToString() == null ? "" : dr[columnNameTransactionType].ToString(),
                                dr["ModeOfCorrection"].ToString() == null ? "" : dr["ModeOfCorrection"].ToString());
                    }
                }
            }
            // Splits comma-separated values so that "C3,C1" counts as both C3 and C1; a DBNull
            // TransactionType gives a null entry here, and Contains then throws.
            for (int num = 0; num < uniqueCorrectionMode.Count; num++)
            {
                if (uniqueCorrectionMode[num].Contains(','))
                {
                    tempCorrectionMode = uniqueCorrectionMode[num].Split(',');
                    for (int tempIndex = 0; tempIndex < tempCorrectionMode.Length; tempIndex++)
                    {
                        distinctTranType.Add(tempCorrectionMode[tempIndex].ToString());
                    }
                }
                else
                {
                    distinctTranType.Add(uniqueCorrectionMode[num]);
                }
            }
            // distinctTranType is empty only when the table has no rows, and then the else branch
            // adds nothing.
            if (distinctTranType.Count != 0)
            {
                uniqueCorrectionMode = null;
                uniqueCorrectionMode = distinctTranType.Distinct().AsEnumerable().ToList();
                int num = 0;
                while (num < sortOrder.Length)
                {
                    // This check runs before every position. At num 0 it removes C1 before any
                    // type is added, and the reset to 0 keeps later Add calls from finding
                    // duplicate keys.
                    if ((uniqueCorrectionMode.Contains("C2") && uniqueCorrectionMode.Contains("C1")) ||
                        (uniqueCorrectionMode.Contains("C3") && uniqueCorrectionMode.Contains("C1")))
                    {
                        uniqueCorrectionMode.Remove("C1");
                        num = 0;
                    }
                    else
                    {
                        // Entries are added in ascending key order, so the values follow
                        // sortOrder; types not in sortOrder are dropped.
                        if (uniqueCorrectionMode.Contains(sortOrder[num].ToString()))
                            toBeOrderedList.Add(num, sortOrder[num].ToString());
                        num++;
                    }
                }
            }
            else
            {
                for (int num = 0; num < sortOrder.Length; num++)
                {
                    if ((uniqueCorrectionMode.Contains("C2") && uniqueCorrectionMode.Contains("C1")) ||
                        (uniqueCorrectionMode.Contains("C3") && uniqueCorrectionMode.Contains("C1")))
                        uniqueCorrectionMode.Remove("C1");
                    else
                    {
                        if (uniqueCorrectionMode.Contains(sortOrder[num].ToString()))
                            toBeOrderedList.Add(num, sortOrder[num].ToString());
                    }
                }
            }
            toBeOrderedList.OrderBy(s => s.Key);
            // Each type is assigned to a row in the next loop; missing rows are added there as
            // copies of the previous row.
            lstDistinctTrType = toBeOrderedList.Values.ToList();

            //adding required no. of rows into Batch Header Table.
            for (int num = 0; num < lstDistinctTrType.Count; num++)
            {
                if (num >= dsFinalData.Tables[tableName].Rows.Count)
                    dsFinalData.Tables[tableName].Rows.Add(dsFinalData.Tables[tableName].Rows[num - 1].ItemArray.Clone() as object[]);
                // The type is written to both TransactionType and eTdsCorrMode of the row at the
                // same position.
                dsFinalData.Tables[tableName].Rows[num][columnNameTransactionType] = lstDistinctTrType[num].ToString();
                dsFinalData.Tables[tableName].Rows[num]["eTdsCorrMode"] = lstDistinctTrType[num].ToString();
                // A type that appeared only after the first comma in a row has no map entry and
                // keeps the row's existing ModeOfCorrection.
                if (getEachTranTypeWithModeofCorrenction.Keys.Any(s => s == lstDistinctTrType[num].ToString()))
                {
                    dsFinalData.Tables[tableName].Rows[num]["ModeOfCorrection"] =
                        getEachTranTypeWithModeofCorrenction[getEachTranTypeWithModeofCorrenction.Keys.Where(s => s == lstDistinctTrType[num].ToString()).SingleOrDefault().ToString()];
                }
            }
            return lstDistinctTrType;
        }
        /// <summary>
        /// Function to update no. of rowss of Batch Header table (Update Table for F24Q AND 27Q).
        /// </summary>
        private void UpdateBachHeader(DataSet dsFinalData, DataTable dtWithTranTypeData, string modeOfCorrection, ref int i)
        {
            string tableName = dsFinalData.Tables["BatchHeader"].TableName;
            string columnNameTransactionType = dsFinalData.Tables[tableName].Columns["TransactionType"].ColumnName;

            if (dtWithTranTypeData.Rows.Count > 0)
            {
                // Only the first row of the sub-table decides the transaction type compared
                // against the header.
                string subHeaderTranType = dtWithTranTypeData.Rows[0]["TranType"].ToString();

                // For the first call (i == 0) row 0 is compared; otherwise the second-to-last
                // header row is compared.
                int tempRowHeaderIndex = i;
                if (i != 0)
                    tempRowHeaderIndex = dsFinalData.Tables[tableName].Rows.Count-2;
                
                // The comparison uses the column at position 5 by index, not by name, so
                // reordering the BatchHeader columns changes what is compared.
                if (subHeaderTranType != dsFinalData.Tables[tableName].Rows[tempRowHeaderIndex][5].ToString())
                {
                    // A blank TransactionType in row i means that row is still free, so a clone of
                    // it is appended as the next spare row.
                    if (dsFinalData.Tables[tableName].Rows[i][columnNameTransactionType].ToString() == "")
                    {
                        DataRow newRow = dsFinalData.Tables[tableName].NewRow();
                        DataRow copyRow = dsFinalData.Tables[tableName].Rows[i];
                        // Cloning the ItemArray gives the new row its own copy of the values, so
                        // later edits to either row do not touch the other.
                        newRow.ItemArray = copyRow.ItemArray.Clone() as object[];
                        dsFinalData.Tables[tableName].Rows.Add(newRow);
                        // AcceptChanges commits every pending edit in the whole DataSet and marks
                        // all rows Unchanged.
                        dsFinalData.AcceptChanges();
                    }
                    // Row i+1 must exist here, whether just cloned or already present; it is
                    // blanked so it can take the next type.
                    dsFinalData.Tables[tableName].Rows[i + 1][columnNameTransactionType] = "";
                    // The first blank row from row i onward gets the sub-table type, so at most
                    // one assignment happens.
                    for (int num = i; num < dsFinalData.Tables[tableName].Rows.Count; num++)
                    {
                        if (dsFinalData.Tables[tableName].Rows[num][columnNameTransactionType].ToString() == "")
                        {
                            dsFinalData.Tables[tableName].Rows[num][columnNameTransactionType] = subHeaderTranType.ToString();
                            break;
                        }
                    }
                }
                else
                {
                    // When the types match, the caller's index moves back to the compared row
                    // instead of adding one.
                    i = tempRowHeaderIndex;
                }
            }
        }
        /// <summary>
        /// Used to validate the .fvu TDS file. 
        /// </summary>
        public void ValidateWithJAR(string strTextFilePath, string strTextFileName, string strCSIFileName,string tdsFileName, out string strErrorMessage)
        {
            string strFilePath = string.Empty;
            string strFileName = string.Empty;
            string strVersion = string.Empty;
            try
            {
                //To ensure, there is no exception message.
                strErrorMessage = "";

                LoadConfigFiles loadConfigFiles = new LoadConfigFiles();

                DataTable dtValidJARConfig = loadConfigFiles.LoadingConfigFiles(strValidJARConfigName);
                try
                {
                    //Get data according to passed(renamed) Financial Year.
                    DataTable dtFinYearSpecific = dtValidJARConfig.AsEnumerable().Where(s => s.Field<string>("FinYear") == strFinYear).CopyToDataTable();
                    //First row , get the File path from Column : FilePath,File Name: FileName & Version(of JAR) : Version.
                    if (dtFinYearSpecific.Rows.Count > 0)
                    {
                        // The @AppPath placeholder in the configured path is replaced with the
                        // application folder.
                        strFilePath = dtFinYearSpecific.Rows[0]["FilePath"].ToString().Replace("@AppPath", strAppPath);
                        strFileName = dtFinYearSpecific.Rows[0]["FileName"].ToString();
                        strVersion = dtFinYearSpecific.Rows[0]["Version"].ToString();
                    }
                    else
                    {
                        throw (new Exception("Invalid Valid JAR Configuration."));
                    }
                    //Check for Jar file existing on given Location, return if no else further process.
                    if (!File.Exists(Path.Combine(strFilePath, strFileName)))
                    {
                        // A missing JAR or text file returns without throwing, so callers must
                        // check strErrorMessage as well as catch exceptions.
                        strErrorMessage = strFileName + " file not found at location " + strFilePath;
                        return;
                    }
                    //Checking for text file as well.
                    if (!File.Exists(Path.Combine(strTextFilePath, strTextFileName)))
                    {
                        strErrorMessage = strTextFileName + " file not found at location " + strTextFilePath;
                        return;
                    }
                    // An empty result means no usable Java folder was found, which is reported by
                    // the exception in the else branch.
                    string strBatPath = GetJavaPath();
                    if (strBatPath != "")
                    {
                        // A read-only batch file is rejected before the StreamWriter tries to
                        // overwrite it.
                        if (File.Exists(strAppPath + "\\ValidateFVU.bat"))
                        {
                            FileInfo fileInfo = new FileInfo(strAppPath + "\\ValidateFVU.bat");
                            if (fileInfo.IsReadOnly)
                            {
                                strErrorMessage = "ValidateFVU.bat file is in read only mode. Ensure this file is not open or not in read only mode.";
                                throw new Exception(strErrorMessage);
                            }

                        }

                        // The batch runs with the process's current directory, so "." on the
                        // CLASSPATH line refers to strAppPath.
                        Directory.SetCurrentDirectory(strAppPath);
                        //create batch file
                        StreamWriter objSW = new StreamWriter(strAppPath + "\\ValidateFVU.bat", false);
                        // The Java folder is prepended to PATH, so javaw is found there first. The
                        // JAR then receives the text file, Error.err, the .fvu output path, "0",
                        // the version, "1", the CSI name and the TDS name. For Q1.txt the output
                        // is Q1.fvu in the same folder.
                        objSW.WriteLine("@echo off");
                        objSW.WriteLine("set \"path=" + EscapeBatchValue(strBatPath) + ";%path%\"");
                        objSW.WriteLine("set CLASSPATH=%CLASSPATH%;.;");
                        //TDS file name and path are passed to the JAR for verification purpose
                        objSW.WriteLine("javaw -jar \"" + EscapeBatchValue(Path.Combine(strFilePath, strFileName)) + "\" \"" + EscapeBatchValue(Path.Combine(strTextFilePath, strTextFileName)) +
                            "\" \"" + EscapeBatchValue(Path.Combine(strTextFilePath, "Error.err")) + "\" \"" + EscapeBatchValue(Path.Combine(strTextFilePath, Path.GetFileNameWithoutExtension(strTextFileName) + ".fvu")) +
                            "\" \"0\"" + " \"" + EscapeBatchValue(strVersion) + "\"" + " \"1\"" + " \"" + EscapeBatchValue(strCSIFileName) + "\" \"" + EscapeBatchValue(tdsFileName) + "\" ");

                        // The file must be flushed and closed before Process.Start, or the batch
                        // could run with an incomplete script.
                        objSW.Flush();
                        objSW.Close();
                        // Validation waits for the batch and the Java utility to finish, so
                        // results are in place when this method returns.
                        Process p = Process.Start(new ProcessStartInfo(strAppPath + "\\ValidateFVU.bat") { WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true });
                        using (p)
                        {
                            p.StartInfo.CreateNoWindow = true;
                            p.WaitForExit();
                            p.Close();
                        }
                    }else{
                        strErrorMessage = "Required Java version (1.6 or 1.7) is not found.";
                        throw new Exception(strErrorMessage);
                    }
                }
                finally { 
                    // The config table is disposed on success, early return and exception alike.
                    if (dtValidJARConfig != null)
                        dtValidJARConfig.Dispose();
                }
            }
            catch (Exception e)
            {
                // Any failure, including CopyToDataTable throwing when no config row matches
                // strFinYear, ends here.
                strErrorMessage = e.Message;

                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " +
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " "
                        + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()"); // log error

                // A new Exception is thrown carrying only the message, so the caller loses the
                // original exception type and stack trace.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Prepares a value to be written inside double quotes in a batch file line.
        /// </summary>
        private static string EscapeBatchValue(string value)
        {
            // A null value becomes an empty string, giving "" in the batch line.
            if (value == null)
                return string.Empty;
            // A quote or line break could end the quoted argument or start a new batch command, so
            // such values are refused; the ArgumentException reaches ValidateWithJAR's catch.
            if (value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0)
                throw new ArgumentException("Invalid character in value: " + value);
            // Doubling % keeps the batch interpreter from treating text like %PATH% as a variable;
            // "50%" is written as "50%%".
            return value.Replace("%", "%%");
        }
    }
}
