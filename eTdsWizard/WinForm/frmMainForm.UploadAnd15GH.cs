/*
 * Starts helper programs from form buttons and lets the user pick an Excel file. The upload button
 * runs FVUUpload.exe from the application folder with the TAN as its argument, and waits for it to
 * close; if the program is missing, an error message is shown instead. The browse button shows a
 * file dialog limited to .xls files and puts the chosen path into the text box. Another button
 * starts an external wizard and passes the demo flag as text.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {

        private void btnUploadFVUFile_Click(object sender, EventArgs e)
        {
            string strFVUUploadFilePath = strApplicationPath + @"\FVUUpload.exe";
            if (System.IO.File.Exists(strFVUUploadFilePath))
            {
                using (System.Diagnostics.Process P = new System.Diagnostics.Process())
                {

                    P.StartInfo.FileName = strFVUUploadFilePath;
                    P.StartInfo.Arguments = this.strTAN;
                    P.Start();
                    // WaitForExit blocks the UI thread, so the form does not respond until the
                    // uploader closes; the using block then releases the process handle.
                    P.WaitForExit();
                }
            }
            else
            {
                MessageBox.Show("FVUUpload application is not installed on your machine.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void cmbAY_SelectedIndexChanged(object sender, EventArgs e)
        {

        }


        private void btnBrowseExcelFile_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog objOpenFileDialog = new OpenFileDialog())
                {
                    // The filter takes the form "label|pattern", so only files ending in .xls are
                    // listed.
                    objOpenFileDialog.Filter = SelectExcelSheetForXML();
                    // This runs only when a file is confirmed, so cancelling keeps the current path.
                    if (objOpenFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        txtExcelFilePath.Text = objOpenFileDialog.FileName;
                    }
                }
            }
            catch (Exception exError)
            {
                // Errors here use an empty caption, not strMessageboxHeading.
                MessageBox.Show(exError.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private String SelectExcelSheetForXML()
        {
            string filter = "Excel File (*.xls)|*.xls";
            return filter;
        }

        private void btn15GH_Click_1(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(System.IO.Path.Combine(strApplicationPath, @"C:\ITRWizard2122\ITRWizard.exe")))
            {
                // Unlike the upload button, this call does not wait. The flag is passed as "True"
                // or "False", and if the file is missing nothing happens.
                System.Diagnostics.Process.Start(System.IO.Path.Combine(strApplicationPath, @"C:\ITRWizard2122\ITRWizard.exe"), Program.blnIsDemoVersion.ToString());
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer added none, so this check prevents a null
            // dereference.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
