using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {
        #region "Log and Licence tabs"

        /// <summary>
        /// The Log tab lists the success log each time it is shown; the Licence tab shows the
        /// licence file's details, or asks for the product key when there is no licence file.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tbLog)
                LoadLogs();
            else if (tabControl1.SelectedTab == tbLicense)
                ReadLicense();
        }

        /// <summary>
        /// Fills dgLogs from the success log that btnValidateeTds_Click appends to, one line per
        /// validated eTDS file: date, company, TAN, financial year, form no and quarter.
        /// </summary>
        private void LoadLogs()
        {
            DataTable dtLogs = new DataTable("Logs");
            foreach (string strColumn in new[] { "Date", "Company", "TAN", "Financial Year", "Form No", "Quarter" })
                dtLogs.Columns.Add(strColumn);

            try
            {
                // Opened without a File.Exists check: under Mono a C:\eTdsWizard path is found
                // when it is opened, not when it is checked. No file means no line yet.
                using (StreamReader sr = new StreamReader(strApplicationPath + "\\Interop.eTdsSuccess.dll"))
                {
                    string strLine;
                    while ((strLine = sr.ReadLine()) != null)
                    {
                        if (strLine.Trim() == "")
                            continue;

                        string[] strValues = strLine.Split(',');
                        DataRow dr = dtLogs.NewRow();
                        for (int i = 0; i < strValues.Length && i < dtLogs.Columns.Count; i++)
                            dr[i] = strValues[i];
                        dtLogs.Rows.Add(dr);
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }

            dgLogs.DataSource = dtLogs;
            lblTotatLogCount.Text = dtLogs.Rows.Count.ToString();
        }

        #endregion
    }
}
