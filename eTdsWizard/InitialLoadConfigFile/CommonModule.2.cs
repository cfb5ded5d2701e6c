/*
 * Records which Excel processes exist before the wizard starts its own Excel instance, so that its
 * process can later be found and killed, and also holds small helpers for COM release, file-lock
 * checks, column letters, date formatting and log appending. The Excel calls must run in order:
 * StoreExcelProcess before the wizard's Excel is created, GetExcelProcess after it is created, and
 * KillProcess when it should be ended. The snapshot list lives on the instance, so the first two
 * calls must use the same CommonModule object, while the chosen process id is static and shared by
 * every instance. Errors in the process and COM helpers are written to the log rather than thrown.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Collections;
namespace eTDSWizard.InitialLoadConfigFile
{
    public class CommonModule
    {
        /// <summary>
        /// Process ids taken by the latest StoreExcelProcess call, stored as boxed ints so that
        /// Contains compares them by value.
        /// </summary>
        public ArrayList aryExcel = new ArrayList();
        /// <summary>
        /// Id of the Excel process picked by GetExcelProcess, held as a string; it is not cleared
        /// when no new process is found, so it keeps any earlier value.
        /// </summary>
        public static string strProcessID;
        #region Store Excel Process
        /****'This is used to check Already running Excel Process
        '      If the Already running Excel Process is terminated,At that time
        '      'GetExcelProcess ' That Excel Process is terminated.But eTDSWizard Excel Object is not terminated
        '     'KillProcess Function is Terminate Excel Object of eTDSWizard ApplicaTION  (or)
        '     'GetExcelProcess Function is Returned Process ID Exception/Error Case is System Define***/
        public void StoreExcelProcess()
        {
            Process[] p = null;
            Process ep = null;
            // Cleared first so that each call takes a fresh snapshot instead of adding to an old
            // one.
            aryExcel.Clear();
            try
            {
                p = System.Diagnostics.Process.GetProcessesByName("Excel");
                foreach (Process ep_loopVariable in p)
                {
                    ep = ep_loopVariable;
                    aryExcel.Add(ep.Id);
                }
            }
            catch (System.Exception e)
            {
                // On failure the error is only logged, and the list keeps whatever ids were added
                // before the exception.
                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " + MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodInfo.GetCurrentMethod().Name.ToString() + "()");
            }
        }
        /// <summary>
        /// Takes the first running Excel process whose id is not in the snapshot and treats it as
        /// the one the wizard started.
        /// </summary>
        public void GetExcelProcess()
        {
            Process[] p = null;
            Process ep = null;
            try
            {
                p = System.Diagnostics.Process.GetProcessesByName("Excel");
                foreach (Process ep_loopVariable in p)
                {
                    ep = ep_loopVariable;
                    if (!aryExcel.Contains(ep.Id))
                    {
                        strProcessID = ep.Id.ToString();
                        // The loop stops at the first new id, so if several Excel processes
                        // started after the snapshot only one is recorded.
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " + MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodInfo.GetCurrentMethod().Name.ToString() + "()");
            }
        }
        /// <summary>
        /// Kills only the process whose id matches strProcessID; when strProcessID is null or no
        /// longer running, nothing is killed.
        /// </summary>
        public void KillProcess()
        {
            Process[] p = null;
            Process ep = null;
            try
            {
                p = System.Diagnostics.Process.GetProcessesByName("Excel");
                foreach (Process ep_loopVariable in p)
                {
                    ep = ep_loopVariable;
                    if ((strProcessID == ep.Id.ToString()))
                    {
                        ep.Kill();
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " + MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodInfo.GetCurrentMethod().Name.ToString() + "()");
            }
        }
        #endregion //Store Excel Process
        #region Release Object
        /// <summary>
        /// Releases a COM reference, such as an Excel interop object, and then forces a garbage
        /// collection.
        /// </summary>
        public void releaseObject(object obj)
        {
            
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (System.Exception e)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " + MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                obj = null;
            }
            finally
            {
                // Placed in finally so that the collection runs whether or not the release
                // succeeded.
                System.GC.Collect();
            }
        }
        #endregion

        #region FILE IN USE
        /// <summary>
        /// Reports true when the file cannot be opened, or when it opens without write access, and
        /// false otherwise.
        /// </summary>
        public bool FileInUse(string path)
        {
            FileStream f = null;
            try
            {
                // With FileMode.Open and the default read/write access, a file held by another
                // process raises an IOException.
                f = new FileStream(path, FileMode.Open);
                if ((f.CanWrite == false))
                {
                    f.Close();
                    return true;
                }
                f.Close();
                return false;
            }
            catch (System.IO.IOException e)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(e.Message + " " + MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                return true;
            }
        }
        #endregion

        #region Get Excel Column Name From Column Number
        /// <summary>
        /// Turns a 1-based column number into its letters: 28 gives truncate(28/26)=1 and 28%26=2,
        /// so "A"+"B" = "AB"; 26 gives "Z"; 52 gives "AZ".
        /// </summary>
        public string getColumnName(double dblcolumnindex)
        {
            int i = 0;
            int intcolumnindex = 0;
            int colindex = 0;
            // Parsing the double's text yields the number only for whole values, such as 28
            // printed as "28".
            int.TryParse(dblcolumnindex.ToString(), out colindex);
            double val;
            string c1 = null;
            string c2 = null;
            val = System.Math.Truncate(dblcolumnindex / 26);
            int.TryParse(val.ToString(), out intcolumnindex);
            i = (colindex) % 26;
            if ((intcolumnindex > 0))
            {
                c1 = ((char)(intcolumnindex + 64)).ToString();
            }
            else
            {
                c1 = "";
            }
            if ((i > 0))
            {
                c2 = ((char)(i + 64)).ToString();
            }
            else
            {
                c2 = "";
            }
            // For an exact multiple of 26 the last letter is Z and the first letter moves back by
            // one: 52 gives quotient 2, so "B" becomes "A" and the result is "AZ".
            if ((intcolumnindex > 0) && i == 0)
            {
                c2 = ((char)('Z')).ToString();
                c1 = ("");
                if (intcolumnindex > 1)
                {
                    c1 = ((char)((intcolumnindex - 1) + 64)).ToString();
                }
            }
            return (c1 + c2);
        }
        /// <summary>
        /// Turns an eight-character ddMMyyyy string into dd/MM/yyyy; input of any other length
        /// gives an empty string.
        /// </summary>
        public string GetDateWithSeparator(string strValue)
        {
            string strDD, strMM, strYYYY, strDate = "";
            if ((strValue.Length == 8))
            {
                strDD = strValue.Substring(0, 2);
                strMM = strValue.Substring(2, 2);
                strYYYY = strValue.Substring(4, 4);
                strDate = strDD + "/" + strMM + "/" + strYYYY;
            }
            return (strDate);
        }
        #endregion Get Excel Column Name From Column Number

        #region Generate Import and Validation Log
        /// <summary>
        /// Appends one line to the named file and creates the file if it does not exist.
        /// </summary>
        public void GenerateLog(string strLogFileName, string strData)
        {
            StreamWriter _logWriter = new StreamWriter(strLogFileName, true);
            _logWriter.WriteLine(strData);
            _logWriter.Flush();
            _logWriter.Close();
        }
        #endregion
    }
}
