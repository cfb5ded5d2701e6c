/*
 * Shows a small modal wait box with a moving marquee bar and runs the given action on a
 * thread-pool thread once the box is on screen. When the action ends or throws, the handler
 * resumes on the UI thread, logs and shows any exception message, and then closes the box. A
 * caller using ShowDialog therefore stays blocked until the action has finished.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace eTDSWizard.WinForm
{
    /// <summary>
    /// Modal "please wait" box: runs the given download while it is shown and closes when it
    /// ends. A failure is shown to the user.
    /// </summary>
    public class frmDownload : Form
    {
        private readonly Action downloadAction;
        private Label lblMessage;
        private ProgressBar pbDownload;

        public frmDownload(Action action)
        {
            downloadAction = action;

            lblMessage = new Label();
            pbDownload = new ProgressBar();
            SuspendLayout();

            lblMessage.Location = new Point(12, 12);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(336, 20);
            lblMessage.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblMessage.Text = "Downloading, please wait...";

            pbDownload.Location = new Point(12, 40);
            pbDownload.Name = "pbDownload";
            pbDownload.Size = new Size(336, 20);
            // Marquee style animates without a value, because an Action gives no progress to
            // report.
            pbDownload.Style = ProgressBarStyle.Marquee;

            ClientSize = new Size(360, 74);
            Controls.Add(lblMessage);
            Controls.Add(pbDownload);
            // With no control box, the title bar offers no close button while the action runs.
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "frmDownload";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "eTdsWizard";
            ResumeLayout(false);

            // Work starts on Shown rather than in the constructor or Load, so the box is visible
            // before the action begins.
            Shown += new EventHandler(frmDownload_Shown);
        }

        private async void frmDownload_Shown(object sender, EventArgs e)
        {
            try
            {
                // With a null action nothing runs, and the box closes as soon as it appears.
                if (downloadAction != null)
                    await Task.Run(downloadAction);
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " eTDSWizard.WinForm.frmDownload frmDownload_Shown()");
                MessageBox.Show(this, ex.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Close();
        }
    }
}
