/*
 * Part of the main Windows Forms window that handles start-up lists, saved settings, external
 * utilities, printing and licensing. Settings are restored from XML files in the application
 * folder through a DataSet, with ParameterText and ParameterFlag handling columns that older files
 * lack, and the save handlers write the same column names back. The paper-print option handlers
 * store the chosen option's product in strProductName, which the year and form lists then read.
 * The TRACES and estimation-slip exports check their inputs in a fixed order before calling the
 * Excel reader and the print module. Activation and surrender ask the licence server first, and
 * only then change the licence file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eTDSWizard.GetExcelData;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {
        #region "Start-up helpers"

        /// <summary>
        /// Fills the TRACES tab lists: the years as yyyy-yyyy (the form that the TRACES file checks
        /// compare with), the quarters, and the estimation-slip years as MasterConfig holds them.
        /// </summary>
        private void LoadTracesYear()
        {
            try
            {
                // Clearing all three lists first lets the method run again without doubling
                // entries. The quarters are added before the MasterConfig check, so they are
                // listed even when the config has no such table.
                cmbFYTraces.Items.Clear();
                cmbTracesQuarter.Items.Clear();
                cmbEstFY.Items.Clear();
                cmbTracesQuarter.Items.AddRange(new object[] { "Q1", "Q2", "Q3", "Q4" });

                // Without a MasterConfig table there are no years to list, so both year lists stay
                // empty and only Q1 to Q4 are offered.
                if (!dsConfig.Tables.Contains("MasterConfig"))
                    return;

                IEnumerable<string> finYears = LaodFinYear(strProductName);
                if (finYears != null)
                {
                    // Only seven-character entries in the short form are converted, and entries of
                    // any other length are skipped. Each entry added is therefore nine characters
                    // long, the yyyy-yyyy form.
                    foreach (string f in finYears)
                    {
                        // "2023-24" becomes "2023-2024".
                        if (f.Length == 7)
                            cmbFYTraces.Items.Add(f.Substring(0, 5) + f.Substring(0, 2) + f.Substring(5, 2));
                    }
                }

                // Estimation-slip years come from the PrintModule rows, not from strProductName.
                // They are added unchanged in the short form that cmbEstFY_SelectedIndexChanged
                // splits into an assessment year.
                IEnumerable<string> estYears = LaodFinYear("PrintModule");
                if (estYears != null)
                {
                    foreach (string f in estYears)
                        cmbEstFY.Items.Add(f);
                }
                // Nothing is preselected, so the user must choose a year and quarter before an
                // export can pass its checks.
                cmbFYTraces.SelectedIndex = -1;
                cmbTracesQuarter.SelectedIndex = -1;
                cmbEstFY.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                // An exception anywhere in the block is only logged, and the lists keep whatever
                // was added before it.
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Reads the settings that btnParameterUpdate_Click saves in Parameters.xml back into the
        /// Parameters tab. Without the file the defaults stay.
        /// </summary>
        private void ReadParameters()
        {
            try
            {
                using (DataSet ds = new DataSet())
                {
                    // Read without a File.Exists check: under Mono the C:\eTdsWizard path is found
                    // when it is opened, not when it is checked.
                    try
                    {
                        // Only a missing file or folder ends quietly here. Any other read error,
                        // such as malformed XML, reaches the outer catch and is logged. In every
                        // case the controls keep their defaults.
                        ds.ReadXml(strParameterXML);
                    }
                    catch (FileNotFoundException)
                    {
                        return;
                    }
                    catch (DirectoryNotFoundException)
                    {
                        return;
                    }
                    // A file with no table, or with an empty first table, counts as no saved
                    // settings. Only the first row of the first table is used, and any further
                    // rows are ignored.
                    if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return;

                    DataRow dr = ds.Tables[0].Rows[0];
                    // Each value passes through ParameterText or ParameterFlag, so a column
                    // missing from an older file gives an empty path or an unchecked box instead
                    // of an exception.
                    txtAutoBackUpPath.Text = ParameterText(dr, "AutoBackUp");
                    chkVerifyPanITD.Checked = ParameterFlag(dr, "VerifyPAN");
                    chkListPanTRACES.Checked = ParameterFlag(dr, "ListPANName");
                    chkLateFees.Checked = ParameterFlag(dr, "LateFiling");
                    chkeTdsDNFSettingPopup.Checked = ParameterFlag(dr, "DNFSetting");
                    chk197CertValidation.Checked = ParameterFlag(dr, "Cert197Validate");
                    chkNetConnetion.Checked = ParameterFlag(dr, "NetConnetion");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// A column's text, or "" when an older file lacks the column.
        /// </summary>
        private static string ParameterText(DataRow dr, string strColumn)
        {
            // Checking the column first avoids the ArgumentException that the DataRow indexer
            // throws for an unknown column name. A column that exists but holds DBNull also gives
            // "", because DBNull converts to an empty string.
            if (!dr.Table.Columns.Contains(strColumn))
                return "";
            return dr[strColumn].ToString();
        }

        /// <summary>
        /// A True/False column; anything else counts as false.
        /// </summary>
        private static bool ParameterFlag(DataRow dr, string strColumn)
        {
            bool blnValue;
            // bool.TryParse ignores case and surrounding spaces, so "True", "true" and " TRUE "
            // give true. Values such as "1", "Yes" or "" fail to parse and give false, and a
            // parsed "False" is false through the &&.
            return bool.TryParse(ParameterText(dr, strColumn), out blnValue) && blnValue;
        }

        /// <summary>
        /// Fills the SMTP tab from SMTPDetails.xml in the application folder, when there is one.
        /// </summary>
        private void loadSMTPDetails()
        {
            try
            {
                // This is the same file that btnSaveSMTP_Click writes.
                string strSMTPFile = strApplicationPath + "\\SMTPDetails.xml";

                using (DataSet ds = new DataSet())
                {
                    // A missing file or folder raises FileNotFoundException or
                    // DirectoryNotFoundException. Both derive from IOException, so the first catch
                    // treats them as no saved settings.
                    ds.ReadXml(strSMTPFile);
                    if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return;

                    DataRow dr = ds.Tables[0].Rows[0];
                    txtSMTPServer.Text = ParameterText(dr, "SMTPServer");
                    txtPortNumber.Text = ParameterText(dr, "PortNumber");
                    txtUserName.Text = ParameterText(dr, "UserName");
                    txtPasswordSMTP.Text = ParameterText(dr, "Password");
                    txtSenderName.Text = ParameterText(dr, "SenderName");
                    txtSenderMailID.Text = ParameterText(dr, "SenderMailID");
                    txtCCTo.Text = ParameterText(dr, "CCTo");
                    // The box is checked only for a value that bool.TryParse reads as true, such
                    // as the "True" that btnSaveSMTP_Click writes from chkSSL.Checked.ToString().
                    chkSSL.Checked = ParameterFlag(dr, "SSL");
                }
            }
            catch (IOException)
            {
                // No settings saved yet (opened without a File.Exists check, as ReadParameters does).
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Saves the SMTP tab in SMTPDetails.xml with the columns loadSMTPDetails reads back.
        /// </summary>
        private void btnSaveSMTP_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dtSMTP = new DataTable("SMTPDetails");
                // These column names must match the ones loadSMTPDetails asks for. A column
                // renamed here would read back as an empty field.
                foreach (string strColumn in new[] { "SMTPServer", "PortNumber", "UserName", "Password", "SenderName", "SenderMailID", "CCTo", "SSL" })
                    dtSMTP.Columns.Add(strColumn);
                // The values are matched to columns by position, so their order must follow the
                // column array above: server, port, user, password, sender name, sender address,
                // CC, SSL.
                dtSMTP.Rows.Add(txtSMTPServer.Text, txtPortNumber.Text, txtUserName.Text, txtPasswordSMTP.Text, txtSenderName.Text, txtSenderMailID.Text, txtCCTo.Text, chkSSL.Checked.ToString());
                using (DataSet ds = new DataSet())
                {
                    ds.Tables.Add(dtSMTP);
                    // WriteXml replaces any earlier file, so only the latest single row is kept.
                    // Reading takes the first table by index, not by the table name.
                    ds.WriteXml(strApplicationPath + "\\SMTPDetails.xml");
                }
                MessageBox.Show("Updated successfully!!!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // A failed write, such as an unwritable folder, is reported in a message box, and
                // no success message is shown.
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// File that keeps the last signature position between runs.
        /// </summary>
        private string strSignPositionXML
        {
            // The path is rebuilt from strApplicationPath on every access, so it follows any
            // change to that field.
            get { return strApplicationPath + "\\SignPosition.xml"; }
        }

        /// <summary>
        /// Restores the signature position last used for signing: place, offsets and pages.
        /// </summary>
        private void LoadPostionDetails()
        {
            try
            {

                using (DataSet ds = new DataSet())
                {
                    // Without a saved file this raises an IOException subclass, which the catch
                    // below takes as no position saved yet. A file with no rows leaves the
                    // controls as they are.
                    ds.ReadXml(strSignPositionXML);
                    if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                        return;

                    DataRow dr = ds.Tables[0].Rows[0];
                    cmbSignatureAt.Text = ParameterText(dr, "SignatureAt");
                    txtHorizontal.Text = ParameterText(dr, "Horizontal");
                    txtVertical.Text = ParameterText(dr, "Vertical");
                    string strPages = ParameterText(dr, "Pages");
                    // Only the three values that CreatPositionPath writes select a page option.
                    // Any other text, including "", leaves the radio buttons unchanged.
                    if (strPages == "All")
                        optAllPages.Checked = true;
                    else if (strPages == "First")
                        obtFirstPage.Checked = true;
                    else if (strPages == "Last")
                        obtLastPage.Checked = true;
                }
            }
            catch (IOException)
            {
                // No position saved yet.
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Saves the signature position chosen for this signing run, for LoadPostionDetails.
        /// </summary>
        private void CreatPositionPath()
        {
            try
            {
                DataTable dtPosition = new DataTable("SignPosition");
                dtPosition.Columns.Add("SignatureAt");
                dtPosition.Columns.Add("Horizontal");
                dtPosition.Columns.Add("Vertical");
                dtPosition.Columns.Add("Pages");

                // Any state other than All or Last is saved as First. The stored value is
                // therefore always one that LoadPostionDetails recognises.
                string strPages = optAllPages.Checked ? "All" : (obtLastPage.Checked ? "Last" : "First");
                dtPosition.Rows.Add(cmbSignatureAt.Text, txtHorizontal.Text, txtVertical.Text, strPages);

                using (DataSet ds = new DataSet())
                {
                    ds.Tables.Add(dtPosition);
                    // Each save overwrites the previous file. A write failure is only logged and
                    // does not reach the caller.
                    ds.WriteXml(strSignPositionXML);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Newest FVU version configured for the year in the ValidJAR config rows (FinYear,
        /// Version); "" when the year has none.
        /// </summary>
        private string GetLatestFVUVersion(DataTable dtValidJAR, string strFinYear)
        {
            string strVersion = "";
            // A null table, or one without either column, returns "" instead of failing on the
            // column indexer.
            if (dtValidJAR == null || !dtValidJAR.Columns.Contains("FinYear") || !dtValidJAR.Columns.Contains("Version"))
                return strVersion;

            foreach (DataRow dr in dtValidJAR.Rows)
            {
                // The year is compared as exact text. For example, a row holding "2023-24" does
                // not match a call with "2023-2024".
                if (dr["FinYear"].ToString() != strFinYear)
                    continue;

                string strRowVersion = dr["Version"].ToString().Trim();
                if (strRowVersion == "")
                    continue;

                // The first non-empty version of the year is taken as it stands. Each later one
                // only replaces it if it compares higher.
                if (strVersion == "")
                {
                    strVersion = strRowVersion;
                    continue;
                }

                Version vRow, vBest;
                // Parsed versions compare field by field. For example, "1.2.10" beats "1.2.9",
                // even though the text "1.2.9" sorts higher ordinally.
                if (Version.TryParse(strRowVersion, out vRow) && Version.TryParse(strVersion, out vBest))
                {
                    if (vRow > vBest)
                        strVersion = strRowVersion;
                }
                else if (string.CompareOrdinal(strRowVersion, strVersion) > 0)
                {
                    // When either string is not something Version.TryParse accepts, such as "V8"
                    // or a bare "8" with no minor part, plain ordinal text order decides instead.
                    strVersion = strRowVersion;
                }
            }
            // Rows of other years and empty versions never change the result. When versions are
            // equal, the one found first is kept.
            return strVersion;
        }

        /// <summary>
        /// Runs the DNF scanner on the eTDS text file with the CSI file and the submitted date, and
        /// waits until it closes.
        /// </summary>
        private void ScanDNF(string strApplication, string strTextFilePath, string strCSIFile, string strSubmittedDate)
        {
            // Checking first gives a readable message in place of the exception Process.Start
            // would raise, and nothing is started.
            if (!File.Exists(strApplication))
            {
                MessageBox.Show("eTdsDNF application not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (Process proDNF = new Process())
            {
                proDNF.StartInfo.FileName = strApplication;
                // Each argument is wrapped in double quotes, so a path containing spaces reaches
                // the scanner as one argument. The order is text file, CSI file, then submitted
                // date.
                proDNF.StartInfo.Arguments = "\"" + strTextFilePath + "\" \"" + strCSIFile + "\" \"" + strSubmittedDate + "\"";
                proDNF.Start();
                // WaitForExit blocks the calling thread until the scanner closes, so the caller's
                // next step runs only after the scan has ended. Disposing the Process releases its
                // handle but does not stop a running program.
                proDNF.WaitForExit();
            }
        }

        #endregion

        #region "Read Files tab"

        /// <summary>
        /// Only the group of the chosen read option is enabled.
        /// </summary>
        private void EnableReadOptions()
        {
            // optReadFVU and optReadFVU1 share grpReadFVU, so that group stays enabled when either
            // one is selected.
            grpReadFVU.Enabled = optReadFVU.Checked || optReadFVU1.Checked;
            grpReadCorrection.Enabled = optReadCorrection.Checked;
            grpReadJusti.Enabled = optReadJusti.Checked;
        }

        /// <summary>
        /// Each of these handlers recomputes every group from the current checks, so the result
        /// does not depend on which button raised the event.
        /// </summary>
        private void optReadFVU_CheckedChanged(object sender, EventArgs e)
        {
            EnableReadOptions();
        }

        private void optReadCorrection_CheckedChanged(object sender, EventArgs e)
        {
            EnableReadOptions();
        }

        private void optReadJusti_CheckedChanged(object sender, EventArgs e)
        {
            EnableReadOptions();
        }

        /// <summary>
        /// Launches the Read Consolidated Utility (consolidated .tds file to Excel template).
        /// </summary>
        private void btnReadJustification_Click(object sender, EventArgs e)
        {
            // The path of this utility comes from a field, unlike the justification reader below.
            LaunchUtility(strReadFVUConsolPath, "Read Consolidated Utility");
        }

        /// <summary>
        /// Launches the TRACES utility that reads the downloaded justification report.
        /// </summary>
        private void cmdReadCorrection_Click(object sender, EventArgs e)
        {
            // The path is fixed beside the running executable through Application.StartupPath.
            LaunchUtility(Application.StartupPath + "\\ReadJustificationReport.exe", "Read Justification Report utility");
        }

        private void LaunchUtility(string strApplication, string strName)
        {
            try
            {
                if (File.Exists(strApplication))
                {
                    // The utility is started without arguments and without waiting, so the form
                    // stays usable while it runs.
                    Process.Start(strApplication);
                }
                else
                {
                    MessageBox.Show(strName + " not found (" + strApplication + ")", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Errors raised by the start itself, after the file was found, are shown to the
                // user.
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region "Parameters tab"

        private void txtAutoBackUpBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            // On Cancel the current path stays in the box.
            if (FBD.ShowDialog() == DialogResult.OK)
            {
                txtAutoBackUpPath.Text = FBD.SelectedPath;
            }
        }

        /// <summary>
        /// The per-PAN connectivity check applies only when PANs are verified with ITD.
        /// </summary>
        private void chkVerifyPanITD_CheckedChanged_1(object sender, EventArgs e)
        {
            // Hiding the box does not change whether it is checked.
            chkNetConnetion.Visible = chkVerifyPanITD.Checked;
        }

        #endregion

        #region "Correction tab"

        /// <summary>
        /// Starts the correction utility beside the program with the demo flag ("True"/"False"),
        /// which it needs as its first argument.
        /// </summary>
        private void btnCorrectionLaunch_Click(object sender, EventArgs e)
        {
            string strCorrectionApplication = Path.Combine(Application.StartupPath, "eTdsCorrection.exe");
            try
            {
                if (!File.Exists(strCorrectionApplication))
                {
                    MessageBox.Show(strCorrectionApplication + " application is missing", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The process is started without waiting. The demo flag is passed as its text
                // form, "True" or "False".
                Process.Start(strCorrectionApplication, Program.blnIsDemoVersion.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region "Print Forms - Paper Forms"

        /// <summary>
        /// Product whose MasterConfig rows serve the chosen paper-print option, as
        /// btnPaperReturn_Click picks it; the paper return and the challan read the eTDS workbook.
        /// </summary>
        private string PaperPrintProductName()
        {
            // The checks run in this order and the first checked option wins. Paper Return,
            // Annexure and Challan all reach the last line and use the eTdsWizard rows.
            if (optTDSStatement.Checked)
                return "PrintModuleForm16A";
            if (optForm27D.Checked)
                return "PrintModule27D";
            if (optForm1612BA.Checked)
                return "PrintModule";
            return "eTdsWizard";
        }

        /// <summary>
        /// Resets the paper-print selections for the chosen option: years of its product, the
        /// challan parameters only for Challan, and print date and template link only for Form16
        /// with 12BA, which needs no form number or quarter.
        /// </summary>
        private void SetControls()
        {
            // The option's product serves the form, quarter and section-code lists
            // (cmbFormNo1_SelectedIndexChanged reads strProductName); the other tabs set it back.
            strProductName = PaperPrintProductName();
            txtExcelPathPrint.Text = "";
            // The challan group is shown only for Challan and is left disabled here. Both challan
            // lists are unbound, so values from an earlier option do not carry over.
            grpChallanParameter.Visible = optChallan.Checked;
            grpChallanParameter.Enabled = false;
            cmbChallanNo.DataSource = null;
            cmbTDSCode.DataSource = null;

            bool blnForm1612BA = optForm1612BA.Checked;
            lnkForm16With12BATemplate.Visible = blnForm1612BA;
            lblPrintDate.Visible = blnForm1612BA;
            dtpPrintDate.Visible = blnForm1612BA;
            cmbFormNo1.Enabled = !blnForm1612BA;
            cmbQuarter1.Enabled = !blnForm1612BA;

            // Each DataSource is cleared before Items.Clear, because WinForms does not allow Items
            // to be changed while a data source is bound.
            cmbFormNo1.DataSource = null;
            cmbFormNo1.Items.Clear();
            cmbQuarter1.DataSource = null;
            cmbQuarter1.Items.Clear();
            txtAY1.Text = "";

            cmbFY1.DataSource = null;
            cmbFY1.Items.Clear();
            // Only the years of the chosen option's product are listed. Without MasterConfig the
            // year list stays empty.
            if (dsConfig.Tables.Contains("MasterConfig"))
            {
                IEnumerable<string> finYears = LaodFinYear(strProductName);
                if (finYears != null)
                {
                    foreach (string f in finYears)
                        cmbFY1.Items.Add(f);
                }
            }
            // With no year selected, the form list and assessment year are filled only after the
            // user picks a year.
            cmbFY1.SelectedIndex = -1;
        }

        /// <summary>
        /// CheckedChanged fires for the option being cleared as well as the one being set, so
        /// switching options can run SetControls twice. It reads only the current checks, so both
        /// runs give the same result.
        /// </summary>
        private void optPaperReturn_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void optPaperReturnAnnexure_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void optChallan_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void optTDSStatement_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void optForm1612BA_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        /// <summary>
        /// Fills the form numbers of the chosen year for the print option and shows the assessment
        /// year. The TCS statement needs no choice of form, so its form is selected.
        /// </summary>
        private void cmbFY1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When no year is chosen, the fields that depend on it are cleared, so no stale form
            // list stays bound.
            if (cmbFY1.SelectedIndex == -1 || cmbFY1.Text == "")
            {
                txtAY1.Text = "";
                cmbFormNo1.DataSource = null;
                return;
            }

            // Binding a data source selects its first item, so the index is reset to -1 to make
            // the user choose. Only Form 27D then gets its first form selected.
            cmbFormNo1.DataSource = LoadFormType(cmbFY1.Text.ToString(), strProductName);
            cmbFormNo1.SelectedIndex = -1;
            if (optForm27D.Checked && cmbFormNo1.Items.Count > 0)
                cmbFormNo1.SelectedIndex = 0;

            try
            {
                // For example, "2023-24" gives 2023 + 1 = 2024 and 24 + 1 = 25, which is written
                // as "2024-25". If the text is not in this form, the catch leaves the previous
                // assessment year in place.
                txtAY1.Text = (Convert.ToInt16(cmbFY1.Text.Substring(0, 4)) + 1).ToString() + "-" + (Convert.ToInt16(cmbFY1.Text.Substring(5, 2)) + 1).ToString("00");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the Form16 with 12BA Excel template of the chosen year.
        /// </summary>
        private void lnkForm16With12BATemplate_Click(object sender, EventArgs e)
        {
            if (cmbFY1.Text == "")
            {
                MessageBox.Show("Select Financial Year ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbFY1.Focus();
                return;
            }
            try
            {
                string strPath, strFile, strSample, strSampleFile, strNilSample, strNilSampleFile, strDesc;
                // blnXLSX is true only when the running product's code equals
                // Program.streTds1LacProductCode, and it is passed on to the template lookup.
                bool blnXLSX = Program.streTds1LacProductCode == Program.strCurrentApplicationProductCode;
                // The template is looked up under PrintModule and TracesForm16 with Q1 as a fixed
                // quarter. Of the outputs, only the folder and the file name are used here.
                loadConfigFiles.GetSampleAndTemplateName("PrintModule", strApplicationPath, dsConfig.Tables["MasterConfig"], blnXLSX, cmbFY1.Text, "TracesForm16", "Q1", out strPath, out strFile, out strSample, out strSampleFile, out strNilSample, out strNilSampleFile, out strDesc);

                if (File.Exists(Path.Combine(strPath, strFile)))
                    Process.Start(Path.Combine(strPath, strFile).Trim());
                else
                    MessageBox.Show(Path.Combine(strPath, strFile) + " File not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region "Print Forms - TRACES Forms"

        private void optTraces16_CheckedChanged(object sender, EventArgs e)
        {
            // There is no check of Checked here, so this runs when the option is cleared as well.
            // The groups are restored and EnableDisableTracesControl is called either way.
            this.groupBox12.Show();
            this.groupBox13.Show();
            this.groupBox32.Hide();
            EnableDisableTracesControl();
        }

        /// <summary>
        /// The estimation slip has its own inputs, shown over the TRACES selections.
        /// </summary>
        private void optSlip_CheckedChanged(object sender, EventArgs e)
        {
            // Acting only when set keeps the clearing event from hiding groupBox13 after another
            // option has shown it.
            if (!optSlip.Checked)
                return;
            this.groupBox12.Show();
            this.groupBox32.Show();
            this.groupBox32.BringToFront();
            this.groupBox13.Hide();
            // Clearing the file box means the export asks for a file again after switching to the
            // slip.
            txtEstimationSlip.Text = "";
        }

        private void btnBrowseZIPB_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "ZIP File (*.zip)|*.zip";
            // On Cancel the chosen ZIP path stays unchanged.
            if (ofd.ShowDialog() == DialogResult.OK)
                this.txtZIPFileB.Text = ofd.FileName;
        }

        private void btnBrowseExport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileImport = new OpenFileDialog();
            openFileImport.Filter = SelectExcelSheet();
            // The dialog result is not checked. After Cancel the FileName of this new dialog is
            // still empty, so the box is cleared and btnExport_Click then asks for a file.
            openFileImport.ShowDialog();
            this.txtEstimationSlip.Text = openFileImport.FileName;
        }

        /// <summary>
        /// Assessment year and months of the chosen estimation year.
        /// </summary>
        private void cmbEstFY_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbEstFY.SelectedIndex == -1 || cmbEstFY.Text == "")
            {
                txtEstAY.Text = "";
                cmbEstMonth.DataSource = null;
                return;
            }
            try
            {
                // For example, "2023-24" gives "2024-25". Text that cannot be split this way
                // clears the assessment year instead.
                txtEstAY.Text = (Convert.ToInt16(cmbEstFY.Text.Substring(0, 4)) + 1).ToString() + "-" + (Convert.ToInt16(cmbEstFY.Text.Substring(5, 2)) + 1).ToString("00");
            }
            catch
            {
                txtEstAY.Text = "";
            }
            // The months run April to March, in financial-year order. They are bound again for
            // each year and left unselected, so the user must pick one.
            cmbEstMonth.DataSource = new string[] { "April", "May", "June", "July", "August", "September", "October", "November", "December", "January", "February", "March" };
            cmbEstMonth.SelectedIndex = -1;
        }

        /// <summary>
        /// TDS estimation slip: reads the Form16 Excel file and exports the slips for the month.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // The checks run in order: year, file, month, then whether the file is in use. Each
            // failure returns before anything is read.
            if (cmbEstFY.Text == "")
            {
                MessageBox.Show("Select Financial Year ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbEstFY.Focus();
                return;
            }
            if (txtEstimationSlip.Text == "")
            {
                MessageBox.Show("Select Excel File", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (cmbEstMonth.Text == "")
            {
                MessageBox.Show("Select Month ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbEstMonth.Focus();
                return;
            }
            // A workbook that is in use is refused here, before the Excel reader runs.
            if (commonModule.FileInUse(txtEstimationSlip.Text))
            {
                MessageBox.Show("Selected Excel file is in use.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The button is re-enabled and the cursor restored in finally. This also happens
                // after the early return on a failed read, and after an exception.
                btnExport.Enabled = false;
                Cursor = Cursors.WaitCursor;

                // The slip always uses the PrintModule/TracesForm16 configuration with Q1 as its
                // quarter, whichever month is chosen.
                string strType = "PrintModule";
                string strKey = "TracesForm16";
                string strQuarter = "Q1";
                DataSet ds;
                Hashtable HashReturnData;
                string strError;

                ToGetExcelData objget = new ToGetExcelData();
                // blnErrMsgProtected is passed by ref, so the reader can change this form field,
                // and the change is kept for later calls.
                bool blnContentFound = objget.PutExcelDataIntoReqDatasetSchema_EstSlip(strType, cmbEstFY.Text, strKey, strQuarter, txtEstimationSlip.Text, cmbEstMonth.Text, out ds, out HashReturnData, out strError, ref blnErrMsgProtected);
                if (!blnContentFound)
                {
                    // An empty error text from the reader is replaced with a generic message, so
                    // the user always sees something.
                    if (strError == "")
                        strError = "Error Occured.";
                    MessageBox.Show(strError, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var objPrint = new eTDSWizard.PrintModule.Print(strApplicationPath);
                string exportFilePath;
                // The exported file's path comes back through exportFilePath, and it is opened
                // only if the user answers Yes.
                bool blnFlag = objPrint.GeneratingTracesForm1612BA_EstSlip(ds, strKey, strType, cmbEstFY.Text, strQuarter, txtEstAY.Text, "N", dtpExportDate.Text, cmbEstMonth.Text, out exportFilePath);
                if (blnFlag)
                {
                    if (DialogResult.Yes == MessageBox.Show("Successfully Exported. Do you want to open Path?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        Process.Start(exportFilePath);
                    }
                }
                else
                {
                    MessageBox.Show("Estimation slip could not be exported.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // A full garbage collection runs after every export attempt, whether it succeeded
                // or not.
                GC.Collect();
                btnExport.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Converts the TRACES zip files into PDFs: Form 16A and Form 27D with their converters,
        /// Form 16 with the Part-A zip and the 12BA Excel file.
        /// </summary>
        private void btnExportReport_Click(object sender, EventArgs e)
        {
            string strFY = cmbFYTraces.Text;
            // The TAN is trimmed and upper-cased before use, so its case in the box does not
            // matter.
            string strTANNo = txtTAN.Text.Trim().ToUpper();
            string strZIPFile = txtZIPFile.Text;

            if (!optTraces16A.Checked && !optTraces27D.Checked && !optTraces16.Checked)
            {
                MessageBox.Show("Select options for print", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (strFY == "")
            {
                MessageBox.Show("Select Financial Year ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbFYTraces.Focus();
                return;
            }
            if (strTANNo == "")
            {
                MessageBox.Show("Enter TAN No.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtTAN.Focus();
                return;
            }
            // Form 16 is exported without a quarter. The Excel file, and the check that it is not
            // in use, apply only to Form 16.
            if (!optTraces16.Checked && cmbTracesQuarter.Text == "")
            {
                MessageBox.Show("Select Quarter ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbTracesQuarter.Focus();
                return;
            }
            if (strZIPFile == "")
            {
                MessageBox.Show("Select TRACES ZIP File", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (optTraces16.Checked && txtTracesExcelFile.Text == "")
            {
                MessageBox.Show("Select Excel File", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (optTraces16.Checked && commonModule.FileInUse(txtTracesExcelFile.Text))
            {
                MessageBox.Show("Selected Excel file is in use.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                btnExportReport.Enabled = false;
                Cursor = Cursors.WaitCursor;
                // DoEvents lets the disabled button and the wait cursor repaint before the long
                // conversion starts.
                Application.DoEvents();

                var objPrint = new eTDSWizard.PrintModule.Print(strApplicationPath);
                string strError = "";
                bool blnFlag;

                if (optTraces16A.Checked)
                {
                    blnFlag = objPrint.GeneratingTracesForm16A(strZIPFile, strTANNo, strFY, chkFirstPage.Checked, "N", strTracesJARName, strMergeUtility, cmbTracesQuarter.Text, out strError);
                }
                else if (optTraces27D.Checked)
                {
                    // Form 27D uses the same converter method as Form 16A, but with its own JAR
                    // and with the first-page option always off.
                    blnFlag = objPrint.GeneratingTracesForm16A(strZIPFile, strTANNo, strFY, false, "N", strTraces27DJARName, strMergeUtility, cmbTracesQuarter.Text, out strError);
                }
                else
                {
                    // The Excel rows are kept under the MasterConfig year ("2023-24").
                    string strExcelYear = strFY.Length == 9 ? strFY.Substring(0, 5) + strFY.Substring(7, 2) : strFY;
                    DataSet ds;
                    Hashtable HashReturnData;
                    ToGetExcelData objget = new ToGetExcelData();
                    // The Form 16 data is read with the fixed PrintModule, TracesForm16 and Q1
                    // keys. A failed read returns at once, and finally still restores the button
                    // and cursor.
                    bool blnContentFound = objget.PutExcelDataIntoReqDatasetSchema("PrintModule", strExcelYear, "TracesForm16", "Q1", txtTracesExcelFile.Text, out ds, out HashReturnData, out strError, ref blnErrMsgProtected);
                    if (!blnContentFound)
                    {
                        if (strError == "")
                            strError = "Error Occured.";
                        MessageBox.Show(strError, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // This call passes only whether the second ZIP box has text, not that box's
                    // path.
                    blnFlag = objPrint.GeneratingForm16(ds, strZIPFile, strTANNo, strFY, chkFirstPage.Checked, txtZIPFileB.Text != "", chkgenerateonly12BA.Checked, "PrintModule", "TracesForm16", "Q1", txtTracesExcelFile.Text, "N", strTracesJARName, strMergeUtility, "", dtpPrintDateTraces.Text, out strError);
                }

                if (blnFlag)
                {
                    // The export folder is expected at the application path as TAN_year, for
                    // example "<TAN>_2023-2024". It is opened only if it exists, so a missing
                    // folder gives no error.
                    string strExportPath = strApplicationPath + "\\" + strTANNo + "_" + strFY;
                    if (DialogResult.Yes == MessageBox.Show("Successfully Exported. Do you want to open Path?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        if (Directory.Exists(strExportPath))
                            Process.Start(strExportPath);
                    }
                }
                else
                {
                    // An empty error text is replaced with a generic message, so a failure is
                    // never silent.
                    if (strError == "")
                        strError = "Error Occured.";
                    MessageBox.Show(strError, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                GC.Collect();
                btnExportReport.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows whether the Java that the TRACES converters run with is installed.
        /// </summary>
        private void btnCheckJava_Click(object sender, EventArgs e)
        {
            try
            {
                string strJavaPath = new eTDSWizard.PrintModule.Print(strApplicationPath).GetJavaPath();
                // An empty path from GetJavaPath means no suitable Java was found, and no version
                // check is attempted.
                if (strJavaPath == "")
                {
                    MessageBox.Show("Required Java version (1.8 or above) is not found. Download it from the link shown, extract it and run the file.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string strVersion = "";
                string strJava = Path.Combine(strJavaPath, "java.exe");
                if (File.Exists(strJava))
                {
                    // Output can only be redirected with UseShellExecute off. CreateNoWindow keeps
                    // a console window from appearing.
                    ProcessStartInfo startInfo = new ProcessStartInfo(strJava, "-version")
                    {
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardError = true
                    };
                    using (Process proJava = Process.Start(startInfo))
                    {
                        // java -version writes its version text to standard error, so the first
                        // line read there holds it. A null from an empty stream becomes "".
                        strVersion = proJava.StandardError.ReadLine() ?? "";
                        // The wait is capped at 10 seconds, and the message below is shown either
                        // way.
                        proJava.WaitForExit(10000);
                    }
                }
                // When java.exe is not in the folder, the message shows only the path, with no
                // version line.
                MessageBox.Show("Java is installed: " + strJavaPath + (strVersion != "" ? Environment.NewLine + strVersion : ""), strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region "Upgrades and Licence tabs"

        private void btnSupport_Click(object sender, EventArgs e)
        {
            try
            {
                // Any error while opening the support link is shown to the user.
                Program.OpenWebLink();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The registration key of this machine is shown when the activation group is entered.
        /// </summary>
        private void grpOnline_Enter(object sender, EventArgs e)
        {
            try
            {
                // The key is fetched only while the box is empty, so entering the group again does
                // not call the licensing library again.
                if (txtRegKeyOnline.Text == "")
                    txtRegKeyOnline.Text = SoftLicensingService.Activation.GetRegistrationKey(ofrmLicense.strProductCode);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Online activation: the licence server must accept this machine's registration key and
        /// the licensing library must accept and store the product key.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            if (txtprokey.Text.Trim() == "")
            {
                MessageBox.Show("Enter Product Key", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtprokey.Focus();
                return;
            }

            try
            {
                btnValidate.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                // The server check comes before the key-format check and the local store.
                // oReturnStatus is a form field, so this result stays there after the method ends.
                oReturnStatus = valid_Regkey();
                if (!oReturnStatus.pro_status)
                {
                    MessageBox.Show("Activation failed. " + oReturnStatus.pro_description, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string strProductKey = txtprokey.Text.Trim();
                if (!eTDSWizard2021.frmLicense.IsValidKey(strProductKey))
                {
                    MessageBox.Show("Key should be in XXXX-XXXX-XXXX-XXXX format", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtprokey.Focus();
                    return;
                }

                using (eTDSWizard2021.frmLicense objfrmLicense = new eTDSWizard2021.frmLicense(strProductKey))
                {
                    // Only a successful store switches the tab to the licence details. A rejected
                    // key leaves the not-found group showing.
                    if (objfrmLicense.StoreLicenseDetails(Program.strLICDetailXMLFile, strProductKey, null))
                    {
                        // ReadLicense runs after the store, so the details shown are read from the
                        // newly written licence file.
                        ReadLicense();
                        grpLicNotFound.Visible = false;
                        grpLicDetails.Visible = true;
                        getCMSL();
                        MessageBox.Show("Product activated. Restart eTdsWizard to use the licence.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Invalid  Product Key ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtprokey.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The button and cursor are restored even after the early returns on a failed
                // activation or a bad key format.
                btnValidate.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Surrenders the active licence: the licence server must release the product key, then
        /// the licence file is removed and the program is in demo mode.
        /// </summary>
        private void btnsurrender_Click(object sender, EventArgs e)
        {
            // Without a licence file there is nothing to surrender, and the server is not
            // contacted.
            if (!File.Exists(Program.strLICDetailXMLFile))
            {
                MessageBox.Show("No active license found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (DialogResult.Yes != MessageBox.Show("Do you want to surrender the active license?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            try
            {
                btnsurrender.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                // ReadLicense runs while the licence file still exists, before the server is asked
                // to release the key.
                ReadLicense();
                oReturnStatus = valid_LicenseCount();
                // On a refusal the licence file stays in place and the program's mode is
                // unchanged.
                if (!oReturnStatus.pro_status)
                {
                    MessageBox.Show("Surrender failed. " + oReturnStatus.pro_description, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The file is deleted only after the server has accepted. The demo flag and
                // customer code are then reset in memory for the rest of this run.
                File.Delete(Program.strLICDetailXMLFile);
                Program.blnIsDemoVersion = true;
                Program.strCustomerCode = "";
                grpLicDetails.Visible = false;
                grpLicNotFound.Visible = true;
                MessageBox.Show("License surrendered. Restart eTdsWizard.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                btnsurrender.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
    }
}
