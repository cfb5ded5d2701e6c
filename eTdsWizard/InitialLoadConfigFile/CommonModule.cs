/*
 * Records the ids of the Excel processes already running, later picks out the Excel process that
 * appeared after that snapshot, and can kill that one process and release COM objects. The
 * snapshot is kept per instance in aryExcel, but the chosen id is held in the static strProcessID.
 * So StoreExcelProcess and GetExcelProcess must run on the same instance, in that order, with
 * Excel launched between them, and before KillProcess. Smaller helpers check whether a file is
 * locked, turn column numbers into Excel column letters, format eight-character dates and append
 * lines to a log file.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.InitialLoadConfigFile
{
    public class CommonModule
    {
        /// <summary>
        /// Id of the Excel process found by GetExcelProcess, stored as text; because it is static,
        /// KillProcess on any instance reads it.
        /// </summary>
        public static string strProcessID;
        /// <summary>
        /// Boxed int ids of the Excel processes seen by the last StoreExcelProcess call.
        /// </summary>
        public ArrayList aryExcel = new ArrayList();

        #region Close Excel

        public void StoreExcelProcess()
        {
            Process[] allproc = null; Process proc = null;
            // Clearing first makes each call a fresh snapshot instead of adding to the previous
            // one.
            aryExcel.Clear();
            try
            {
                allproc = Process.GetProcessesByName("Excel");

                foreach (Process p in allproc)
                {
                    proc = p;
                    aryExcel.Add(proc.Id);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the exception message, declaring type and method name,
                // and then swallowed, so the caller keeps whatever ids were collected before the
                // failure.
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        public void GetExcelProcess()
        {
            Process[] allproc = null; Process proc = null;
            try
            {
                allproc = Process.GetProcessesByName("Excel");
                foreach (Process p in allproc)
                {
                    proc = p;

                    // The first running Excel whose id is not in the snapshot is taken as the new
                    // one; if none is new, strProcessID keeps its previous value.
                    if (!(aryExcel.Contains(proc.Id)))
                    {
                        strProcessID = proc.Id.ToString();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        public void KillProcess()
        {
            Process[] allproc = null; Process proc = null;

            try
            {
                allproc = Process.GetProcessesByName("Excel");
                foreach (Process p in allproc)
                {
                    proc = p;
                    // Matching is done on the id as text, so when strProcessID is null or refers
                    // to an exited process nothing matches and nothing is killed.
                    if (strProcessID == proc.Id.ToString())
                    {
                        proc.Kill();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }
        public void releaseObject(object obj)
        {
            try
            {
                // Decrements the runtime callable wrapper's reference count so Excel can exit once
                // all its COM objects are released; the forced GC.Collect in finally runs whether
                // or not this call succeeded.
                Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                obj = null;
            }
            finally
            {
                GC.Collect();
            }
        }
        #endregion
        public bool FileInUse(string path)
        {
            System.IO.FileStream fs = null;
            try
            {
                // The two-argument constructor asks for read-write access and shares only reading.
                // A file that another process holds open therefore fails here with an IOException,
                // and the method reports true. A missing file raises FileNotFoundException, which
                // is also an IOException, so it returns true as well.
                fs = new System.IO.FileStream(path, System.IO.FileMode.Open);
                if (!fs.CanWrite)
                {
                    fs.Close();
                    return true;//file is being used by another process
                }

                fs.Close();
                return false;
            }
            catch (System.IO.IOException ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                return true;
            }
        }

        /// <summary>
        /// Converts a 1-based column number to letters. For example, 28 gives quotient 1 and
        /// remainder 2, so "A" + "B" = "AB". Multiples of 26 take the branch below, so 26 gives "Z"
        /// and 52 gives "AZ". An input of 0 gives an empty string, and a fractional value fails the
        /// int parse, which leaves the remainder at 0.
        /// </summary>
        public string getColumnName(double dblcolumnindex)
        {
            int iColumnIndex1 = 0;
            int iColumnIndex2 = 0;
            int intValue;
            int.TryParse(dblcolumnindex.ToString(), out intValue);
            double dblQuotient;
            string strQuitdel = null;
            string strRemainder = null;
            dblQuotient = Math.Truncate(dblcolumnindex / 26);
            int.TryParse(dblQuotient.ToString(), out iColumnIndex2);
            iColumnIndex1 = intValue % 26;
            if (iColumnIndex2 > 0)
            {
                strQuitdel = ((char)(iColumnIndex2 + 64)).ToString();
            }
            else
            {
                strQuitdel = "";
            }
            if (iColumnIndex1 > 0)
            {
                strRemainder = ((char)(iColumnIndex1 + 64)).ToString();
            }
            else
            {
                strRemainder = "";
            }
            // A zero remainder means the last letter is Z and the leading letter steps back by
            // one, because Excel column letters have no zero digit.
            if (iColumnIndex2 > 0 & iColumnIndex1 == 0)
            {
                strRemainder = 'Z'.ToString();
                strQuitdel = "";
                if (iColumnIndex2 > 1)
                {
                    strQuitdel = ((char)((iColumnIndex2 - 1) + 64)).ToString();
                }
            }
            return (strQuitdel + strRemainder);
        }
        /// <summary>
        /// Get Date With Separator
        /// </summary>
        /// <param name="strValue">String Value</param>
        /// <returns>Return   Date With Separator</returns>
        public string GetDateWithSeparator(string strValue)
        {
            string strFirst, strSecond, strThird;
            string strReturnDate = "";
            // Only input of exactly eight characters is split 2/2/4, so "12345678" becomes
            // "12/34/5678". Any other length returns an empty string, and null throws at Length.
            if (strValue.Length == 8)
            {
                strFirst = strValue.Substring(0, 2);
                strSecond = strValue.Substring(2, 2);
                strThird = strValue.Substring(4, 4);
                strReturnDate = strFirst + "/" + strSecond + "/" + strThird;
            }

            return strReturnDate;
        }

        public void GenerateLog(string strLogFileName, string strData)
        {
            // Opens the file in append mode, creating it if it is missing, and writes one line per
            // call.
            System.IO.StreamWriter objWriter = new System.IO.StreamWriter(strLogFileName, true);
            objWriter.WriteLine(strData);
            objWriter.Flush();
            objWriter.Close();
        }
    }
}
