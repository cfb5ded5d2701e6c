using System;
using System.Drawing;
using System.Windows.Forms;

namespace eTDSWizard.WinForm
{
    /// <summary>
    /// Tells the user that the selected workbook is protected and cannot be read until its
    /// protection is removed. Shown by btnCreateeTds_Click before the workbook is opened.
    /// </summary>
    public class FrmProtectedExcel : Form
    {
        private Label lblMessage;
        private Button btnOK;

        public FrmProtectedExcel()
        {
            lblMessage = new Label();
            btnOK = new Button();
            SuspendLayout();

            lblMessage.Location = new Point(12, 12);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(416, 96);
            lblMessage.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblMessage.Text = "The selected Excel file is protected, so eTdsWizard cannot read it." + Environment.NewLine + Environment.NewLine +
                              "Remove the protection in Excel (Review > Unprotect Sheet for each sheet and Unprotect Workbook), save the file and create the eTds file again." + Environment.NewLine + Environment.NewLine +
                              "The file will now be opened.";

            btnOK.Location = new Point(342, 116);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(86, 30);
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);

            AcceptButton = btnOK;
            ClientSize = new Size(440, 158);
            Controls.Add(lblMessage);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmProtectedExcel";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "eTdsWizard - Protected Excel file";
            ResumeLayout(false);
        }

        /// <summary>
        /// OK ends the dialog; when the form is shown again without a dialog, OK closes it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
        }
    }
}
