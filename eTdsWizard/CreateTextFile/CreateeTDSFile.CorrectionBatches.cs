/*
 * Derives the ordered list of correction transaction types from the "BatchHeader" table of a
 * DataSet, and runs an external Java validator on a generated text file.
 * GetDistinctTranTypeFromBatchHeader and UpdateBachHeader both edit that table in place, matching
 * columns such as "TransactionType" and "ModeOfCorrection". UpdateBachHeader also moves the
 * caller's row index through its ref parameter. ValidateWithJAR reads the validator's location and
 * version for the current financial year from a config table. It writes a batch file in the
 * application folder, runs it hidden and waits for it to finish. It reports problems through its
 * out message and by rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Security.Cryptography;
using System.IO;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Reflection;

using Microsoft.Win32;

using eTDSWizard.InitialLoadConfigFile;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// to get the distinct tran type
        /// </summary>
        private List<string> GetDistinctTranTypeFromBatchHeader(DataSet dsFinalData)
        {
            // A code's position in this array sets its place in the result, because the index
            // becomes its key in distinctTranTypesInOrder.
            string[] arrTransactionTypeInOrder = new string[] { "C5", "C2", "C3", "C1", "C9", "C4" }; //C5 - RF, C2 - MF, C3 - OF, C1 - TF, C9 - SF, C4 - SF (DNC)
            Dictionary<int, string> distinctTranTypesInOrder = new Dictionary<int, string>();
            string[] splitedTransactionTypeArray = null;
            string strTableNameBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;
            string columnNameTransactionType = dsFinalData.Tables[strTableNameBatchHeader].Columns["TransactionType"].ColumnName;
            Dictionary<string, string> modeOfCorrectionFromBatchHeader = new Dictionary<string, string>();
            List<string> listTransactionType = new List<string>();
            List<string> lstDistinctTrType = new List<string>();
            List<string> updatedLstTransactionType = new List<string>();
            //C5 - RF, C2 - MF, C3 - OF, C1 - TF, C9 - SF, C4 - SF (DNC)

            updatedLstTransactionType = (from s in dsFinalData.Tables[strTableNameBatchHeader].AsEnumerable() select s.Field<string>(columnNameTransactionType)).Distinct().ToList();

            // Each key gets the ModeOfCorrection of the first row seen for it. Later rows with the
            // same type, or with the same leading code in a comma list, are skipped by the checks
            // below.
            foreach (DataRow dr in dsFinalData.Tables[strTableNameBatchHeader].Rows)
            {
                if (!modeOfCorrectionFromBatchHeader.ContainsKey(dr[columnNameTransactionType].ToString()))
                {
                    if (dr[columnNameTransactionType].ToString().Contains(","))
                    {
                        splitedTransactionTypeArray = dr[columnNameTransactionType].ToString().Split(',');
                        if (!modeOfCorrectionFromBatchHeader.ContainsKey(splitedTransactionTypeArray[0].ToString()))
                        {
                            // Only the first code of a comma list gets a key. For example, "C2,C3"
                            // maps C2 to the row's mode, while C3 gets no entry.
                            modeOfCorrectionFromBatchHeader.Add(dr[columnNameTransactionType].ToString() == null ? "" : splitedTransactionTypeArray[0].ToString(), dr["ModeOfCorrection"].ToString() == null ? "" : dr["ModeOfCorrection"].ToString());
                        }
                    }
                    else
                    {
                        modeOfCorrectionFromBatchHeader.Add(dr[columnNameTransactionType].ToString() == null ? "" : dr[columnNameTransactionType].ToString(), dr["ModeOfCorrection"].ToString() == null ? "" : dr["ModeOfCorrection"].ToString());
                    }
                }
            }

            // Splits comma-separated values into single codes. For example, ["C2,C1", "C5"] gives
            // C2, C1, C5, and duplicates stay until the Distinct below.
            for (int i = 0; i < updatedLstTransactionType.Count; i++)
            {
                if (updatedLstTransactionType[i].Contains(","))
                {
                    splitedTransactionTypeArray = updatedLstTransactionType[i].Split(',');
                    for (int j = 0; j < splitedTransactionTypeArray.Length; j++)
                    {
                        listTransactionType.Add(splitedTransactionTypeArray[j].ToString());
                    }
                }
                else
                {
                    listTransactionType.Add(updatedLstTransactionType[i]);
                }
            }

            if (listTransactionType.Count != 0)
            {
                updatedLstTransactionType = null;
                updatedLstTransactionType = (from s in listTransactionType.AsEnumerable() select s).Distinct().ToList();
                for (int i = 0; i < arrTransactionTypeInOrder.Length; i++)
                {
                    // This condition can only be true on the first pass (i = 0), before anything
                    // is added. Setting i to -1 reruns index 0 after C1 is dropped, so Add never
                    // meets a duplicate key. Example: {C1, C2, C5} drops C1, then adds C5 at key 0
                    // and C2 at key 1, giving [C5, C2].
                    if ((updatedLstTransactionType.Contains("C2") && updatedLstTransactionType.Contains("C1")) || (updatedLstTransactionType.Contains("C3") && updatedLstTransactionType.Contains("C1")))
                    {
                        updatedLstTransactionType.Remove("C1");
                        i = -1;
                    }
                    else
                    {
                        if (updatedLstTransactionType.Contains(arrTransactionTypeInOrder[i].ToString()))
                            distinctTranTypesInOrder.Add(i, arrTransactionTypeInOrder[i].ToString());
                    }
                }
            }
            else
            {
                // This branch is reached only when the table has no rows. The list is then empty,
                // nothing is added, and the result is empty.
                for (int i = 0; i < arrTransactionTypeInOrder.Length; i++)
                {
                    if ((updatedLstTransactionType.Contains("C2") && updatedLstTransactionType.Contains("C1")) || (updatedLstTransactionType.Contains("C3") && updatedLstTransactionType.Contains("C1")))
                        updatedLstTransactionType.Remove("C1");
                    else
                    {
                        if (updatedLstTransactionType.Contains(arrTransactionTypeInOrder[i].ToString()))
                            distinctTranTypesInOrder.Add(i, arrTransactionTypeInOrder[i].ToString());
                    }
                }
            }
            // Codes were added in ascending array index, so this list follows the order of
            // arrTransactionTypeInOrder.
            lstDistinctTrType = distinctTranTypesInOrder.Values.ToList();

            // Overwrites the first N rows with the ordered types, one per row. When the table
            // holds fewer rows than distinct types, a copy of the previous row is appended.
            for (int i = 0; i < lstDistinctTrType.Count; i++)
            {
                if (i >= dsFinalData.Tables[strTableNameBatchHeader].Rows.Count)
                {
                    DataRow drNew = dsFinalData.Tables[strTableNameBatchHeader].NewRow();
                    // Here i is at least 1, because a non-empty result implies at least one row.
                    // Row i - 1 was already overwritten on the previous pass, so the copy carries
                    // its other columns, and its type is replaced just below.
                    drNew.ItemArray = dsFinalData.Tables[strTableNameBatchHeader].Rows[i - 1].ItemArray.Clone() as object[];
                    dsFinalData.Tables[strTableNameBatchHeader].Rows.Add(drNew);
                }
                dsFinalData.Tables[strTableNameBatchHeader].Rows[i][columnNameTransactionType] = lstDistinctTrType[i].ToString();
                // eTdsCorrMode receives the same code as TransactionType.
                dsFinalData.Tables[strTableNameBatchHeader].Rows[i]["eTdsCorrMode"] = lstDistinctTrType[i].ToString();
                // Keys are matched by substring. A code with no key, such as C3 taken from
                // "C2,C3", keeps whatever ModeOfCorrection the row already had. In the example
                // above, row 0 gets C5 with its own mode, and row 1 gets C2 with the mode of the
                // "C2,C1" row.
                if ((from s in modeOfCorrectionFromBatchHeader.Keys where s.Contains(lstDistinctTrType[i].ToString()) select s).Any())
                    dsFinalData.Tables[strTableNameBatchHeader].Rows[i]["ModeOfCorrection"] = modeOfCorrectionFromBatchHeader[(from s in modeOfCorrectionFromBatchHeader.Keys where s.Contains(lstDistinctTrType[i].ToString()) select s).SingleOrDefault().ToString()];
            }

            // Rows beyond the number of codes are left unchanged.
            return lstDistinctTrType;
        }

        /// <summary>
        /// To update the Batch Headers by transaction type
        /// </summary>
        private void UpdateBachHeader(DataSet dsFinalData, DataTable dtWithTranTypeData, string modeOfCorrection, ref int i)
        {
            string strTableNameBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;
            string columnNameTransactionType = dsFinalData.Tables[strTableNameBatchHeader].Columns["TransactionType"].ColumnName;

            // An empty dtWithTranTypeData leaves the table and i untouched. Only its first row's
            // TranType is used.
            if (dtWithTranTypeData.Rows.Count > 0)
            {
                string tranType = dtWithTranTypeData.Rows[0]["TranType"].ToString();
                // The row compared is row i on the first call (i = 0); otherwise it is the
                // second-to-last row. The comparison uses the column at position 5, not the
                // TransactionType column by name.
                int x = i;
                if (i != 0)
                    x = dsFinalData.Tables[strTableNameBatchHeader].Rows.Count - 2;
                if (tranType != dsFinalData.Tables[strTableNameBatchHeader].Rows[x][5].ToString())
                {
                    // If row i has no type, a copy of it is appended at the end, which gives row i
                    // + 1 when i is the last row. AcceptChanges then commits every pending change
                    // in the whole DataSet and resets row states.
                    if (dsFinalData.Tables[strTableNameBatchHeader].Rows[i][columnNameTransactionType].ToString() == "")
                    {
                        DataRow drTemp = dsFinalData.Tables[strTableNameBatchHeader].NewRow();
                        DataRow dr = dsFinalData.Tables[strTableNameBatchHeader].Rows[i];
                        drTemp.ItemArray = dsFinalData.Tables[strTableNameBatchHeader].Rows[i].ItemArray.Clone() as object[];
                        dsFinalData.Tables[strTableNameBatchHeader].Rows.Add(drTemp);
                        dsFinalData.AcceptChanges();
                    }
                    // Because row i + 1 is cleared and the scan starts at i, tranType lands in row
                    // i when row i is blank, and otherwise overwrites row i + 1.
                    dsFinalData.Tables[strTableNameBatchHeader].Rows[i + 1][columnNameTransactionType] = "";
                    for (int j = i; j < dsFinalData.Tables[strTableNameBatchHeader].Rows.Count; j++)
                    {
                        if (dsFinalData.Tables[strTableNameBatchHeader].Rows[j][columnNameTransactionType].ToString() == "")
                        {
                            dsFinalData.Tables[strTableNameBatchHeader].Rows[j][columnNameTransactionType] = tranType.ToString();
                            break;
                        }
                    }
                }
                else
                {
                    // When the types already match, the caller's i is moved to x.
                    i = x;
                }
            }
        }

        /// <summary>
        /// Validate with JAR
        /// </summary>
        /// <param name="strTextFilePath">Text file path</param>
        /// <param name="strTextFileName">Text file Name</param>
        /// <param name="strCSIFileName">CSI file name</param>
        /// <param name="tdsFileName">Tds file Name</param>
        public void ValidateWithJAR(string strTextFilePath, string strTextFileName, string strCSIFileName, string tdsFileName, out string strErrorMessage)
        {
            try
            {
                strErrorMessage = "";
                string JarPath, JarFileName;
                string Version;
                LoadConfigFiles objLoader = new LoadConfigFiles();
                // The config table is disposed in the finally block, even after an early return or
                // an exception.
                DataTable dt = objLoader.LoadingConfigFiles(this.strValidJARConfigName);

                try
                {
                    // Only the first row whose FinYear equals strFinYear supplies the path, file
                    // name and version.
                    DataTable dtValidJARConfig = (from s in dt.AsEnumerable().Where(s => s.Field<string>("FinYear") == this.strFinYear) select s).CopyToDataTable();
                    if (dtValidJARConfig.Rows.Count > 0)
                    {
                        // The "@AppPath" placeholder in the configured path is replaced with the
                        // application folder.
                        JarPath = dtValidJARConfig.Rows[0]["FilePath"].ToString().Replace("@AppPath", this.strAppPath);
                        JarFileName = dtValidJARConfig.Rows[0]["FileName"].ToString();
                        Version = dtValidJARConfig.Rows[0]["Version"].ToString();
                    }
                    else
                    {
                        throw new Exception("Invalid Valid JAR Configuration.");
                    }

                    // A missing jar or text file sets strErrorMessage and returns without
                    // throwing, so callers must check the message.
                    if (!(File.Exists(Path.Combine(JarPath, JarFileName))))
                    {
                        strErrorMessage = JarFileName + " file not found at location " + JarPath;
                        return;
                    }

                    if (!(File.Exists(Path.Combine(strTextFilePath, strTextFileName))))
                    {
                        strErrorMessage = strTextFileName + " file not found at location " + strTextFilePath;
                        return;
                    }

                    string ptah = "";
                    // Whenever the fixed javaw.exe location exists, it overrides the path from
                    // GetJavaPath.
                    ptah = GetJavaPath();

                    if (File.Exists("C:\\Program Files\\Zulu\\zulu-17\\bin\\javaw.exe"))
                        ptah = "C:\\Program Files\\Zulu\\zulu-17\\bin\\javaw.exe";

                    if (ptah != "")
                    {
                        // A read-only batch file could not be rewritten, so this is reported as an
                        // exception that the outer catch handles.
                        if (System.IO.File.Exists(this.strAppPath + "\\ValidateFVU.bat"))
                        {
                            FileInfo objFileInfo = new FileInfo(this.strAppPath + "\\ValidateFVU.bat");
                            if (objFileInfo.IsReadOnly == true)
                            {
                                strErrorMessage = "ValidateFVU.bat file is in read only mode. Ensure this file is not open or not in read only mode.";
                                throw new Exception(strErrorMessage);
                            }
                        }
                        // This changes the current directory for the whole process. The "." in
                        // CLASSPATH below resolves against it.
                        System.IO.Directory.SetCurrentDirectory(this.strAppPath);
                        
                        // Opened with append set to false, so the batch file is rewritten on every
                        // call.
                        StreamWriter sw = new StreamWriter(this.strAppPath + "\\ValidateFVU.bat", false);
                        sw.WriteLine("@echo off");
                        sw.WriteLine("set path=" + ptah + ";%path%");
                        sw.WriteLine("set CLASSPATH=%CLASSPATH%;.;");
                        // Arguments in order are: the jar, the text file, Error.err in the text
                        // folder, an .fvu named after the text file (abc.txt gives abc.fvu),
                        // literal 0, Version, literal 1, the CSI name and the tds name. Each one
                        // is escaped and quoted.
                        sw.WriteLine("javaw -jar \"" + EscapeForBatch(Path.Combine(JarPath, JarFileName)) + "\" \"" + EscapeForBatch(Path.Combine(strTextFilePath, strTextFileName)) + "\" \"" + EscapeForBatch(Path.Combine(strTextFilePath, "Error.err")) + "\" \"" + EscapeForBatch(Path.Combine(strTextFilePath, Path.GetFileNameWithoutExtension(strTextFileName) + ".fvu")) + "\" \"0\" \"" + EscapeForBatch(Version) + "\" \"1\" \"" + EscapeForBatch(strCSIFileName) + "\" \"" + EscapeForBatch(tdsFileName) + "\" ");
                        sw.Flush();
                        sw.Close();

                        ProcessStartInfo psi = new ProcessStartInfo(this.strAppPath + "\\ValidateFVU.bat");
                        psi.WindowStyle = ProcessWindowStyle.Hidden;
                        psi.CreateNoWindow = true;
                        // Blocks until the batch process ends. Its exit code is not read.
                        using (Process proc = Process.Start(psi))
                        {
                            proc.StartInfo.CreateNoWindow = true;
                            proc.WaitForExit();
                            proc.Close();
                        }
                    }
                    else
                    {
                        strErrorMessage = "Required Java version (1.8) is not found./n Please install java 8 from c://etds2021/jre8.exe";
                        throw new Exception(strErrorMessage);
                    }
                }
                finally
                {
                    if (dt != null)
                        dt.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Every exception from the try ends here, including the ones raised above after
                // setting strErrorMessage. The message goes to the out parameter and the log, with
                // type and method name, and is rethrown as a plain Exception carrying only the
                // message.
                strErrorMessage = ex.Message;
                ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Makes a value safe to place inside a quoted argument of a batch file
        /// </summary>
        private static string EscapeForBatch(string value)
        {
            // A null passes through, and the concatenation in ValidateWithJAR then puts empty text
            // between the quotes.
            if (value == null)
                return value;
            // Quotes are removed because they would end the quoted argument, and % is doubled so
            // cmd does not expand variables. Example: a"b%c becomes ab%%c.
            return value.Replace("\"", "").Replace("%", "%%");
        }
    }
}
