/*
 * Builds a delimited text return file from a DataSet of tables and then runs an external Java
 * validator on it. The constructor reads the XML configuration that names which tables go into the
 * file, in what order, and which validator JAR to use. CreateFinalTextFile stores the caller's
 * DataSet and walks the configured tables, writing one numbered record per row. Child rows are
 * nested under their parent record. It then writes the text to disk in blocks. ValidateWithJAR
 * writes and runs a batch file that starts the validator, and FileSubmissionFolder copies the
 * resulting .fvu output into a submission folder.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.IO;
using System.Reflection;
using System.Linq;
using eTDSWizard.InitialLoadConfigFile;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        bool blnCHContainsC3Mode = false;
        bool blnCHContains1C5N1C3Mode = false;
        /// <summary>
        /// Config lookup runs here, so a bad product, form, year or quarter combination fails at
        /// construction. It fails before any data is supplied. strQuarter is later used as a column
        /// name in the table config, not as a value.
        /// </summary>
        public CreateeTDSFile(string strProductName, string strAppPath, string strFinYear, string strFormNo, string strQuarter, string strGetJavapath)
        {
            this.strProductName = strProductName;
            this.strAppPath = strAppPath;
            this.strFinYear = strFinYear;
            this.strFormNo = strFormNo;
            this.strQuarter = strQuarter;
            this.strGetJavaPath = strGetJavapath;
            GetTableConfigAllFields();
        }

        string strProductName;
        string strFormNo;
        string strFinYear;
        string strTableConfigName;
        string strValidJARConfigName;
        string strQuarter;
        string strAppPath;
        string strGetJavaPath;
        DataTable dtConfigFiltered;
        /// <summary>
        /// Set only by CreateFinalTextFile, and it must be set before
        /// GetFinalTextDumpToCreateTextFile runs, which reads it on every row.
        /// </summary>
        DataSet dsFinalData;
        /// <summary>
        /// Resolves the table-config and JAR-config file names from MasterConfig.xml, then loads
        /// that table config into dtConfigFiltered.
        /// </summary>
        private void GetTableConfigAllFields()
        {
            LoadConfigFiles objLoadConfigFiles = new LoadConfigFiles();
            using (DataTable dtMasterConfig = objLoadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
            {
                // SingleOrDefault yields null when no active row matches and throws when the
                // matching rows give more than one distinct name. Distinct lets duplicate rows
                // that carry the same name pass.
                strTableConfigName = (from s in dtMasterConfig.AsEnumerable()
                                      where s.Field<string>("ProductName") == strProductName &&
                                      s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                      select s.Field<string>("TableConfigName")).Distinct().SingleOrDefault();

                strValidJARConfigName = (from s in dtMasterConfig.AsEnumerable()
                                         where s.Field<string>("ProductName") == strProductName &&
                                         s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                         select s.Field<string>("ValidJARConfigNAme")).Distinct().SingleOrDefault();
            }
            // If strTableConfigName came back null because nothing matched, the failure surfaces
            // from this load.
            using (DataTable dtConfigFile = objLoadConfigFiles.LoadingConfigFiles(strTableConfigName))
            {
                try
                {
                    //The sequence of tables names must be maintained.
                    dtConfigFiltered = dtConfigFile.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo
                                   && s.Field<string>(strQuarter) == "Y" && s.Field<string>("IsDependentTable") == "N")
                                   .OrderBy(s => s.Field<string>("SequenceNo")).CopyToDataTable<DataRow>();
                }
                catch (Exception ex)
                {
                    // Only the message survives the rethrow; the original exception type and stack
                    // trace are dropped, and the same pattern repeats in the other catch blocks.
                    eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Flattens dsFinalData into text, one record per line. The first column of every table is
        /// replaced by a running record number shared across all tables. For example, with
        /// separator "^" and a row {x, A, B}, record 5 becomes "5^A^B".
        /// </summary>
        private StringBuilder GetFinalTextDumpToCreateTextFile(string strSeparator)
        {
            int intRowIndex;
            StringBuilder finalStringTestDump = new StringBuilder();
            int i, j;
            int intOverAllRecordCount = 0; ;
            try
            {
                for (i = 0; i <= dtConfigFiltered.Rows.Count - 1; i++)
                {
                    // RepeatWithChildTable and FK are parallel comma lists: the child table at
                    // position n is matched on the FK column at position n. An empty
                    // RepeatWithChildTable splits to a single empty entry, but that case is sent
                    // to the else branch below.
                    string strTableName = dtConfigFiltered.Rows[i]["TableName"].ToString();
                    string strRepeatWithChildTable = dtConfigFiltered.Rows[i]["RepeatWithChildTable"].ToString();
                    string strPK = dtConfigFiltered.Rows[i]["PK"].ToString();
                    string strFK = dtConfigFiltered.Rows[i]["FK"].ToString();
                    string[] strArrRepeatWithChildTable = strRepeatWithChildTable.Split(',');
                    string[] strArrFK = strFK.Split(',');

                    // dsFinalData must contain a table with each configured name; a missing one
                    // throws here and is reported through the catch.
                    for (intRowIndex = 0; intRowIndex <= dsFinalData.Tables[strTableName].Rows.Count - 1; intRowIndex++)
                    {
                        intOverAllRecordCount += 1;
                        for (j = 0; j <= dsFinalData.Tables[strTableName].Columns.Count - 1; j++)//This column count can never been 0.
                        {
                            if (j == 0)
                                finalStringTestDump.Append(intOverAllRecordCount);
                            else
                                finalStringTestDump.Append(strSeparator + dsFinalData.Tables[strTableName].Rows[intRowIndex][j].ToString());
                        }
                        // For a parent with children, each matching child row is written on its
                        // own line directly after the parent. The child rows continue the same
                        // counter, so parent 3 with two children gives records 3, 4, 5.
                        if (strRepeatWithChildTable != "")
                        {
                            int intRepeatEachChildTableIndex = 0;
                            for (intRepeatEachChildTableIndex = 0; intRepeatEachChildTableIndex <= strArrRepeatWithChildTable.Count() - 1; intRepeatEachChildTableIndex++)
                            {
                                // Always reads the first row of the second table in the DataSet
                                // for FY, FormNumber and Period. The first four characters of FY
                                // must parse as a year.
                                string strFY = dsFinalData.Tables[1].Rows[0]["FY"].ToString();
                                // Only for form 24Q, quarter Q4, from year 2013 on, a child table
                                // absent from the DataSet stops the child loop for this parent.
                                // The remaining child tables in the list are skipped too. In other
                                // cases a missing child table throws.
                                if (dsFinalData.Tables[1].Rows[0]["FormNumber"].ToString() == "24Q" && dsFinalData.Tables[1].Rows[0]["Period"].ToString() == "Q4" && Int16.Parse(strFY.Substring(0, 4)) >= 2013)
                                {
                                    if (!dsFinalData.Tables.Contains(strArrRepeatWithChildTable[intRepeatEachChildTableIndex].ToString()))
                                    {
                                        break;
                                    }
                                }
                                DataTable dtRepeatTableChild;
                                try
                                {
                                    // Matches child rows whose FK value, read as a string, equals
                                    // the parent's PK value converted to text.
                                    dtRepeatTableChild = dsFinalData.Tables[strArrRepeatWithChildTable[intRepeatEachChildTableIndex]].AsEnumerable().Where(s => s.Field<string>(strArrFK[intRepeatEachChildTableIndex])
                                       == dsFinalData.Tables[strTableName].Rows[intRowIndex][strPK].ToString()).CopyToDataTable<DataRow>();
                                }
                                catch (InvalidOperationException)
                                {
                                    dtRepeatTableChild = new DataTable();
                                }

                                int intRepeatTableRowIndex;
                                for (intRepeatTableRowIndex = 0; intRepeatTableRowIndex <= dtRepeatTableChild.Rows.Count - 1; intRepeatTableRowIndex++)
                                {
                                    finalStringTestDump.Append(Environment.NewLine);
                                    intOverAllRecordCount += 1;
                                    for (j = 0; j <= dtRepeatTableChild.Columns.Count - 1; j++)//This column count can never been 0.
                                    {
                                        if (j == 0)
                                            finalStringTestDump.Append(intOverAllRecordCount);
                                        else
                                            finalStringTestDump.Append(strSeparator + dtRepeatTableChild.Rows[intRepeatTableRowIndex][j].ToString());
                                    }
                                }


                            }
                            // A line break follows every record except the last row of the last
                            // configured table, so the text has no trailing newline.
                            if (!(intRowIndex == dsFinalData.Tables[strTableName].Rows.Count - 1 && i == dtConfigFiltered.Rows.Count - 1))
                                finalStringTestDump.Append(Environment.NewLine);
                        }
                        else
                        {
                            if (!(intRowIndex == dsFinalData.Tables[strTableName].Rows.Count - 1 && i == dtConfigFiltered.Rows.Count - 1))
                                finalStringTestDump.Append(Environment.NewLine);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);
            }
            return finalStringTestDump;
        }
        /// <summary>
        /// Public entry point: the DataSet passed here becomes the source for the dump, so this
        /// must be called before anything else reads dsFinalData. It returns true with a success
        /// message, or rethrows after logging. strErrorMessage is not seen by the caller on the
        /// exception path.
        /// </summary>
        public bool CreateFinalTextFile(DataSet dsFinalData, string strSeparator, string strFilePath, string strFileName, out string strErrorMessage)
        {
            strErrorMessage = "";
            bool blnStatus;
            try
            {
                this.dsFinalData = dsFinalData;
                StringBuilder finalStringTestDump = GetFinalTextDumpToCreateTextFile(strSeparator);
                // Non-breaking spaces in the data are turned into ordinary spaces before writing.
                finalStringTestDump.Replace("\u00A0", " ");
                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }

                if (Directory.Exists(strFilePath))
                {

                    // Writes in chunks of 10,000,000 characters. For a dump of 25,000,000
                    // characters, the chunks start at 0, 10,000,000 and 20,000,000, and the last
                    // one is shrunk to 5,000,000.
                    int blockSize = 10000000;

                    for (int i = 0; i < finalStringTestDump.Length; i += blockSize)
                    {
                        if (finalStringTestDump.Length < (i + blockSize))
                        {
                            blockSize = finalStringTestDump.Length - i;
                        }
                        // AppendAllText adds to any existing file of the same name rather than
                        // replacing it. An empty dump writes nothing, and the method still reports
                        // success.
                        File.AppendAllText(Path.Combine(strFilePath, strFileName), finalStringTestDump.ToString(i, blockSize));
                    }
                    blnStatus = true;
                    strErrorMessage = "File successfully created";
                }
                else
                {
                    blnStatus = false;
                    strErrorMessage = "Path not exists :" + strFilePath;
                }
            }
            catch (Exception ex)
            {
                blnStatus = false;
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
                throw new Exception(ex.Message);
            }
            return blnStatus;
        }

        /// <summary>
        /// Runs the configured validator JAR on the text file through a generated batch file and
        /// waits for it to finish. A missing JAR or text file is reported only through
        /// strErrorMessage, with a normal return. Configuration and Java problems are thrown.
        /// </summary>
        public void ValidateWithJAR(string strTextFilePath, string strTextFileName, string strCSIFileName, out string strErrorMessage)
        {
            try
            {
                strErrorMessage = "";
                string strFilePath, strFileName, strVersion;

                LoadConfigFiles objLoadConfigFiles = new LoadConfigFiles();
                DataTable dtValidJARConfiguration = objLoadConfigFiles.LoadingConfigFiles(strValidJARConfigName);
                try
                {
                    // Picks the JAR row for this financial year. If none match, CopyToDataTable
                    // throws before the Rows.Count check is reached.
                    DataTable dtConfigFiltered = (from s in dtValidJARConfiguration.AsEnumerable()
                                                  where s.Field<string>("FinYear") == strFinYear
                                                  select s).CopyToDataTable<DataRow>();
                    if (dtConfigFiltered.Rows.Count > 0)
                    {
                        // "@AppPath" in the configured path is a placeholder replaced with the
                        // application folder.
                        strFilePath = dtConfigFiltered.Rows[0]["FilePath"].ToString().Replace("@AppPath", strAppPath);
                        strFileName = dtConfigFiltered.Rows[0]["FileName"].ToString();
                        strVersion = dtConfigFiltered.Rows[0]["Version"].ToString();
                    }
                    else
                    {
                        throw new Exception("Invalid Valid JAR Configuration.");
                    }
                    if (!File.Exists(Path.Combine(strFilePath, strFileName)))
                    {
                        strErrorMessage = strFileName + " file not found at location " + strFilePath;
                        return;
                    }
                    if (!File.Exists(Path.Combine(strTextFilePath, strTextFileName)))
                    {
                        strErrorMessage = strTextFileName + " file not found at location " + strTextFilePath;
                        return;
                    }
                    string strJavaCompiler = "";
                    // A Java folder passed to the constructor takes priority; otherwise
                    // GetJavaPath searches fixed install locations.
                    if (strGetJavaPath.ToString() == string.Empty)
                    {
                        strJavaCompiler = GetJavaPath();
                    }
                    else
                    {

                        strJavaCompiler = strGetJavaPath;
                    }
                    // When this specific javaw.exe exists, its folder replaces whatever was chosen
                    // above.
                    if (File.Exists(@"C:\Program Files\Zulu\zulu-17\bin\javaw.exe")) strJavaCompiler = @"C:\Program Files\Zulu\zulu-17\bin";
                    if (strJavaCompiler != "")
                    {


                        if (File.Exists(strAppPath + @"\ValidateFVU.bat"))
                        {
                            FileInfo info = new FileInfo(strAppPath + @"\ValidateFVU.bat");
                            // The batch file is overwritten on every call, so a read-only copy is
                            // refused with a clear message instead of an IO error.
                            if (info.IsReadOnly)
                            {
                                strErrorMessage = "ValidateFVU.bat file is in read only mode. Ensure this file is not open or not in read only mode.";
                                throw new Exception(strErrorMessage);
                            }
                        }
                        // The batch adds "." to CLASSPATH, which refers to this working directory,
                        // so the current directory is moved to the application folder first. This
                        // changes the process-wide current directory.
                        System.IO.Directory.SetCurrentDirectory(strAppPath);
                        StreamWriter objSW = new StreamWriter(strAppPath + @"\ValidateFVU.bat", false);
                        objSW.WriteLine("@echo off");

                        // The Java folder is put at the front of PATH, so the javaw found there
                        // runs ahead of any other on the machine.
                        objSW.WriteLine("set \"path=" + EscapeBatchValue(strJavaCompiler) + ";%path%\"");
                        objSW.WriteLine(@"set CLASSPATH=%CLASSPATH%;.;");
                        // The arguments passed to the JAR are as follows. It gets the text file,
                        // then Error.err and a .fvu output both placed beside the text file. The
                        // .fvu takes the text file's base name, so "R1.txt" gives "R1.fvu". After
                        // that come the literal "0", the configured version, the literal "1", the
                        // CSI file name and an empty final argument. Every value is wrapped in
                        // quotes after escaping.
                        objSW.WriteLine(@"javaw -jar " + "\"" + EscapeBatchValue(Path.Combine(strFilePath, strFileName)) + "\"" + " " + "\"" + EscapeBatchValue(Path.Combine(strTextFilePath, strTextFileName)) + "\"" + " " + "\"" + EscapeBatchValue(Path.Combine(strTextFilePath, "Error.err")) + "\"" + " " + "\"" + EscapeBatchValue(Path.Combine(strTextFilePath, Path.GetFileNameWithoutExtension(strTextFileName) + ".fvu")) + "\"" + " " + "\"" + "0" + "\"" + " " + "\"" + EscapeBatchValue(strVersion) + "\"" + " " + "\"" + "1" + "\"" + " " + "\"" + EscapeBatchValue(strCSIFileName) + "\"" + " " + "\"" + "\"");
                        objSW.Flush();
                        objSW.Close();

                        ProcessStartInfo startInfo = new ProcessStartInfo(strAppPath + @"\ValidateFVU.bat");
                        {
                            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            startInfo.CreateNoWindow = true;
                            using (Process proc = Process.Start(startInfo))
                            {
                                proc.StartInfo.CreateNoWindow = true;
                                // Blocks until the batch and the JAR exit; the exit code and
                                // output files are not inspected here.
                                proc.WaitForExit();
                                proc.Close();
                            }
                        }
                    }
                    else
                    {
                        strErrorMessage = " Required Java version (1.8) is not found.\n Please install java 8";
                        throw new Exception(strErrorMessage);
                    }
                }
                finally { if (dtValidJARConfiguration != null) ((IDisposable)dtValidJARConfiguration).Dispose(); }
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Prepares text for a quoted value inside a batch file. Double quotes are removed so they
        /// cannot end the quoting early. Percent signs are doubled so the batch does not expand
        /// them as variables; "C:\50%\a" becomes "C:\50%%\a". Null or empty input is returned as
        /// is.
        /// </summary>
        private static string EscapeBatchValue(string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
                return strValue;
            return strValue.Replace("\"", "").Replace("%", "%%");
        }

        /// <summary>
        /// Rebuilds the submission folder so it holds only the .fvu file. When the .fvu exists, the
        /// folder and all its contents are deleted, recreated and given a fresh copy, and the
        /// method returns true. When it does not exist, the folder is removed and the method
        /// returns false.
        /// </summary>
        public bool FileSubmissionFolder(string strTextFilePath, string strFVUFileName, string strFileSubmissionFolderPath)
        {
            bool blnStatus = false;
            if (File.Exists(Path.Combine(strTextFilePath, strFVUFileName)))
            {
                blnStatus = true;
                if (System.IO.Directory.Exists(strFileSubmissionFolderPath))
                {
                    System.IO.Directory.Delete(strFileSubmissionFolderPath, true);
                }
                if (!System.IO.Directory.Exists(strFileSubmissionFolderPath))
                {
                    System.IO.Directory.CreateDirectory(strFileSubmissionFolderPath);
                }
                System.IO.File.Copy(Path.Combine(strTextFilePath, strFVUFileName), Path.Combine(strFileSubmissionFolderPath, strFVUFileName), true);
            }
            else
            {
                blnStatus = false;
                if (System.IO.Directory.Exists(strFileSubmissionFolderPath))
                {
                    System.IO.Directory.Delete(strFileSubmissionFolderPath, true);
                }
            }
            return blnStatus;
        }
        /// <summary>
        /// Replaces each single character in strSpecChar with strReplaceChar throughout strData.
        /// With "a-b/c", "-/" and " ", the result is "a b c". An empty strSpecChar leaves the data
        /// unchanged.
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
        /// Returns true when at least one challan row has "N" in the book-entry column. When no row
        /// matches, CopyToDataTable throws InvalidOperationException, which is swallowed, and the
        /// result stays false.
        /// </summary>
        public bool CheckCSIMandatoryFromOltas(DataTable dtChallan, string strBookEntryColumnName, string strNilChallanColumnName)
        {
            bool blnCSIMandatory = false;
            try
            {
                DataTable dtBookEntryY = (from s in dtChallan.AsEnumerable()
                                          where s.Field<string>(strBookEntryColumnName) == "N"
                                          select s).CopyToDataTable();
                if (dtBookEntryY != null && dtBookEntryY.Rows.Count > 0)
                    blnCSIMandatory = true;
                else
                    blnCSIMandatory = false;
            }
            catch (InvalidOperationException)
            {

            }
            return blnCSIMandatory;
        }
        /// <summary>
        /// Returns false only when every challan row is exempt. A row is exempt when it has book
        /// entry "Y", or a nil challan with book entry "N" or empty. With 3 rows all exempt, the
        /// result is false; with 3 rows of which 2 are exempt, it is true. An empty table, or a
        /// table with no exempt rows, makes CopyToDataTable throw. That exception is swallowed, so
        /// those cases return true.
        /// </summary>
        public bool CheckCSIMandatory(DataTable dtChallan, string strBookEntryColumnName, string strNilChallanColumnName)
        {
            bool blnCSIMandatory = false;
            try
            {
                // Set before the queries so the swallowed exceptions below leave the result at
                // true.
                blnCSIMandatory = true;
                DataTable dtBookEntryNull = (from s in dtChallan.AsEnumerable()
                                             select s).CopyToDataTable();
                DataTable dtBookEntryNullNIlY = (from s in dtChallan.AsEnumerable()
                                                 where (s.Field<string>(strBookEntryColumnName) == "N" && s.Field<string>(strNilChallanColumnName) == "Y") ||
                                                 (s.Field<string>(strBookEntryColumnName) == "Y") ||
                                                 (s.Field<string>(strBookEntryColumnName) == "" && s.Field<string>(strNilChallanColumnName) == "Y")
                                                 select s).CopyToDataTable();
                if (dtBookEntryNullNIlY.Rows.Count > 0)
                {
                    if (dtBookEntryNull.Rows.Count == dtBookEntryNullNIlY.Rows.Count)
                    {
                        blnCSIMandatory = false;
                    }
                    else
                    {
                        blnCSIMandatory = true;
                    }
                }
                else
                {
                    blnCSIMandatory = true;
                }
            }
            catch (InvalidOperationException)
            {

            }
            return blnCSIMandatory;
        }
        /// <summary>
        /// Returns the bin folder of a Java runtime at a fixed Program Files location when its
        /// javaw.exe exists, otherwise an empty string. ValidateWithJAR treats an empty result as
        /// Java not found.
        /// </summary>
        private string GetJavaPath()
        {
            string strjavaPATH = "";
            if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
            {
                if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
                {
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin\\javaw.exe"))
                    {
                        strjavaPATH = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin";
                    }
                }
            }
            if (strjavaPATH == "")
            {
                if (System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
                {
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin\\javaw.exe"))
                    {
                        strjavaPATH = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin";
                    }
                }
            }
            return strjavaPATH;
        }
    }

}
