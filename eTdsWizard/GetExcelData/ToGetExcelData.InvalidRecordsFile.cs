/*
 * Writes each item of a dynamically typed sequence, one per line under a header line, into a text
 * file beside the application executable, then opens that file for the user. Exceptions raised
 * while writing are logged by their message and not rethrown. The open step runs in the finally
 * block whenever the file path has been set.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    { 
        /// <summary>
        /// To Create Text File To Display List Of Duplicate Record
        /// </summary>
        /// <param name="lstOfDuplicateRecord"></param>
        private void CreateTextFileWithInvalidRecord(dynamic lstOfDuplicateRecord)
        {
            // This stays empty until the path is assigned after the first write. The finally block
            // opens the file only when it holds a path, so a failure before that point skips
            // opening, while a later failure still opens whatever was written.
            string FullPathOfTextFile = string.Empty;
            try
            {
                string sSavePath = Application.StartupPath+"\\InvalidRecord.txt";
                TextWriter writeText = new StreamWriter(sSavePath);
                if (!File.Exists(sSavePath)) File.Create(sSavePath);
                writeText.Write(System.DateTime.Now);
                writeText.Close();

                /* ****Write the data in file and We will open the file automatically********
                 *                                                                         */
                FullPathOfTextFile = sSavePath;
                StreamWriter objWriteDuplicateData = new StreamWriter(FullPathOfTextFile);
                System.Text.StringBuilder Sb = new System.Text.StringBuilder();
                Sb.Append("---------------------List Of Invalid Record---------------------------");
                    // Items are appended through dynamic binding, so each line's text comes from
                    // the item's own runtime ToString. An empty sequence leaves only the header.
                    foreach (dynamic itemInDuplicate in lstOfDuplicateRecord)
                    {
                        Sb.Append(Environment.NewLine);
                        Sb.Append(itemInDuplicate);
                    }

                objWriteDuplicateData.WriteLine(Sb.ToString());
                objWriteDuplicateData.Close();
            }
            catch (Exception ex)
            {
                // Only the message is kept. The stack trace is dropped and the caller gets no
                // error.
                Logger.WriteLog(ex.Message);
            }
            finally
            {
                if (!string.IsNullOrEmpty(FullPathOfTextFile))
                {
                    //To Open TextFile Automamtically
                    using (Process prc = new Process())
                    {
                        // The file path, not an executable, is started, so the text file opens in
                        // whatever program the system associates with it.
                        prc.StartInfo.FileName = FullPathOfTextFile;
                        prc.Start();
                    }
                }
            }
        }

    }
}
