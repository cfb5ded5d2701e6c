/*
 * Shows a small modal box that runs the given action on the UI thread as soon as the box appears,
 * and then closes itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ETDSCorrection
{
    /// <summary>
    /// Modal "processing" box: runs the action once it is shown and closes when the action ends.
    /// </summary>
    public class frmProcessing : Form
    {
        private readonly Action action;

        public frmProcessing(Action action)
        {
            this.action = action;
            Label lblProcessing = new Label();
            lblProcessing.Text = "Processing, please wait...";
            lblProcessing.Dock = DockStyle.Fill;
            lblProcessing.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(lblProcessing);
            Text = "eTdsCorrection";
            ClientSize = new Size(300, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // With no control box, the box cannot be dismissed by the user; it closes only when
            // the action ends.
            ControlBox = false;
            Shown += frmProcessing_Shown;
        }

        private void frmProcessing_Shown(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // Lets the label and cursor repaint before the action blocks the UI thread.
            Application.DoEvents();
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller sees the box close exactly as it would
                // after success.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + GetType().FullName + " frmProcessing_Shown()");
            }
            finally
            {
                Cursor = Cursors.Default;
                Close();
            }
        }
    }
}
