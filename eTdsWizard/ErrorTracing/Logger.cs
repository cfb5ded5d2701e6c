using System;
using System.IO;

namespace eTdsWizard.ErrorTracing
{
    /// <summary>
    /// Error log of every part: each call appends one dated line to ErrorLog.txt beside the program.
    /// </summary>
    public static class Logger
    {
        public static string strLogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");

        public static void WriteLog(string strMessage)
        {
            try
            {
                lock (strLogFile)
                {
                    File.AppendAllText(strLogFile, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " " + strMessage + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // The log must never stop the job that reports an error.
            }
        }
    }
}
