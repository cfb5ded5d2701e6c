/*
 * Builds the return text from configured data tables, checks it with an external Java validator,
 * and stages the validated output for submission. The constructor reads the master configuration
 * and keeps two configuration names plus the ordered list of tables for the chosen form and
 * quarter. CreateFinalTextFile must run before ValidateWithJAR, since the validator reads the text
 * file it writes. FileSubmissionFolder then judges success only by whether the validator left a
 * .fvu file. CheckCSIMandatory and ReplaceSpecChar are standalone helpers that use no shared
 * state.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Reflection;
using eTdsWizard.ErrorTracing;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Filled once by the constructor. strQuarter is used as a column name in the table
        /// configuration, so it must match one of that file's quarter columns exactly.
        /// </summary>
        private string strProductName, strFormNo, strFinYear, strTableConfigName, strValidJARConfigName, strQuarter, strAppPath;
        /// <summary>
        /// Top-level tables for this form and quarter, in output order; dependent tables are left
        /// out and are only reached as child tables of a parent row.
        /// </summary>
        private DataTable dtConfigFiltered;
        private DataSet dsFinalData;

        /// <summary>
        /// Configuration is loaded here, so a missing or ambiguous configuration makes construction
        /// itself throw.
        /// </summary>
        public CreateeTDSFile(string strProductName, string strAppPath, string strFinYear, string strFormNo, string strQuarter)
        {
            this.strProductName = strProductName;
            this.strAppPath = strAppPath;
            this.strFinYear = strFinYear;
            this.strFormNo = strFormNo;
            this.strQuarter = strQuarter;
            GetTableConfigAllFields();
        }
        private void GetTableConfigAllFields()
        {
            eTDSWizard.InitialLoadConfigFile.LoadConfigFiles objLoadConfigFiles = new eTDSWizard.InitialLoadConfigFile.LoadConfigFiles();
            using (DataTable dt = objLoadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
            {
                // SingleOrDefault gives null when no active row matches and throws when more than
                // one distinct name matches, so product, form, year and the active flag must pick
                // exactly one configuration.
                strTableConfigName = dt.AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true").Select(s => s.Field<string>("TableConfigName")).Distinct().SingleOrDefault();
                // Same filter as the line above, so both names come from the same configuration
                // rows.
                strValidJARConfigName = dt.AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true").Select(s => s.Field<string>("ValidJARConfigNAme")).Distinct().SingleOrDefault();
            }
            using (DataTable dt = objLoadConfigFiles.LoadingConfigFiles(strTableConfigName))
            {
                try
                {
                    // SequenceNo is ordered as a string, so "10" sorts before "2"; numbers need
                    // equal width to keep the intended order. CopyToDataTable throws
                    // InvalidOperationException when no row matches, which lands in the catch
                    // below.
                    dtConfigFiltered = dt.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y" && s.Field<string>("IsDependentTable") == "N").OrderBy(s => s.Field<string>("SequenceNo")).CopyToDataTable();
                }
                catch (Exception ex)
                {
                    Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                    throw new Exception(ex.Message);
                }
            }
           
        }
        /// <summary>
        /// Emits one line per data row. The first column of every table is replaced by a running
        /// line number shared across all tables and child rows, and the other columns follow, each
        /// preceded by the separator.
        /// </summary>
        private StringBuilder GetFinalTextDumpToCreateTextFile(string strSeparator)
        {
            StringBuilder sb = new StringBuilder();
            int intRowIndex, intLoopIndex, intFinalCounter;
            string strRepeatWithChildTable, strPK, strFK;
            string[] strArrRepeatWithChildTable;
            string[] strArrFK;
            string strTableName;
            int intRepeatEachChildTableIndex;
            DataTable dtFinalData = new DataTable();
            int intRowCnt, intColCnt;
            intFinalCounter = 0;
            try
            {
                // The data set must hold a table named like each configured TableName. The indexer
                // gives null for a missing name, so the access fails and the outer catch logs and
                // rethrows.
                for (int i = 0; i <= dtConfigFiltered.Rows.Count - 1; i++)
                {
                    strTableName = dtConfigFiltered.Rows[i]["TableName"].ToString();
                    strRepeatWithChildTable = dtConfigFiltered.Rows[i]["RepeatWithChildTable"].ToString();
                    strPK = dtConfigFiltered.Rows[i]["PK"].ToString();
                    strFK = dtConfigFiltered.Rows[i]["FK"].ToString();
                    // RepeatWithChildTable and FK are parallel comma lists: child table k is
                    // joined through the k-th FK column against this table's single PK column.
                    strArrRepeatWithChildTable = strRepeatWithChildTable.Split(',');
                    strArrFK = strFK.Split(',');
                    intRowIndex = 0;
                    while (intRowIndex <= dsFinalData.Tables[strTableName].Rows.Count - 1)
                    {
                        dtFinalData = dsFinalData.Tables[strTableName];
                        intFinalCounter = intFinalCounter + 1;
                        for (intLoopIndex = 0; intLoopIndex <= dtFinalData.Columns.Count - 1; intLoopIndex++)
                        {
                            // Column 0 is never written from the data; the counter stands in its
                            // place.
                            if (intLoopIndex == 0)
                                sb.Append(intFinalCounter);
                            else
                                sb.Append(strSeparator + dtFinalData.Rows[intRowIndex][intLoopIndex].ToString());
                        }

                        // Child rows go directly under their parent line. For example, two parent
                        // rows with one child each give lines numbered 1 parent, 2 child, 3
                        // parent, 4 child.
                        if (strRepeatWithChildTable != "")
                        {
                            DataTable DT_filtr = null;
                            for (intRepeatEachChildTableIndex = 0; intRepeatEachChildTableIndex <= strArrRepeatWithChildTable.Count() - 1; intRepeatEachChildTableIndex++)
                            {
                                try
                                {
                                    // The FK column is read as a string and compared with the
                                    // parent PK value's text, so the FK column must be
                                    // string-typed or Field<string> throws.
                                    DT_filtr = dsFinalData.Tables[strArrRepeatWithChildTable[intRepeatEachChildTableIndex]].AsEnumerable().Where(s => s.Field<string>(strArrFK[intRepeatEachChildTableIndex]) == dsFinalData.Tables[strTableName].Rows[intRowIndex][strPK].ToString()).CopyToDataTable();
                                }
                                catch (System.InvalidOperationException e)
                                {
                                    // CopyToDataTable throws when no child row matches; an empty
                                    // table means this parent simply gets no child lines.
                                    DT_filtr = new DataTable();
                                }
                                for (intRowCnt = 0; intRowCnt <= DT_filtr.Rows.Count - 1; intRowCnt++)
                                {
                                    sb.Append(Environment.NewLine);
                                    intFinalCounter = intFinalCounter + 1;
                                    for (intColCnt = 0; intColCnt <= DT_filtr.Columns.Count - 1; intColCnt++)
                                    {
                                        if (intColCnt == 0)
                                            sb.Append(intFinalCounter);
                                        else
                                            sb.Append(strSeparator + DT_filtr.Rows[intRowCnt][intColCnt].ToString());
                                    }
                                }

                            }
                            // Every record is followed by a line break except the last row of the
                            // last configured table, so the file has no trailing newline.
                            if (intRowIndex != dsFinalData.Tables[strTableName].Rows.Count - 1 || i != dtConfigFiltered.Rows.Count - 1)
                            {
                                sb.Append(Environment.NewLine);
                            }
                        }
                        else
                        {
                            if (intRowIndex != dsFinalData.Tables[strTableName].Rows.Count - 1 || i != dtConfigFiltered.Rows.Count - 1)
                            {
                                sb.Append(Environment.NewLine);
                            }
                        }

                        intRowIndex = intRowIndex + 1;

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);
            }
            return sb;
        }
        public bool CreateFinalTextFile(DataSet dsFinalData, string strSeparator, string strFilePath, string strFileName, out string strErrorMessage)
        {
            strErrorMessage = "";
            bool blnSuccess;
            try
            {
                // Kept in a field because GetFinalTextDumpToCreateTextFile reads it rather than
                // taking it as a parameter.
                this.dsFinalData = dsFinalData;
                StringBuilder sbFinalText = GetFinalTextDumpToCreateTextFile(strSeparator);
                // Non-breaking spaces are turned into ordinary spaces across the whole output.
                sbFinalText.Replace("\u00A0", " ");

                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }
                if (Directory.Exists(strFilePath))
                {
                    // The text is written in slices of at most 10,000,000 characters. For example,
                    // 25,000,000 characters are written as slices starting at 0, 10,000,000 and
                    // 20,000,000, with the last slice shortened to 5,000,000.
                    int partSize = 10000000;
                    File.Delete(Path.Combine(strFilePath, strFileName));
                    for (int i = 0; i < sbFinalText.Length; i += partSize)
                    {
                        if (sbFinalText.Length < (i + partSize))
                        {
                            partSize = sbFinalText.Length - i;
                        }
                        // Any earlier file of the same name was deleted above, so AppendAllText
                        // builds a fresh file. Empty text writes nothing at all, yet the method
                        // still reports success.
                        System.IO.File.AppendAllText(Path.Combine(strFilePath, strFileName), sbFinalText.ToString(i, partSize));
                    }

                    blnSuccess = true;
                    strErrorMessage = "File successfully created";
                }
                else
                {
                    blnSuccess = false;
                    strErrorMessage = "Path not exists :" + strFilePath;
                }

            }
            catch (Exception ex)
            {
                blnSuccess = false;
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
                throw new Exception(ex.Message);
            }
            return blnSuccess;
        }
        public void ValidateWithJAR(string strTextFilePath, string strTextFileName, string strCSIFileName, out string strErrorMessage)
        {
            string return_value;
            string strFilePath, strJarFileName, strVersion;
            eTDSWizard.InitialLoadConfigFile.LoadConfigFiles objLoadConfigFiles;

            try
            {
                strErrorMessage = "";
                objLoadConfigFiles = new eTDSWizard.InitialLoadConfigFile.LoadConfigFiles();
                // strValidJARConfigName comes from the master configuration; the first row for
                // this financial year supplies the validator's folder, file name and version.
                using (DataTable dt = objLoadConfigFiles.LoadingConfigFiles(strValidJARConfigName))
                {
                    // CopyToDataTable throws when no row has this year, so the row-count check
                    // below only adds a message for an empty result that did not throw.
                    DataTable DT_Jar = dt.AsEnumerable().Where(s => s.Field<string>("FinYear") == strFinYear).CopyToDataTable();
                    if (DT_Jar.Rows.Count > 0)
                    {
                        // The @AppPath token in the configured folder is replaced by the
                        // application path given to the constructor.
                        strFilePath = DT_Jar.Rows[0]["FilePath"].ToString().Replace("@AppPath", strAppPath);
                        strJarFileName = DT_Jar.Rows[0]["FileName"].ToString();
                        strVersion = DT_Jar.Rows[0]["Version"].ToString();
                    }
                    else
                    {
                        throw new Exception("Invalid Valid JAR Configuration.");
                    }

                    // A missing validator or a missing text file is reported only through
                    // strErrorMessage. Unlike the other failures, these return without throwing.
                    if (!File.Exists(Path.Combine(strFilePath, strJarFileName)))
                    {
                        strErrorMessage = strJarFileName + " file not found at location " + strFilePath;
                        return;
                    }
                    if (!File.Exists(Path.Combine(strTextFilePath, strTextFileName)))
                    {
                        strErrorMessage = strTextFileName + " file not found at location " + strTextFilePath;
                        return;
                    }
                    return_value = "";
                    // GetJavaPath's result is put at the front of PATH in the batch file; an empty
                    // result is treated as no usable Java and ends in the exception below.
                    return_value = GetJavaPath();
                    if (return_value != "")
                    {
                        if (File.Exists(strAppPath + "\\ValidateFVU.bat"))
                        {
                            FileInfo objFI = new FileInfo(strAppPath + "\\ValidateFVU.bat");
                            // The batch file is rewritten on every run, so a read-only copy is
                            // reported before StreamWriter fails on it.
                            if (objFI.IsReadOnly == true)
                            {
                                strErrorMessage = "ValidateFVU.bat file is in read only mode. Ensure this file is not open or not in read only mode.";
                                throw new Exception(strErrorMessage);
                            }
                        }
                        // The batch file adds "." to CLASSPATH, and the started process inherits
                        // this working directory, so both resolve against the application folder.
                        Directory.SetCurrentDirectory(strAppPath);
                        StreamWriter streamWriter = new StreamWriter(strAppPath + "\\ValidateFVU.bat", false);
                        streamWriter.WriteLine("@echo off");
                        streamWriter.WriteLine("set path=" + return_value + ";%path%");
                        streamWriter.WriteLine("set CLASSPATH=%CLASSPATH%;.;");
                        // The validator is given the jar path, the input text, Error.err in the
                        // text folder, an output named after the text file with the .fvu
                        // extension, the fixed values "0", the version and "1", the CSI file name
                        // and an empty last argument.
                        streamWriter.WriteLine("javaw -jar \"" + Path.Combine(strFilePath, strJarFileName) + "\" \"" + Path.Combine(strTextFilePath, strTextFileName) + "\" \"" + Path.Combine(strTextFilePath, "Error.err") + "\" \"" + Path.Combine(strTextFilePath, Path.GetFileNameWithoutExtension(strTextFileName) + ".fvu") + "\" \"0" + "\" \"" + strVersion + "\" \"1" + "\" \"" + strCSIFileName + "\" \"\"");

                        streamWriter.Flush();
                        streamWriter.Close();

                        using (Process objProcess = System.Diagnostics.Process.Start(new ProcessStartInfo(strAppPath + "\\ValidateFVU.bat") { WindowStyle = ProcessWindowStyle.Hidden, CreateNoWindow = true }))
                        {
                            objProcess.StartInfo.CreateNoWindow = true;
                            // Blocks until the validator exits. Its exit code is never read; the
                            // outcome is judged afterwards by whether the .fvu file exists.
                            objProcess.WaitForExit();
                            objProcess.Close();
                        }
                    }
                    else
                    {
                        strErrorMessage = "Required Java version (1.6 or 1.7) is not found.";
                        throw new Exception(strErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);

            }
        }
        /// <summary>
        /// Returns true only when the .fvu file exists. In either case any earlier submission
        /// folder is deleted first, so only the current output is ever left there.
        /// </summary>
        public bool FileSubmissionFolder(string strTextFilePath, string strFVUFileName, string strFileSubmissionFolderPath)
        {
            bool blnSuccess = false;
            if (File.Exists(Path.Combine(strTextFilePath, strFVUFileName)))
            {
                blnSuccess = true;
                if (Directory.Exists(strFileSubmissionFolderPath))
                {
                    // Deleting and then recreating the folder empties it of files from earlier
                    // runs before the copy.
                    Directory.Delete(strFileSubmissionFolderPath, true);
                }
                if (!Directory.Exists(strFileSubmissionFolderPath))
                {
                    Directory.CreateDirectory(strFileSubmissionFolderPath);
                }
                File.Copy(Path.Combine(strTextFilePath, strFVUFileName), Path.Combine(strFileSubmissionFolderPath, strFVUFileName), true);
            }
            else
            {
                blnSuccess = false;
                if (Directory.Exists(strFileSubmissionFolderPath))
                {
                    // Without a .fvu file the folder is removed and not recreated, so no output
                    // from an earlier run is left behind.
                    Directory.Delete(strFileSubmissionFolderPath, true);
                }
            }
            return blnSuccess;
        }
        /// <summary>
        /// Each character of strSpecChar is replaced in turn across the whole string. For example,
        /// "cab" with strSpecChar "ab" and replacement "x" becomes "cxb", then "cxx". An empty
        /// strSpecChar leaves the data unchanged.
        /// </summary>
        public string ReplaceSpecChar(string strData, string strSpecChar, string strReplaceChar)
        {
            for (int i = 0; i <= strSpecChar.Length - 1; i++)
            {
                strData = strData.Replace(strSpecChar.Substring(i, 1), strReplaceChar);
            }
            return strData;
        }
        /// <summary>
        /// Returns true when at least one challan row has "N" in both given columns; both columns
        /// must be string-typed for Field&lt;string&gt;.
        /// </summary>
        public bool CheckCSIMandatory(DataTable dtChallan, string strBookEntryColumnName, string strNilChallanColumnName)
        {
            bool blnCSIFileMandatory;
            blnCSIFileMandatory = false;
            try
            {
                // CopyToDataTable throws InvalidOperationException when no row matches, and the
                // catch turns that case into false.
                DataTable DT_Filtr = dtChallan.AsEnumerable().Where(s => s.Field<string>(strBookEntryColumnName) == "N" && s.Field<string>(strNilChallanColumnName) == "N").CopyToDataTable();
                if (DT_Filtr.Rows.Count > 0)
                {
                    blnCSIFileMandatory = true;
                }

            }
            catch (System.InvalidOperationException e)
            {
            }
            return blnCSIFileMandatory;
        }
    }
}
