/*
 * Drives several actions of the main form: fetching a CSI challan file, building a demo return,
 * restoring the last used selections, signing PDF files with a certificate, and opening links,
 * helper programs and release notes. The CSI paths work from the form's shared fields strTAN,
 * strFolderName and strDemoTextFilePath, and end by putting the file path in txtCSIFile.
 * DownloadCSI also adds that path to the record at strLastFilePath, which
 * chkFastForward_CheckedChanged reads back line by line. Signing relies on
 * RefreshSystemCertificates having filled cmbSelectCertificate from SystemStore, because
 * DigitalSig picks the certificate by the same index and signs temp copies of each PDF, copying
 * only the signed ones to the chosen folder.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Windows.Forms;
using SBPDF;
using SBPDFSecurity;



namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {
        /// <summary>
        /// Gets a CSI file by running the helper Captcha.exe from strDemoTextFilePath with a date
        /// range worked out from the selected financial year, then shows the file the helper leaves
        /// behind. It returns without a message in the demo version, clears txtCSIFile when no
        /// network is reported, and stops with a message when strTAN or the year is empty.
        /// </summary>
        private void btnDownloadCSI_Click(object sender, EventArgs e)
        {
            try
            {
                if (Program.blnIsDemoVersion)
                {
                    return;
                }
                if (NetworkInterface.GetIsNetworkAvailable() == false)
                {
                    this.txtCSIFile.Text = "";
                    return;
                }
                // An empty strTAN leaves no TAN to request for, so the user is told to create the
                // eTDS again.
                if (strTAN == "")
                {
                    MessageBox.Show("Create eTds once again to proceed.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (cmbFY.Text == "")
                {
                    MessageBox.Show("Select Financial Year", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Every early return above comes before this step, which matters because a return
                // skips the restore lines after the catch and would otherwise leave the buttons
                // disabled.
                this.btnDownloadCSI.Enabled = false;
                this.btnDownloadCsiIT.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                DateTime DateOfDownload = System.DateTime.Now;

                // For TAN T1 on 5 March 2024 the name is T1050324.csi inside strFolderName, and an
                // existing file of that name is removed.
                var CSVFilePath = Path.Combine((strFolderName), strTAN + string.Format("{0:ddMMyy}", DateOfDownload.Date)) + ".csi";

                if (File.Exists(CSVFilePath))
                {
                    File.Delete(CSVFilePath);
                }

                /* ---- Code For creating CSI through captcha ---Starts here */

                string SplitFinYear = cmbFY.Text.ToString().Replace("-", "");
                string strTDate;

                System.DateTime dtmMaxDate;
                // A year shown as 2023-24 becomes 202324 once the dash is removed, and its first
                // four characters, 2023, pick the branch.
                if (SplitFinYear.Substring(0, 4) == "2020")
                {
                    // A year starting 2020 caps the range at 31/12/2019 plus 24 months, which is
                    // 31/12/2021.
                    dtmMaxDate = (DateTime.ParseExact("31/12/2019", "dd/MM/yyyy", CultureInfo.InvariantCulture)).AddMonths(24);
                }
                else
                {
                    // Otherwise the cap is 31 March of the starting year plus 24 months. For 2023
                    // that is 31/03/2025.
                    dtmMaxDate = (DateTime.ParseExact("31/03/" + (SplitFinYear.Substring(0, 4)), "dd/MM/yyyy", CultureInfo.InvariantCulture)).AddMonths(24);
                }
                // The end date is today while the cap still lies ahead, otherwise the cap itself,
                // both in dd/MM/yyyy form. For 2023 on 5 March 2024 that gives 05/03/2024.
                if (dtmMaxDate > (System.DateTime.Now))
                {
                    strTDate = (System.DateTime.Now).Day.ToString("00") + "/" + (System.DateTime.Now).Month.ToString("00") + "/" + (System.DateTime.Now).Year.ToString();
                }
                else
                {
                    strTDate = (dtmMaxDate).ToString("dd/MM/yyyy");
                }

                string lStrTAN = strTAN;
                string lStrAO = "01";
                string lStrFromDD = "";
                // Starting years from 2020 on send 01 as the from value, and earlier years send
                // 04.
                if (int.Parse(SplitFinYear.Substring(0, 4)) >= 2020) /* Jan 2020 ------ */
                {
                    lStrFromDD = "01";
                }
                else
                {
                    lStrFromDD = "04";
                }
                string lStrFinancialYear = SplitFinYear.Substring(0, 4);
                // The fixed dd/MM/yyyy layout lets the end date be cut into day, month and year by
                // position: 05/03/2024 gives 05, 03 and 2024.
                string lStrToDD = strTDate.Substring(0, 2);
                string lStrToMM = strTDate.Substring(3, 2);
                string lStrToYear = strTDate.Substring(6, 4);
                // This is where the helper's output is looked for, named by TAN and today's date.
                // Deleting any old copy first means a file found there afterwards comes from this
                // run.
                string sFileName = strDemoTextFilePath + "\\" + lStrTAN + System.DateTime.Now.ToString("ddMMyy") + ".csi";
                if (File.Exists(sFileName))
                {
                    File.Delete(sFileName);
                }

                // Without the helper only a notice is shown. Because the output file was just
                // deleted, the check below finds nothing and txtCSIFile keeps its old text.
                if (File.Exists(strDemoTextFilePath + "\\Captcha.exe"))
                {
                    // btnClose stays disabled while the form waits for the helper to exit.
                    // WaitForExit blocks the UI thread, so the form takes no input until then.
                    this.btnClose.Enabled = false;
                    Process proc = new Process();
                    proc.StartInfo.FileName = strDemoTextFilePath + "\\Captcha.exe ";

                    // The arguments form one string of eight values joined by tildes in this
                    // order: TAN, the fixed 01, the from value, starting year, end day, end month,
                    // end year and strProductName.
                    proc.StartInfo.Arguments = (lStrTAN.ToString() + "~" + lStrAO.ToString() + "~" + lStrFromDD.ToString() + "~" + lStrFinancialYear.ToString() + "~" + lStrToDD.ToString() + "~" + lStrToMM.ToString() + "~" + lStrToYear.ToString() + "~" + (strProductName).ToString());

                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    proc.Start();
                    proc.WaitForExit();
                    proc.Dispose();
                    this.btnClose.Enabled = true;

                }
                else
                {
                    MessageBox.Show("Captcha file is not found in this machine.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                // On success the file is shown; the lines after the catch re-enable the buttons
                // and reset the cursor in every case.
                if (File.Exists(sFileName))
                {
                    this.txtCSIFile.Text = sFileName;
                }


                /*--------- Code For creating CSI through captcha ----End Ends here ---- */
            }
            catch (Exception CSI)
            {
                // A year text that is shorter than four characters or not numeric throws in the
                // Substring or int.Parse steps and is reported here like any other failure.
                MessageBox.Show(CSI.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


            this.btnDownloadCSI.Enabled = true;
            this.btnDownloadCsiIT.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the income tax e-filing portal's CSI download page in the default browser. Nothing
        /// is downloaded by the form itself.
        /// </summary>
        private void downloadcsi_it()
        {
            Process.Start("https://eportal.incometax.gov.in/iec/foservices/#/download-csi-file/tan-user-details");
        }

        private void btnDownloadCsiIT_Click(object sender, EventArgs e)
        {
            downloadcsi_it();
        }


        /// <summary>
        /// The label and the picture box next to it both run the program named by
        /// Program.strTeamViewer, so either can be clicked. The ShowMyPC and email pairs below
        /// follow the same pattern.
        /// </summary>
        private void lblTeamViewer_Click(object sender, EventArgs e)
        {
            Program.CallApplication(Program.strTeamViewer);
        }

        private void pcTeamViewer_Click(object sender, EventArgs e)
        {
            Program.CallApplication(Program.strTeamViewer);
        }

        private void pbShowMyPC_Click(object sender, EventArgs e)
        {
            Program.CallApplication(Program.strShowMyPC);
        }

        private void lblShowMyPC_Click(object sender, EventArgs e)
        {
            Program.CallApplication(Program.strShowMyPC);
        }

        private void lblBottomEmail_Click(object sender, EventArgs e)
        {
            Program.OpenOutLook();
        }

        private void pbBottomEmail_Click(object sender, EventArgs e)
        {
            Program.OpenOutLook();
        }

        /// <summary>
        /// Process.Start hands strOltasChallanLink to the shell, so its default handler decides how
        /// it opens.
        /// </summary>
        private void lblOltas_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(strOltasChallanLink);
        }

        /// <summary>
        /// Opens a release-note file after asking whether a PDF reader is installed. On No it
        /// offers to open the reader vendor's site instead, and a missing file only gives a notice.
        /// The path goes to the shell, so the file's registered program opens it.
        /// </summary>
        private void OpenReleaseNote(string strReleaseNote)
        {
            if (File.Exists(strReleaseNote))
            {
                if (DialogResult.Yes == MessageBox.Show("This file requires Adobe Reader. Do you have the required application on your machine?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Process.Start(strReleaseNote);
                }
                else
                {
                    if (DialogResult.Yes == MessageBox.Show("Do you want to download Adobe Reader?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        Process.Start("http://www.adobe.com");
                    }
                }
            }
            else
            {
                MessageBox.Show("Release Notes missing", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The three release-note links differ only in which path field they pass to
        /// OpenReleaseNote.
        /// </summary>
        private void lnkeTdsReleasenote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenReleaseNote(streTdsReleasenote);
        }

        private void lnkCorrectionReleaseNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenReleaseNote(strCorrectionReleasenote);
        }

        private void lnkDNFReleaseNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenReleaseNote(strDNFReleasenote);
        }

        private void pbWeb_Click(object sender, EventArgs e)
        {
            Program.OpenWebLink();
        }

        private void lblWeb_Click(object sender, EventArgs e)
        {
            Program.OpenWebLink();
        }

        /// <summary>
        /// Keeps pages whose local path contains strApplicationPath inside the browser control, and
        /// hands any other address to the default handler while cancelling the in-control
        /// navigation. Both sides are upper-cased first, so letter case never decides the outcome.
        /// </summary>
        private void wbIncomeCalc_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        /// <summary>
        /// This handler and the six after it repeat the same test for their own browser controls,
        /// so a change to the rule has to be made in all eight.
        /// </summary>
        private void wbTDSCalc_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbTDSRateChart_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbTCSRateChart_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbFilingDates_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbFilingFees_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbUsefulLinks_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        private void wbSupports_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.LocalPath.ToString().ToUpper().Contains(strApplicationPath.ToUpper()) == false)
            {
                Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Downloads a CSI file over the web into strCSIDownloadFilePath and waits for bytes to
        /// appear in it. blnPass stays false when no network is reported or when about 60 seconds
        /// pass with the file still empty. It becomes true once the file holds data, and at that
        /// point the path goes into txtCSIFile and strCSIFilePath.
        /// </summary>
        private void DownloadCSI(string TANDeductorVal, string StrFinYear, string strCSIDownloadFilePath,
                                 out bool blnPass)
        {
            blnPass = false;
            string strTDate;
            Int64 TimeoutCounter = 0;
            // StrFinYear is read as six digits such as 202324: characters 0-1 and 4-5 give 2024,
            // so the cut-off is 20240630. This is compared as a number with today in yyyyMMdd
            // form, for example 20240305.
            if (int.Parse(StrFinYear.Substring(0, 2) + StrFinYear.Substring(4, 2) + "0630")
                > int.Parse(System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") +
                            System.DateTime.Now.Day.ToString("00")))
            {
                // Before the cut-off the range ends today. From 30 June of the ending year on, it
                // ends on that date, which is 30/06/2024 in the example.
                strTDate = (System.DateTime.Now).Day.ToString("00") + "/" +
                              (System.DateTime.Now).Month.ToString("00") + "/" + (System.DateTime.Now).Year.ToString();
            }
            else
            {
                strTDate = "30/06/" + StrFinYear.Substring(0, 2) + StrFinYear.Substring(4, 2);
            }

            // The query asks for challans from 1 April of the starting year up to the end date.
            // The TAN in it comes from the strTAN field, and String.Concat joins the parts in
            // array order.
            string[] StrCsiUrl = new string[]
                {
                    "https://tin.tin.nsdl.com/oltas/servlet/TanSearch/?appUser=T&TAN_NO=", strTAN, "&TAN_FROM_DT_DD=",
                    "01", "&TAN_FROM_DT_MM=", "04", "&TAN_FROM_DT_YY=", (StrFinYear.Substring(0, 4)), "&TAN_TO_DT_DD=",
                    strTDate.Substring(0, 2), "&TAN_TO_DT_MM=", strTDate.Substring(3, 2), "&TAN_TO_DT_YY=",
                    strTDate.Substring(6, 4), "&submit=Download Challan file"
                };
            string StrAttachCSIURL = String.Concat(StrCsiUrl);
            // The network test runs after the URL is built but before any file is touched, and it
            // leaves blnPass false.
            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                this.txtCSIFile.Text = "";
                return;
            }

            // DownloadFileAsync returns at once, so completion is detected below by polling the
            // file's length rather than by waiting on the call.
            WebClient myWebClient = new WebClient();

            // Load TAN
            myWebClient.DownloadFileAsync(new Uri(StrAttachCSIURL), ("" + strCSIDownloadFilePath));
            myWebClient.Dispose();

            int i = 0;
            Int64 Secret = 0;
            while (Secret <= 2)
            {
                FileInfo FinfoCSI = new FileInfo("" + strCSIDownloadFilePath);

                // An empty file means the transfer has not written anything yet. Each empty pass
                // waits 100 ms and counts them toward the 60000 ms limit.
                if (FinfoCSI.Length <= 0)
                {
                    // At 100 ms per pass, the 60000 ms limit allows about 600 empty checks before
                    // the method gives up with blnPass false.
                    if ((TimeoutCounter < 60000))
                    {
                        i = i + 1;
                        Secret = 0;
                        Secret = Secret + 1;
                        Secret = Secret + 1;
                    }
                    else
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(100);
                    TimeoutCounter = TimeoutCounter + 100;
                }
                else
                {
                    // The first check that finds data is treated as the finished download: the
                    // path is stored and blnPass is set.
                    this.txtCSIFile.Text = strCSIDownloadFilePath;
                    strCSIFilePath = strCSIDownloadFilePath;

                    // The record at strLastFilePath is only updated when it already exists. The
                    // in-memory strLastFile gets a new line plus the CSI path and is written into
                    // it, and chkFastForward_CheckedChanged reads this record back.
                    if (File.Exists(strLastFilePath))
                    {
                        using (FileStream _WriteStreamLS = new FileStream(strLastFilePath, FileMode.Open))
                        {
                            using (StreamWriter sw = new StreamWriter(_WriteStreamLS))
                            {
                                strLastFile = strLastFile + Environment.NewLine + strCSIFilePath;

                                sw.WriteLine(strLastFile);
                                sw.Flush();
                                sw.Close();
                            }
                            _WriteStreamLS.Close();
                        }
                    }
                    blnPass = true;

                    return;
                }
            }

            this.txtCSIFile.Text = strCSIDownloadFilePath;
            strCSIFilePath = strCSIDownloadFilePath;
            blnPass = true;

            if (File.Exists(strLastFilePath))
            {
                using (FileStream _WriteStreamLS = new FileStream(strLastFilePath, FileMode.Open))
                {
                    using (StreamWriter sw = new StreamWriter(_WriteStreamLS))
                    {
                        strLastFile = strLastFile + Environment.NewLine + strCSIFilePath;

                        sw.WriteLine(strLastFile);
                        sw.Flush();
                        sw.Close();
                    }
                    _WriteStreamLS.Close();
                }
            }



        }

        private void lnkCustLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Program.strCustomerLoginLink);
        }

        /// <summary>
        /// Builds the demo return in place of a real one. It copies the demo values into the form's
        /// selection fields, derives folder and file names from them, clears earlier output, copies
        /// in the demo text and CSI files, and enables the CSI controls with the CSI path filled
        /// in.
        /// </summary>
        private void CreateDemoFile()
        {

            strSelectedFormNo = strDemoFormNo;
            strSelectedYear = strDemoFinYear;
            strCompanyName = strDemoCompanyName;
            strTAN = strDemoCompanyTAN;
            strSelectedQuarter = strDemoCompanyQuarter;
            strControlSheetName = strDemoControlSheetName;

            string strForm = "Form";

            // Form numbers of four or more characters use the prefix Frm, and shorter ones use
            // Form.
            if (strDemoFormNo.Length >= 4)
                strForm = "Frm";

            // The folder is the application path, then the company name joined with the year
            // without its dash, then the form number.
            strFolderName = Path.Combine(strApplicationPath, strCompanyName + strSelectedYear.Replace("-", ""), strSelectedFormNo);
            // Each name drops the form number's last character. Form 24Q with quarter Q1 gives
            // Form24Q1_ControlSheet.xls, Form24Q1.txt, Form24Q1err.html and Form24Q1.html.
            strFinalcontrolSheet = strForm + strSelectedFormNo.Substring(0, (strSelectedFormNo.Length - 1)) + strSelectedQuarter + "_ControlSheet.xls";
            strFileName = strForm + strSelectedFormNo.Substring(0, (strSelectedFormNo.Length - 1)) + strSelectedQuarter + ".txt";
            // With TAN T1 and year 2023-24 this gives 27A_T1_24Q_Q1_202324.pdf.
            strForm27AFile = "27A_" + strTAN + "_" + strSelectedFormNo + "_" + strSelectedQuarter + "_" + strSelectedYear.Replace("-", "") + ".pdf";
            strErrorFile = strForm + strSelectedFormNo.Substring(0, (strSelectedFormNo.Length - 1)) + strSelectedQuarter + "err.html";
            strResponseFile = strForm + strSelectedFormNo.Substring(0, (strSelectedFormNo.Length - 1)) + strSelectedQuarter + ".html";

            /*Previously eTDS Version delete file starts*/
            if (Directory.Exists(strFolderName))
            {
                // Every file starting with the shared prefix, such as Form24Q1*, is deleted. This
                // also clears the text file that the non-overwriting File.Copy below would
                // otherwise throw on.
                var text_all_files = (Directory.GetFiles(strFolderName, (strForm + strSelectedFormNo.Substring(0, (strSelectedFormNo.Length - 1)) + strSelectedQuarter + "*"))).ToList();

                foreach (var text_file in text_all_files)
                {
                    File.Delete(text_file.ToString());
                }
                if (File.Exists(Path.Combine(strFolderName, strForm27AFile)))
                {
                    File.Delete(Path.Combine(strFolderName, strForm27AFile));
                }
            }
            /*Previously eTDS Version delete file ends*/

            if (Directory.Exists(strFolderName) == false)
            {
                Directory.CreateDirectory(strFolderName);
            }

            File.Copy(Path.Combine(strDemoTextFilePath, strDemoSysFileName), Path.Combine(strFolderName, strFileName));

            MessageBox.Show("File successfully created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);


            // The CSI copy overwrites any existing file and is named by the TAN alone, without a
            // date.
            File.Copy(strDemoCSIFile, Path.Combine(strFolderName, strDemoCompanyTAN + ".csi"), true);

            this.grpDesc.Enabled = true;
            this.lblSelectCSI.Enabled = true;
            this.btnDownloadCSI.Enabled = true;
            this.btnDownloadCsiIT.Enabled = true;
            this.txtCSIFile.Text = Path.Combine(strFolderName, (strDemoCompanyTAN + ".csi"));
            // With the demo CSI already in place, browsing for another CSI is turned off and
            // blnIsCSIMandatory is set.
            this.btnBrowseCSI.Enabled = false;
            blnIsCSIMandatory = true;

            return;
        }

        /// <summary>
        /// Opens a fixed download address through the shell in the default handler.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.downloads.example/Resources/jre8.zip");
        }

        /// <summary>
        /// Turning fast-forward on restores the last year, form, quarter, Excel path and CSI path
        /// from the record at strLastFilePath. Turning it off clears those selections.
        /// Program.blnFastForward takes the new state before any list is touched.
        /// </summary>
        private void chkFastForward_CheckedChanged(object sender, EventArgs e)
        {
            Program.blnFastForward = chkFastForward.Checked;
            // Emptied as at start: under Mono a list bound to data does not go back to no selection
            // (its CurrencyManager turns position -1 into 0, which runs the form's handler without a year).
            cmbFormNo.DataSource = cmbQuarter.DataSource = null;
            cmbFY.SelectedIndex = -1;
            cmbFormNo.SelectedIndex = -1;
            cmbQuarter.SelectedIndex = -1;
            if (Program.blnFastForward)
            {
                string[] StrArrayFileContant = new string[5];
                string StrFileContant = "";

                if (File.Exists(strLastFilePath))
                {
                    // FileShare.ReadWrite lets the record be read even while another handle has it
                    // open for writing.
                    using (FileStream _ReadStream = new FileStream(strLastFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(_ReadStream))
                        {
                            StrFileContant = sr.ReadToEnd();
                            sr.Close();
                        }
                    }

                    // An empty record leaves all three lists with no selection.
                    if (StrFileContant != "")
                    {
                        // Split Array by Enter char
                        StrArrayFileContant = StrFileContant.Split('\n');

                        // Lines map by position: 0 year, 1 form number, 2 quarter, 3 Excel path, 4
                        // CSI path. TrimEnd drops the carriage return left by Windows line ends,
                        // and FindStringExact gives -1 for text not in the list, which leaves that
                        // list unselected.
                        cmbFY.SelectedIndex = cmbFY.FindStringExact(StrArrayFileContant[0].TrimEnd('\r'));
                        cmbFormNo.SelectedIndex = cmbFormNo.FindStringExact(StrArrayFileContant[1].TrimEnd('\r'));
                        cmbQuarter.SelectedIndex = cmbQuarter.FindStringExact(StrArrayFileContant[2].TrimEnd('\r'));

                        // The test runs before the carriage return is trimmed. An empty line
                        // leaves the text box unchanged, while a line holding only a carriage
                        // return sets it to empty.
                        if (StrArrayFileContant[3] != "" && StrArrayFileContant[3] != "")
                        {
                            txtExcelFilePath.Text = StrArrayFileContant[3].TrimEnd('\r');
                        }

                        if (StrArrayFileContant[4] != "" && StrArrayFileContant[4] != "")
                        {
                            txtCSIFile.Text = StrArrayFileContant[4].TrimEnd('\r');
                        }
                    }
                }
            }
            else
            {
                // IndexOf with an empty string selects an empty entry if the list holds one, and
                // otherwise gives -1, meaning no selection.
                cmbFY.SelectedIndex = cmbFY.Items.IndexOf("");
                cmbFormNo.SelectedIndex = cmbFormNo.Items.IndexOf("");
                cmbQuarter.SelectedIndex = cmbQuarter.Items.IndexOf("");
                txtExcelFilePath.Text = "";
                txtCSIFile.Text = "";
            }
        }

        private void wbFilingDates_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void btn15GH_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Records the check box state in txtCheckNewFeatures.txt under strApplicationPath. Checked
        /// writes the trimmed application version and unchecked writes an empty line, and the
        /// StreamWriter constructor replaces any earlier content.
        /// </summary>
        private void chkNewFeatures_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNewFeatures.Checked)
            {
                using (StreamWriter sw = new StreamWriter(strApplicationPath + @"\txtCheckNewFeatures.txt"))
                {
                    sw.WriteLine(Program.strApplicationVersion.Trim());
                    sw.Close();
                    sw.Dispose();
                }
            }
            else
            {
                using (StreamWriter sw = new StreamWriter(strApplicationPath + @"\txtCheckNewFeatures.txt"))
                {
                    sw.WriteLine("");
                    sw.Close();
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// grpNewFeatures and panel1 are hidden together.
        /// </summary>
        private void btnFeatureClose_Click(object sender, EventArgs e)
        {
            grpNewFeatures.Visible = false;
            panel1.Visible = false;
        }

        /// <summary>
        /// Each folder or file picker fills its text box only on OK, so cancelling keeps the
        /// previous value.
        /// </summary>
        private void btnBrowseDigitalSignature_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            if (FBD.ShowDialog() == DialogResult.OK)
                txtUnsignedPDFfolder.Text = FBD.SelectedPath;
        }

        private void btnSavedSignedPDFfolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            if (FBD.ShowDialog() == DialogResult.OK)
                txtSavedSignedPDFfolder.Text = FBD.SelectedPath;
        }

        private void btnSignedPDFFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            if (FBD.ShowDialog() == DialogResult.OK)
                txtSignedPDFFolder.Text = FBD.SelectedPath;
        }

        /// <summary>
        /// The file filter comes from SelectExcelSheet.
        /// </summary>
        private void btneMailList_Click(object sender, EventArgs e)
        {
            OpenFileDialog FBD = new OpenFileDialog();
            FBD.Filter = SelectExcelSheet();
            if (FBD.ShowDialog() == DialogResult.OK)
                txteMailList.Text = FBD.FileName;
        }

        /// <summary>
        /// Checks the signing inputs in a fixed order and stops at the first empty one with its own
        /// message. DigitalSig runs only when all six are filled. The position boxes are checked
        /// only for emptiness, so text that is not a whole number fails later in Convert.ToInt32,
        /// once for each file.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            if (txtUnsignedPDFfolder.Text == string.Empty)
            {
                MessageBox.Show("Please select Unsigned PDF folder...", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (cmbSelectCertificate.Text == string.Empty)
            {
                MessageBox.Show("Select a Certificate & Try again!", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (cmbSignatureAt.Text == string.Empty)
            {
                MessageBox.Show("Please select Signature Position", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (txtSavedSignedPDFfolder.Text == string.Empty)
            {
                MessageBox.Show("Please select Save Signed PDF Folder", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (txtHorizontal.Text == string.Empty)
            {
                MessageBox.Show("Please Enter the Horizontal Position of Signature", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else if (txtVertical.Text == string.Empty)
            {
                MessageBox.Show("Please Enter the Vertical Position of Signature", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                DigitalSig();
            }
        }

        /// <summary>
        /// Signs each PDF in the unsigned folder with the certificate picked in
        /// cmbSelectCertificate and writes the signed copy, under its original name, to the save
        /// folder. Each source is copied to a temp file, which is opened and signed, so the source
        /// is only read. The temp file reaches the destination only when all its signing steps ran,
        /// and it is deleted afterwards. Failures are counted and reported per file and the run
        /// goes on, unless chkSignSingle stops it after the first file.
        /// </summary>
        private void DigitalSig()
        {
            CreatPositionPath();
            string strTempFileName = "";
            strPdfPath = txtUnsignedPDFfolder.Text;
            strDestFolderPath = txtSavedSignedPDFfolder.Text;
            DirectoryInfo SourceFolder = new DirectoryInfo(strPdfPath);
            DirectoryInfo DestinationFolder = new DirectoryInfo(strDestFolderPath);
            FileInfo FileName = null;
            bool result = false;
            FileStream stream = null;
            FileStream stream1 = null;
            int iSucces = 0;
            int iFailure = 0;

            // The progress bar's maximum is the number of PDFs, and each file that reaches the end
            // of the loop steps it once.
            pgSignDoc.Maximum = SourceFolder.GetFiles("*.pdf").Count(); ;
            pgSignDoc.Value = 0;
            pgSignDoc.Minimum = 0;
            pgSignDoc.Visible = true;

            foreach (FileInfo text_file in SourceFolder.GetFiles("*.pdf"))
            {
                try
                {
                    // GetTempFileName creates an empty temp file with a unique name, which the
                    // copy below overwrites.
                    strTempFileName = Path.GetTempFileName();
                    FileName = text_file;

                    // A read-only file is reported and counted as failed, and the run goes on to
                    // the next file.
                    if (FileName.IsReadOnly)
                    {
                        throw new ApplicationException("Please Close the " + FileName.Name + " Pdf and then try again.");
                    }

                    File.Copy(text_file.FullName, strTempFileName, true);
                    result = false;
                    stream = new FileStream(strTempFileName, FileMode.Open, FileAccess.ReadWrite);
                    Document = new TElPDFDocument();
                    Document.Open(stream);

                    try
                    {
                        if (Document.Encrypted) { throw new ApplicationException("The document is encrypted and cannot be signed"); }  //make sure we are not trying to sign on a encrypted file

                        int PageCount = Document.PageInfoCount;

                        int Index = Document.AddSignature();
                        Sig = Document.get_Signatures(Index);

                        // Last-page placement applies only when all-pages is off. Sig.Page becomes
                        // the page count minus one, so a 5-page file gets 4; otherwise Page keeps
                        // what AddSignature gave it.
                        if (!optAllPages.Checked && obtLastPage.Checked)
                        {
                            Sig.Page = PageCount - 1;
                        }
                        // The handler is attached here, but its certificate storage and signature
                        // type are filled further down. All of it is set before Document.Close
                        // runs in the finally.
                        Sig.Handler = (TElPDFSecurityHandler)PublicKeyHandler;
                        Sig.WidgetProps.BackgroundStyle = TSBPDFWidgetBackgroundStyle.pbsNoBackground;
                        Sig.WidgetProps.AutoText = true;
                        Sig.WidgetProps.Header = Sig.WidgetProps.Header;
                        Sig.WidgetProps.SignerCaption = Sig.WidgetProps.SignerCaption;
                        Sig.WidgetProps.SignerInfo = Sig.WidgetProps.SignerInfo;
                        Sig.SigningTime = System.DateTime.Now.ToUniversalTime();
                        Sig.WidgetProps.AutoPos = false;

                        if (optAllPages.Checked)
                        {
                            Sig.WidgetProps.ShowOnAllPages = true;
                        }
                        else
                        {
                            Sig.WidgetProps.ShowOnAllPages = false;
                        }
                        // All four positions take the same offsets from txtHorizontal and
                        // txtVertical. A position text outside these four leaves the offsets as
                        // they were.
                        if (cmbSignatureAt.Text == "Bottom Right")
                        {
                            Sig.WidgetProps.OffsetX = Convert.ToInt32(txtHorizontal.Text);
                            Sig.WidgetProps.OffsetY = Convert.ToInt32(txtVertical.Text);
                        }
                        else if (cmbSignatureAt.Text == "Bottom Left")
                        {
                            Sig.WidgetProps.OffsetX = Convert.ToInt32(txtHorizontal.Text);
                            Sig.WidgetProps.OffsetY = Convert.ToInt32(txtVertical.Text);
                        }
                        else if (cmbSignatureAt.Text == "Top Left")
                        {
                            Sig.WidgetProps.OffsetX = Convert.ToInt32(txtHorizontal.Text);
                            Sig.WidgetProps.OffsetY = Convert.ToInt32(txtVertical.Text);
                        }
                        else if (cmbSignatureAt.Text == "Top Right")
                        {
                            Sig.WidgetProps.OffsetX = Convert.ToInt32(txtHorizontal.Text);
                            Sig.WidgetProps.OffsetY = Convert.ToInt32(txtVertical.Text);
                        }

                        Sig.Invisible = false;
                        Sig.Reason = "I am the author of this document";
                        Sig.WidgetProps.AlgorithmCaption = "I am the author of this document";
                        // SelectedIndex indexes SystemStore directly. It matches the listed name
                        // only because RefreshSystemCertificates fills the list in store order.
                        Cert = SystemStore.get_Certificates(cmbSelectCertificate.SelectedIndex);

                        Sig.WidgetProps.SignerCaption = "Signer (" + (char)8364 + ")                                                            " + System.DateTime.Now;
                        Sig.WidgetProps.ShowTimestamp = false;

                        Sig.WidgetProps.AutoFontSize = false;
                        Sig.WidgetProps.TitleFontSize = 7;
                        Sig.WidgetProps.SectionTitleFontSize = 6.5;
                        Sig.WidgetProps.SectionTextFontSize = 6.5;
                        Sig.WidgetProps.TimestampFontSize = 4.89;

                        Sig.WidgetProps.SectionTitleFontSize = 6.5;
                        Sig.WidgetProps.SectionTextFontSize = 6.5;
                        Sig.WidgetProps.TimestampFontSize = 4.89;
                        // With AutoSize off, the widget grows from its current size by 160 (20*8)
                        // in width and 20 in height.
                        Sig.WidgetProps.AutoSize = false;
                        Sig.WidgetProps.Width += 20*8;
                        Sig.WidgetProps.Height += 20;

                        // CertStorage is cleared before the one certificate is added, so each file
                        // gets only the currently picked certificate.
                        CertStorage.Clear();
                        CertStorage.Add(Cert, true);
                        PublicKeyHandler.CertStorage = CertStorage;
                        PublicKeyHandler.SignatureType = TSBPDFPublicKeySignatureType.pstPKCS7SHA1;

                        PublicKeyHandler.CustomName = "Adobe.PPKMS";
                        // result turns true only after every setting above succeeded. It is passed
                        // to Document.Close and later decides whether the temp copy goes to the
                        // destination.
                        result = true;
                    }
                    catch (Exception Ex)
                    {

                        throw;
                    }
                    finally { Document.Close(result); }

                }
                catch (ApplicationException Ex)
                {
                    // A read-only or encrypted file is counted as failed and reported with its
                    // own message.
                    iFailure++;
                    MessageBox.Show(Ex.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
                catch (Exception Ex)
                {
                    // Any other exception, such as a non-numeric offset, is counted as failed and
                    // shown with an Error: prefix.
                    iFailure++;
                    MessageBox.Show("Error: " + Ex.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
                finally
                {
                    // The stream and document are released for every file, so the temp file is no
                    // longer held open when it is copied and deleted next.
                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                    }
                    if (Document != null)
                    {
                        Document.Dispose();
                        Document = null;
                    }
                }
                // A signed file overwrites any file of the same name already in the save folder.
                if (result == true)
                {
                    iSucces++;
                    File.Copy(strTempFileName, strDestFolderPath + "\\" + FileName.Name, true);
                }
                
                // The temp copy is deleted whether or not the file was signed.
                File.Delete(strTempFileName);

                // Single-file mode stops after the first PDF the listing returns, signed or
                // failed, before the progress bar steps.
                if (chkSignSingle.Checked)
                {                    
                    break;
                }
                pgSignDoc.Value = pgSignDoc.Value + 1;
            }



            // The summary and the offer to open the folder appear when at least one file
            // signed.
            if (iSucces > 0)
            {
                // When nothing signed, including when the folder held no PDFs, no summary appears
                // and the progress bar stays visible.
                pgSignDoc.Visible = false;
                MessageBox.Show("Signing process completed successfully" + Environment.NewLine + " Signed Files: " + iSucces + Environment.NewLine + " Failed to sign: " + iFailure, "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // The reply is compared by its text, Yes, and a Yes opens the save folder through
                // the shell.
                if (MessageBox.Show("Do you want to open folder ?", "Sample File", MessageBoxButtons.YesNo, MessageBoxIcon.Question).ToString() == "Yes")
                {
                    Process.Start(strDestFolderPath);
                }
            }
        }

        /// <summary>
        /// Reloads SystemStore from the Windows personal store MY and lists each certificate's
        /// subject common name in cmbSelectCertificate in store order, so a list index is also a
        /// store index for DigitalSig. BeginUpdate and EndUpdate bracket the store change, with
        /// EndUpdate in the finally so it runs even when the change throws. Errors are passed on to
        /// the caller.
        /// </summary>
        private void RefreshSystemCertificates()
        {
            SystemStore.SystemStores.BeginUpdate();
            try
            {
                SystemStore.SystemStores.Clear();
                SystemStore.SystemStores.Add("MY");
            }
            catch (Exception Ex)
            {
                throw;
            }
            finally
            {
                SystemStore.SystemStores.EndUpdate();
            }
            try
            {
                cmbSelectCertificate.Items.Clear();
                for (int i = 0; i <= SystemStore.Count - 1; i++)
                {
                    cmbSelectCertificate.Items.Add(SystemStore.get_Certificates(i).SubjectName.CommonName);
                }
            }
            catch (Exception Ex)
            {
                throw;
            }
        }
    }
}
