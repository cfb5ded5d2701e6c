/*
 * Turns an Excel workbook into an eTDS text file and then checks that file with a Java validator,
 * in two button steps on the main form. The create step reads and validates the workbook, builds a
 * control-total sheet, derives the output folder and file names, clears old outputs and writes the
 * text file. It keeps those names, the CSI requirement and the CreateeTDSFile instance in form
 * fields. The validate step reads those fields, so it depends on a completed create run; it runs
 * the validator, copies the control sheet, builds the submission folder, optionally backs
 * everything up and records the TAN. When Java is missing it offers to install or download it, and
 * the remaining handlers open sample, template and output files or pick CSI and FVU input files.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Reflection;
using System.Data.SqlClient;
using eTDSWizard.GetExcelData;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Linq;
using eTdsWizard.DataValidation;
using eTdsWizard.CreateTextFile;
using System.Net;
using eTDSWizard2021;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// True when the process's command line names this program's folder, as the validator's
        /// javaw command does (the jar and the batch file lie there).
        /// </summary>
        private bool RunsFromApplicationFolder(Process process)
        {
            // The query filters on one process id, so at most one row comes back and the first row
            // decides the answer; the match ignores case. A null CommandLine, which WMI gives for
            // some processes, becomes an empty string through Convert.ToString and yields false.
            using (System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT CommandLine FROM Win32_Process WHERE ProcessId = " + process.Id))
            {
                foreach (System.Management.ManagementBaseObject processInfo in searcher.Get())
                    return Convert.ToString(processInfo["CommandLine"]).IndexOf(strApplicationPath, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            // No row at all, for example when the process exited between listing and querying,
            // also gives false, so that process is not killed.
            return false;
        }

        /// <summary>
        /// Runs the create step: it stops old validator processes, resets per-run state, checks the
        /// inputs, reads and validates the workbook, and either writes the text file or reports why
        /// it could not. Every return inside the try still passes through the finally block at the
        /// end, which hides the progress bar, re-enables this button and restores the cursor.
        /// </summary>
        private void btnCreateeTds_Click(object sender, EventArgs e)
        {
            // Kills the running javaw processes started from this program's folder, as the
            // validator is, so that an earlier validation run does not hold the output files open;
            // other Java programs keep running. Failures, such as a process that has already exited
            // or access being denied, are ignored one process at a time.
            Process[] runningProcess = Process.GetProcessesByName("javaw");
            foreach (Process process in runningProcess)
            {
                try
                {
                    // The kill is tried only when the command line check succeeds; an exception
                    // from either call lands in the empty catch, and the loop moves on to the next
                    // process.
                    if (RunsFromApplicationFolder(process))
                    process.Kill();
                }
                catch (Exception)
                {

                }
            }
            // These are filled only through out parameters of the reader and the validator; they
            // stay null if a check fails before those calls.
            DataSet dsExceldata = null;
            DataTable dtValidationData = null;
            bool blnHasStaticError = false;
            try
            {
                // Replaced by the reader's out parameter; afterwards it holds deductor values
                // under keys such as "@CompanyName" and "@TAN", which later build the folder and
                // the 27A file name.
                Hashtable hashComp = new Hashtable();
                // All per-run fields are reset before any input check, so a failed or cancelled
                // run leaves no names from an earlier run for the validate step to pick up.
                // isValidated and blnIsCSIMandatory go back to false, and the DNF and TRACES login
                // controls stay disabled until a later validation succeeds.
                strProductName = "eTdsWizard";
                strErrorMessage = "";
                strSelectedYear = cmbFY.Text;
                strSelectedFormNo = cmbFormNo.Text;
                strSelectedQuarter = cmbQuarter.Text;
                strExcelPath = txtExcelFilePath.Text;
                strCompanyName = "";
                strTAN = "";
                strPAN = "";
                strDeductorType = "";
                strFolderName = "";
                strFileName = "";
                strResponseFile = "";
                strErrorFile = "";
                strForm27AFile = "";
                strControlSheetName = "";
                strFinalcontrolSheet = "";
                isValidated = false;
                blnIsCSIMandatory = false;
                txtCSIFile.Text = "";
                btnDNF.Enabled = false;
                lblDNF.Enabled = false;
                lblDNF.Visible = false;
                btnTracesLogIn.Enabled = false;
                // The checks run in this order: workbook path, year, form, quarter, then whether
                // the workbook file is locked. The first failing check shows its message and
                // nothing else runs.
                if (txtExcelFilePath.Text == "")
                {
                    MessageBox.Show("Select Excel File", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                }
                else if (cmbFY.Text == "")
                {
                    MessageBox.Show("Select Financial Year ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cmbFY.Focus();
                }
                else if (cmbFormNo.Text == "")
                {
                    MessageBox.Show("Select Form No ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cmbFormNo.Focus();
                }
                else if (cmbQuarter.Text == "")
                {
                    MessageBox.Show("Select Quarter ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cmbQuarter.Focus();
                }
                else if (commonModule.FileInUse(txtExcelFilePath.Text))
                {
                    MessageBox.Show("Selected Excel file is in use.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // A locked ControlSheet.xls in the program folder stops the run before any
                    // control is disabled; the finally block still resets the bar and the button.
                    if (File.Exists(Path.Combine(strApplicationPath, "ControlSheet.xls")))
                    {
                        if (commonModule.FileInUse(Path.Combine(strApplicationPath, "ControlSheet.xls")))
                        {
                            MessageBox.Show(Path.Combine(strApplicationPath, "ControlSheet.xls") + " file is in use. Close this file and try again.", "eTdsWizard",MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                        // The output links and panels stay disabled from here on; in this form
                        // they are re-enabled only when the validate step finishes without error
                        // text.
                        ControlEnableDisable(false);
                        grpDesc.Enabled = false;
                    btnCreateeTds.Enabled = false;
                    this.Cursor = Cursors.WaitCursor;
                    lblStatus.Text = "Read and Validate Excel Sheet";
                    progressBar1.Visible = true;
                    progressBar1.Maximum = 100;
                    lblStatus.Visible = true;
                    progressBar1.Value = 10;
                    // The work runs on the UI thread, so DoEvents is needed for the label and the
                    // bar to repaint between steps.
                    Application.DoEvents();
                    ToGetExcelData clsExceldata = new ToGetExcelData();
                    // Returns false on failure, with the reason in strErrorMessage.
                    // blnErrMsgProtected is a field passed by reference; it decides whether the
                    // failure is handled as a protected workbook or shown as a plain error.
                    bool blnRetexceldata = clsExceldata.PutExcelDataIntoReqDatasetSchema(strProductName, strSelectedYear, strSelectedFormNo, strSelectedQuarter, strExcelPath, out dsExceldata, out hashComp, out strErrorMessage, ref blnErrMsgProtected);

                    if (blnRetexceldata == true)
                    {
                        progressBar1.Value = 40;
                        lblStatus.Text = "Validate Excel data";
                        Application.DoEvents();
                        eTdsWizard.DataValidation.DataValidation clsDataValidation = new eTdsWizard.DataValidation.DataValidation(strProductName, strSelectedYear, strSelectedQuarter, strSelectedFormNo, strApplicationPath);
                        bool blnValidationDone = clsDataValidation.Validate(dsExceldata, strExcelPath, out dtValidationData, out blnHasStaticError, out strErrorMessage);
                        // A non-empty message counts as a hard failure even when Validate returned
                        // true; throwing sends it to the catch below, which shows it.
                        if (strErrorMessage != "")
                            throw new System.ApplicationException(strErrorMessage);
                        //Display the error if any
                        if (blnValidationDone == false)
                        {

                            // Static errors open StaticErrors.txt from the program folder in its
                            // default program. Otherwise the user is asked whether to open the
                            // workbook. Either way the method returns early and the finally block
                            // resets the form.
                            if (blnHasStaticError == true)
                            {
                                System.Diagnostics.Process.Start(Path.Combine(strApplicationPath, "StaticErrors.txt"));
                            }
                            else if (DialogResult.Yes == MessageBox.Show("Do you wish to launch Excel file to view errors/warnings?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                //Display the Excel file
                                System.Diagnostics.Process.Start(strExcelPath);
                            }
                            //Enable the button
                            btnCreateeTds.Enabled = true;
                            //Mouse pointer back to normal
                            progressBar1.Visible = false;
                            lblStatus.Text = "";
                            this.Cursor = Cursors.Default;
                            return;
                        }
                        /////TDS Tool/////
                        if (File.Exists(strLastFilePath) == false)
                        {
                            // The last selection is written only when the file does not exist yet,
                            // so later runs never overwrite it. It gets four lines: year, form,
                            // quarter and workbook path. The same text is also kept in
                            // strLastFile.
                            using (System.IO.FileStream fsLast = new System.IO.FileStream(strLastFilePath, FileMode.OpenOrCreate))
                            {
                                using (System.IO.StreamWriter fr = new StreamWriter(fsLast))
                                {
                                    strLastFile = strSelectedYear;
                                    strLastFile += Environment.NewLine + strSelectedFormNo;
                                    strLastFile += Environment.NewLine + strSelectedQuarter;
                                    strLastFile += Environment.NewLine + strExcelPath;
                                    fr.WriteLine(strLastFile);
                                    fr.Flush();
                                    fr.Close();
                                }
                                fsLast.Close();
                            }
                        }
                        /////END of TDS Tool/////
                        if (Program.blnIsDemoVersion)
                        {
                            MessageBox.Show("Demo Version.... Sample eTds file will get created.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            progressBar1.Value = 70;
                            lblStatus.Text = "Create Text File";
                            Application.DoEvents();
                            // The run stops if any of the three demo files is missing: the demo
                            // text file, the demo control sheet or the demo CSI file.
                            if (!(File.Exists(Path.Combine(strDemoTextFilePath, strDemoSysFileName)) && File.Exists(strDemoControlSheetName)) || !File.Exists(strDemoCSIFile))
                            {
                                MessageBox.Show("Unable to proceed!." + " Required File for Demo Version is missing.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            CreateDemoFile();
                            createFile = new eTdsWizard.CreateTextFile.CreateeTDSFile(strProductName, strApplicationPath, strDemoFinYear, strDemoFormNo, strDemoCompanyQuarter, Program.strGetJavapath);
                            progressBar1.Value = 100;
                            Application.DoEvents();
                            return;
                        }
                        else
                        {
                            progressBar1.Value = 70;
                            lblStatus.Text = "Create Text File";
                            Application.DoEvents();
                            // Writes the control-total sheet and returns its path in
                            // strControlSheetName; the validate step later copies that file into
                            // the output folder under strFinalcontrolSheet.
                            clsDataValidation.CreateControlTotal(dsExceldata, hashComp, out strControlSheetName);
                            // createFile is a form field that the validate handler uses, so it
                            // must be set here before validation can run.
                            createFile = new eTdsWizard.CreateTextFile.CreateeTDSFile(strProductName, strApplicationPath, strSelectedYear, strSelectedFormNo, strSelectedQuarter, Program.strGetJavapath);
                            string strFormName = "Form";
                            // Names use the prefix "Frm" for form numbers of four or more
                            // characters and "Form" otherwise, plus the form number without its
                            // last character, plus the quarter. For example, "24Q" in Q1 gives
                            // "Form24Q1.txt", "Form24Q1_ControlSheet.xls", "Form24Q1err.html" and
                            // "Form24Q1.html", while "27EQ" in Q3 gives "Frm27EQ3.txt".
                            if (this.strSelectedFormNo.Length >= 4) strFormName = "Frm";
                            // The Hashtable indexer returns null for a missing key, so a workbook
                            // without these values causes a NullReferenceException here, which the
                            // catch below shows.
                            strCompanyName = hashComp["@CompanyName"].ToString();
                            strTAN = hashComp["@TAN"].ToString();
                            // The folder is built as program folder, then the company name and
                            // year after ReplaceSpecChar (the company with the file-name-invalid
                            // characters and space listed, the year with "-"), then the form
                            // number, then the quarter.
                            strFolderName = Path.Combine(strApplicationPath, createFile.ReplaceSpecChar(strCompanyName, "\\/:*?\"<>| ", "") + createFile.ReplaceSpecChar(strSelectedYear, "-", ""), strSelectedFormNo, strSelectedQuarter);
                            strFinalcontrolSheet = strFormName + strSelectedFormNo.Substring(0, strSelectedFormNo.Length - 1) + strSelectedQuarter + "_ControlSheet.xls";
                            strFileName = strFormName + strSelectedFormNo.Substring(0, strSelectedFormNo.Length - 1) + strSelectedQuarter + ".txt";
                            // For example, form 24Q, quarter Q1 and year "2023-24" give
                            // "27A_<TAN>_24Q_Q1_202324.pdf".
                            strForm27AFile = "27A_" + strTAN + "_" + strSelectedFormNo + "_" + strSelectedQuarter + "_" + strSelectedYear.Replace("-", "") + ".pdf";
                            strErrorFile = strFormName + strSelectedFormNo.Substring(0, strSelectedFormNo.Length - 1) + strSelectedQuarter + "err.html";
                            strResponseFile = strFormName + strSelectedFormNo.Substring(0, strSelectedFormNo.Length - 1) + strSelectedQuarter + ".html";
                            // Before writing, every top-level file that starts with the base name,
                            // such as "Form24Q1*", is deleted, which covers the text file, the
                            // control sheet and both html files. The 27A PDF has a different
                            // prefix, so it is deleted on its own. Subfolders such as "FVU For
                            // Submission" are not touched by GetFiles here.
                            if (Directory.Exists(strFolderName))
                            {
                                var filePath = Directory.GetFiles(strFolderName, strFormName + strSelectedFormNo.Substring(0, strSelectedFormNo.Length - 1) + strSelectedQuarter + "*").ToList();
                                foreach (var f in filePath)
                                {
                                    File.Delete(f.ToString());
                                }
                                if (File.Exists(Path.Combine(strFolderName, strForm27AFile)))
                                {
                                    File.Delete(Path.Combine(strFolderName, strForm27AFile));
                                }
                            }

                            #region "Add XtraCarat column in case of 2011 -2012 and earlier"
                            // 201208: If financial year is 2011, add a new column "XtraCarat" to DsExcelData.SalaryDetails. This is being added because in absence of this column, where null value is being passed to TotalAmtQrtr1, a type mistatch error is occuring.
                            if (long.Parse(strSelectedYear.Substring(0, 4).ToString()) <= 2011 && strSelectedFormNo == "24Q")
                            {
                                // The year is the first four characters of the selection, so
                                // "2011-12" gives 2011 and qualifies, while "2012-13" does not. A
                                // selection that does not start with four digits makes long.Parse
                                // throw, and the catch shows the error. The Contains guard lets a
                                // DataSet without that table pass unchanged.
                                if (dsExceldata.Tables.Contains("SalaryDetails"))
                                    dsExceldata.Tables["SalaryDetails"].Columns.Add("XtraCarat", typeof(string)).DefaultValue = string.Empty;
                            }
                            #endregion
                            #region "Q2 2022-23 TDS drive capture challan only set tds otherSC and cess to zero in book and nill entry"
                            // Q Start 2022-23 TDS DRIVE set amount only in book and nill entry of Tan amount and TDS other SC and cess to zero.
                            if (strSelectedFormNo == "26Q" & strSelectedQuarter == "Q2")
                            {
                                //26Q Q2 set section amount only in booke entry
                                //In bookentry where tan amount is not zero 
                                foreach (DataRow row in dsExceldata.Tables["DeducteeDetails"].Rows)
                                {
                                    // In 26Q Q2, only deductee rows whose section code is 4BP, 4RP
                                    // or 4SP change. Their tax, surcharge, cess and total become
                                    // "0.00", the rate becomes "0.0000" and the deduction date is
                                    // cleared. All other rows keep their values.
                                    if (row["SectionCodeunderwhichpaymentmade"].ToString() == "4BP" || row["SectionCodeunderwhichpaymentmade"].ToString() == "4RP" || row["SectionCodeunderwhichpaymentmade"].ToString() == "4SP")
                                    {
                                        row["TDS_TCS"] = "0.00";
                                        row["Surcharge"] = "0.00";
                                        row["EducationCess"] = "0.00";
                                        row["RateatWhichTaxDeducted"] = "0.0000";
                                        row["TotalTDSDeducted"] = "0.00";
                                        row["DateonwhichtaxDeducted"] = "";
                                    }
                                }
                                foreach (DataRow row in dsExceldata.Tables["ChallanDetails"].Rows)
                                {
                                    // The minor head is compared as a string. Matching challans
                                    // get zero deductee TDS, surcharge, cess and total; their
                                    // other columns are left as read.
                                    if (row["MinorHeadofChallan"].ToString() == "100")
                                    {
                                        row["DeducteeTDS"] = "0.00";
                                        row["DeducteeSC"] = "0.00";
                                        row["DeducteeCess"] = "0.00";
                                        row["DeducteeTotalTDS"] = "0.00";
                                    }
                                }
                            }
                            // Q End 2022-23 TDS DRIVE set amount only in book entry of Tan amount and TDS other SC and cess to zero.

                            #endregion
                            //called function for creating text file
                            bool blnRetvalue = createFile.CreateFinalTextFile(dsExceldata, "^", strFolderName, strFileName, out strErrorMessage);
                            // strErrorMessage now holds the text to show in both cases: an
                            // information message on success or the error on failure.
                            progressBar1.Value = 100;
                            Application.DoEvents();
                            if (blnRetvalue == true)
                            {
                                // On success a hint is appended when no backup path is set or the
                                // folder does not exist. The backup itself is done only by the
                                // validate step.
                                if (txtAutoBackUpPath.Text == "")
                                {
                                    strErrorMessage = strErrorMessage + Environment.NewLine + " >> If you want your FVU files to be Auto backed up, make sure you have set Auto-back up path from 'Parameter' tab.";
                                }
                                else if (!Directory.Exists(txtAutoBackUpPath.Text))
                                {
                                    strErrorMessage = strErrorMessage + Environment.NewLine + " >> The path and folder selected to have Auto back up does not exists, make sure you have set Auto-back up path from 'Parameter' tab.";
                                }
                                MessageBox.Show(strErrorMessage, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                // Both checks read the BookEntryFlag and NILChallanIndicator
                                // columns of the challan table. blnIsCSIMandatory later makes the
                                // validate step demand a CSI file. The Oltas result is applied
                                // last, so btnDownloadCSI follows that check alone, while the
                                // other CSI controls follow the first one.
                                blnIsCSIMandatory = createFile.CheckCSIMandatory(dsExceldata.Tables["ChallanDetails"], "BookEntryFlag", "NILChallanIndicator");
                                var checkCSIMandatoryOltas = createFile.CheckCSIMandatoryFromOltas(dsExceldata.Tables["ChallanDetails"], "BookEntryFlag", "NILChallanIndicator");

                                //enable description group
                                grpDesc.Enabled = true;
                                if (blnIsCSIMandatory == true)
                                {
                                    //enabled the CSIMandatory controls 
                                    lblSelectCSI.Enabled = true;
                                    // The CSI path is cleared in both branches so a file chosen
                                    // for an earlier return is not sent with this one.
                                    txtCSIFile.Text = "";
                                    btnBrowseCSI.Enabled = true;
                                    btnDownloadCSI.Enabled = true;
                                    btnDownloadCsiIT.Enabled = true;
                                }
                                else
                                {
                                    lblSelectCSI.Enabled = false;
                                    txtCSIFile.Text = "";
                                    btnBrowseCSI.Enabled = false;
                                    btnDownloadCSI.Enabled = false;
                                    btnDownloadCsiIT.Enabled = false;
                                }
                                //Enable View Oltas challan data only if Oltas check requires CSI
                                if (checkCSIMandatoryOltas)
                                {
                                    btnDownloadCSI.Enabled = true;
                                }
                                else
                                {
                                    btnDownloadCSI.Enabled = false;
                                }
                            }
                            else
                            {
                                MessageBox.Show(strErrorMessage, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            // The finally block below still runs, hiding the progress bar and
                            // re-enabling the button.
                            return;
                        }
                    }
                    else if(blnErrMsgProtected)
                    {
                        // The workbook is opened after the dialog whatever the dialog returns.
                        FrmProtectedExcel frmProtectedExcel = new FrmProtectedExcel();
                        if(frmProtectedExcel.ShowDialog()==DialogResult.OK)
                        {
                            frmProtectedExcel.Show();
                        }
                        System.Diagnostics.Process.Start(strExcelPath);
                        return;
                    }
                    else
                    {
                        // A failure without a reason gets a generic text. The text is shown and
                        // then logged with the declaring type and method name.
                        if (strErrorMessage == "")
                            strErrorMessage = "Error Occured.";
                        progressBar1.Value = 100;
                        lblStatus.Text = "";
                        Application.DoEvents();
                        MessageBox.Show(strErrorMessage, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Logger.WriteLog(strErrorMessage + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                        btnCreateeTds.Enabled = true;
                        this.Cursor = Cursors.Default;
                        return;

                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception from reading, validating or writing ends up here; the finally
                // block then resets the form.
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // This runs after every return in the try block, including the early input-check
                // returns. The output links disabled earlier stay disabled until a later
                // validation succeeds.
                progressBar1.Value = 100;
                progressBar1.Visible = false;
                Application.DoEvents();
                lblStatus.Text = "";
                GC.Collect();
                btnCreateeTds.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Runs the validate step on the text file from the last create run, using createFile,
        /// strFolderName, strFileName, strControlSheetName and strFinalcontrolSheet set there. On
        /// success it builds the submission folder and backup, records the run, and switches the
        /// output links.
        /// </summary>
        private void btnValidateeTds_Click(object sender, EventArgs e)
        {
            try
            {
                string strErrText = "";
                string strCsiPath = "";
                // A CSI file is demanded only when the create step found it mandatory; otherwise
                // an empty path is passed to the validator.
                if (blnIsCSIMandatory == true)
                {
                    if (txtCSIFile.Text == "")
                    {
                        MessageBox.Show("Please select CSI file.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    strCsiPath = txtCSIFile.Text;
                }
                else
                {
                    strCsiPath = "";
                }
                ControlEnableDisable(false);
                this.Cursor = Cursors.WaitCursor;
                btnValidateeTds.Enabled = false;
                // Failure is reported through strErrText. Exceptions, such as a missing Java
                // version, go to the catch, where the message text decides whether to offer an
                // install.
                createFile.ValidateWithJAR(strFolderName, strFileName, strCsiPath, out strErrText);
                if (strErrText != "")
                {
                    MessageBox.Show(strErrText, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // A locked final control sheet stops the step before it is overwritten. The
                    // finally block re-enables the button, but the output links stay disabled.
                    if (File.Exists(Path.Combine(strFolderName, strFinalcontrolSheet)))
                    {
                        if (commonModule.FileInUse(Path.Combine(strFolderName, strFinalcontrolSheet)))
                        {
                            MessageBox.Show(Path.Combine(strFolderName, strFinalcontrolSheet) + " file is in use. Close this file and try again.");
                            return;
                        }
                    }
                    //create controlsheet
                    File.Copy(strControlSheetName, Path.Combine(strFolderName, strFinalcontrolSheet), true);
                    //create fvu file and authenticate FVU if not mandatory
                    isValidated = createFile.FileSubmissionFolder(strFolderName, strFileName.Replace(".txt", ".fvu"), Path.Combine(strFolderName, "FVU For Submission"));

                    // Before this point the control sheet was copied over any earlier one, and
                    // FileSubmissionFolder received the .fvu name made from the text file name
                    // (for example "Form24Q1.fvu") and the "FVU For Submission" subfolder. Its
                    // result is isValidated, which chooses between the response and error links
                    // below.
                    ControlEnableDisable(true);
                    if (isValidated == true)
                    {
                        // The demo build skips the backup and the TAN and success records.
                        if (!Program.blnIsDemoVersion)
                        {
                            // The backup folder is "<backup path>\<TAN>_<year>_<quarter>", built
                            // from the combo texts. When it is missing, it is created together
                            // with its "FVU For Submission" subfolder. Every top-level output file
                            // and every submission file is then copied in, overwriting copies of
                            // the same name.
                            if (txtAutoBackUpPath.Text != "")
                            {
                                if (Directory.Exists(txtAutoBackUpPath.Text))
                                {
                                    if (!Directory.Exists(txtAutoBackUpPath.Text + "\\" + this.strTAN + "_" + cmbFY.Text + "_" + cmbQuarter.Text))
                                    {
                                        Directory.CreateDirectory(txtAutoBackUpPath.Text + "\\" + this.strTAN + "_" + cmbFY.Text + "_" + cmbQuarter.Text);
                                        Directory.CreateDirectory(txtAutoBackUpPath.Text + "\\" + this.strTAN + "_" + cmbFY.Text + "_" + cmbQuarter.Text + "\\FVU For Submission");
                                    }
                                    string[] backupfilenames = Directory.GetFiles(strFolderName);
                                    foreach (string filepath in backupfilenames)
                                    {
                                        File.Copy(filepath, Path.Combine(new string[] { txtAutoBackUpPath.Text + "\\" + this.strTAN + "_" + cmbFY.Text + "_" + cmbQuarter.Text }) + "\\" + Path.GetFileName(filepath), true);
                                    }
                                    string[] backupfilenamesFVU = Directory.GetFiles(strFolderName + "\\" + "FVU For Submission");
                                    foreach (string filepath in backupfilenamesFVU)
                                    {
                                        File.Copy(filepath, Path.Combine(new string[] { txtAutoBackUpPath.Text + "\\" + this.strTAN + "_" + cmbFY.Text + "_" + cmbQuarter.Text }) + "\\FVU For Submission\\" + Path.GetFileName(filepath), true);
                                    }
                                }
                            }
                            #region "TDS Tool"
                            /////////TDS Tool/////////
                            strLastFile = "";
                            string strFetch = "";
                            string strTanList = strTAN;
                            bool blnTanExists = false;
                            DataTable dt = new DataTable();
                            dt.Columns.Add("Tan");
                            // strTANValues holds one TAN per line. On the first run the file is
                            // created with the current TAN. Otherwise every line is read and
                            // compared exactly, with case and spaces counting. The TAN is appended
                            // only when no line matched. For example, lines "AAAA" and "BBBB" stay
                            // as they are for TAN "BBBB", while TAN "CCCC" is added as a third
                            // line.
                            if (!File.Exists(strTANValues))
                            {
                                using (System.IO.FileStream fsTAN = new System.IO.FileStream(strTANValues, FileMode.OpenOrCreate))
                                {
                                    using (System.IO.StreamWriter fr = new StreamWriter(fsTAN))
                                    {
                                        fr.WriteLine(strTanList);
                                        dt.Rows.Add(strTanList);
                                        fr.Flush();
                                        fr.Close();
                                    }
                                }
                            }
                            else
                            {
                                using (System.IO.FileStream fsTAN1 = new System.IO.FileStream(strTANValues, FileMode.OpenOrCreate))
                                {
                                    using (System.IO.StreamReader fReader = new System.IO.StreamReader(fsTAN1))
                                    {
                                        while (!(fReader.EndOfStream))
                                        {
                                            strFetch = fReader.ReadLine();
                                            if (strTanList == strFetch)
                                            {
                                                blnTanExists = true;
                                            }
                                            dt.Rows.Add(strFetch);
                                        }
                                        fReader.Dispose();
                                        fReader.Close();
                                    }
                                }
                                // The Append-mode stream is opened even when the TAN already
                                // exists; in that case nothing is written to it.
                                using (System.IO.FileStream fsTAN = new System.IO.FileStream(strTANValues, FileMode.Append))
                                {
                                    if (blnTanExists == false)
                                    {
                                        using (System.IO.StreamWriter fr = new StreamWriter(fsTAN))
                                        {
                                            fr.WriteLine(strTanList);
                                            dt.Rows.Add(strTanList);
                                            fr.Flush();
                                            fr.Close();
                                        }
                                    }
                                }
                            }

                            /////// Calling dll to Generate Success Log////////
                            commonModule.GenerateLog(strApplicationPath + "\\Interop.eTdsSuccess.dll", System.DateTime.Now.ToString() + "," + strCompanyName.Replace(",", "") + "," + strTAN + "," + strSelectedYear + "," + strSelectedFormNo + "," + strSelectedQuarter);
                            // The success record is one comma-separated line: timestamp, company
                            // name with its commas removed so it does not add fields, TAN, year,
                            // form and quarter. It goes through GenerateLog to the path in the
                            // program folder above, and to the file named by the "FileName" app
                            // setting only when that file already exists.
                            if (File.Exists(strApplicationPath + "\\"+ ConfigurationManager.AppSettings["FileName"]))
                            {
                                commonModule.GenerateLog(strApplicationPath + "\\" + ConfigurationManager.AppSettings["FileName"], System.DateTime.Now.ToString() + "," + strCompanyName.Replace(",", "") + "," + strTAN + "," + strSelectedYear + "," + strSelectedFormNo + "," + strSelectedQuarter);
                            }
                            #endregion "END OF TDS Tool"

                        }
                        // After a successful validation the link opens the response file, and the
                        // DNF and TRACES login controls become available. After a failed one the
                        // link opens the error file and the 27A controls are disabled.
                        lnkOpenErrorFile.Text = "Open Response File";
                        btnDNF.Enabled = true;
                        lblDNF.Enabled = true;
                        lblDNF.Visible = true;
                        btnTracesLogIn.Enabled = true;
                    }
                    else
                    {
                        //open error file
                        lnkOpenErrorFile.Text = "Open Error File";
                        lnkOpen27A.Enabled = false;
                        pnlForm27A.Enabled = false;
                    }
                }
                // The finally block sets the button and cursor the same way, so they are restored
                // on the exception path too.
                btnValidateeTds.Enabled = true;
                this.Cursor = Cursors.Default;
                return;
            }
            catch (Exception ex)
            {
                // A missing Java version is recognised only by this text in the exception message;
                // any other exception is simply shown.
                if (ex.Message.Contains("Required Java version"))
                {
                    DialogResult = MessageBox.Show("Required Java version (1.8) is not found,please install java 8\nClick on 'Yes' for Insallation", strMessageboxHeading, MessageBoxButtons.YesNo);
                    if (DialogResult == DialogResult.Yes)
                    {
                        GetJavaInstall();
                    }

                }
                else
                    MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }
            finally
            {
                btnValidateeTds.Enabled = true;
                GC.Collect();
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Loops until the installer file at strjre8path exists or the connection check fails. When
        /// the installer exists, it runs and the code waits for it to exit, then reports success
        /// only if GetJavaPath finds javaw; the loop ends either way. When it does not exist and
        /// the connection check passes, the download form runs and the loop checks again.
        /// </summary>
        private void GetJavaInstall()
        {
            try
            {
                while (true)
                {
                    if (File.Exists(strjre8path))
                    {
                        string strInstallation = strjre8path;
                        Process p = new Process();
                        p.StartInfo.FileName = strInstallation;
                        p.Start();
                        p.WaitForExit();
                        string strGetPath = "";
                        // Success is judged by javaw being found in the expected folder, not by
                        // the installer's exit code.
                        strGetPath = GetJavaPath();

                        if (strGetPath != "")
                        {
                            MessageBox.Show("Installed Successfully!", strMessageboxHeading, MessageBoxButtons.OK);
                        }
                        else
                        {
                            MessageBox.Show("Installation aborted by user!", strMessageboxHeading, MessageBoxButtons.OK,MessageBoxIcon.Error);

                        }
                        break;
                    }
                    else
                    {
                        bool IsConnected = CheckForInternetConnection();
                        if (IsConnected)
                        {

                            // The download method is handed to frmDownload as a delegate;
                            // ShowDialog(this) blocks until that form closes, and the loop then
                            // checks for the installer again.
                            using (frmDownload frmDownload = new frmDownload(GetJavaFileDownloadFromffcs))
                            {
                                frmDownload.ShowDialog(this);

                            }
                        }
                        else
                        {
                            MessageBox.Show("Downloading Java File.\nPlease Check your internet connection", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            break;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        private void GetJavaFileDownloadFromffcs()
        {
            string url = "https://www.downloads.example/beta/jre8/jre8.exe";
            // A relative name, so the file is saved in the process's current working directory.
            string outpath = "jre8.exe";
            // The |= adds TLS 1.2 to the protocols already allowed instead of replacing them, so
            // HTTPS servers that refuse older protocols still accept the request.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            using (WebClient webClient = new WebClient())
            {
                webClient.DownloadFile(url, outpath);
            }
        }
        private bool CheckForInternetConnection()
        {
            try
            {
                // The connection counts as working as soon as the response stream opens; nothing
                // is read. Any exception, including a timeout or DNS failure, gives false.
                using (var client = new WebClient())
                using (client.OpenRead("http://google.com/generate_204"))
                    return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the bin folder of the fixed JRE folder named below under Program Files when
        /// javaw.exe is there, and an empty string otherwise. Both blocks test the same Program
        /// Files path, so the result depends only on that test; in a 32-bit process on 64-bit
        /// Windows that folder resolves to the x86 Program Files.
        /// </summary>
        private string GetJavaPath()
        {
            string Getpath = "";
            if (Directory.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
                {
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin\\javaw.exe"))
                    {
                        Getpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin";
                    }
                }
            }
            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
            {
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin\\javaw.exe"))
                {
                    Getpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Java\\jre1.8.0_65\\bin";
                }
            }
            return Getpath;
        }
        private void lblLaunchSample_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Path.Combine of two empty strings gives an empty string, so this check catches a
            // year and form that were not selected yet. If only the folder part is empty, the bare
            // file name is checked and opened.
            if (Path.Combine(strSamplePath, strSampleFileName).Trim() != "")
            {
                if (File.Exists(Path.Combine(strSamplePath, strSampleFileName)))

                    System.Diagnostics.Process.Start(Path.Combine(strSamplePath, strSampleFileName).Trim());
                else
                    MessageBox.Show(Path.Combine(strSamplePath, strSampleFileName) + " File not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("Select Financial year and Form No ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void lblLaunchTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (Path.Combine(strTemplatePath, strTemplateFileName).Trim() != "")
            {
                if (File.Exists(Path.Combine(strTemplatePath, strTemplateFileName)))
                {
                    // Before the template opens, it passes through RemoveFormulae with the current
                    // year, form and quarter, and it is opened whatever that call returns.
                    ToGetExcelData clsExceldata = new ToGetExcelData();
                    bool blnRetval = false;
                    blnRetval = clsExceldata.RemoveFormulae(strProductName, strSelectedYear, cmbFormNo.Text, cmbQuarter.Text, Path.Combine(strTemplatePath, strTemplateFileName));
                    System.Diagnostics.Process.Start(Path.Combine(strTemplatePath, strTemplateFileName).Trim());
                }
                else
                    MessageBox.Show(Path.Combine(strTemplatePath, strTemplateFileName) + " File not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                MessageBox.Show("Select Financial year and Form No ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnBrowseCSI_Click(object sender, EventArgs e)
        {
            // The filter allows only .csi files.
            OpenFileDialog oFile = new OpenFileDialog();
            oFile.Filter = "CSI File (*.csi)|*.csi";
            // If the dialog is cancelled, any previously chosen CSI path is kept.
            if (oFile.ShowDialog() == DialogResult.OK)
                txtCSIFile.Text = oFile.FileName;
        }

        private void lnkFindeTds_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            FindeTdsFile();
        }

        private void lnkOpen27A_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenForm27A();
        }

        private void lnkOpenErrorFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenErrResponseFile();
        }

        private void lnkOpenControlSheet_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenControlSheet();
        }
        /// <summary>
        /// Switches the four output links and their four panels on or off together, so the links
        /// and panels never differ in state.
        /// </summary>
        private void ControlEnableDisable(bool blnStatus)
        {
            lnkFindeTds.Enabled = blnStatus;
            lnkOpen27A.Enabled = blnStatus;
            lnkOpenErrorFile.Enabled = blnStatus;
            lnkOpenControlSheet.Enabled = blnStatus;
            pnlResponse.Enabled = blnStatus;
            pnlForm27A.Enabled = blnStatus;
            pnlcontrol.Enabled = blnStatus;
            pnleTds.Enabled = blnStatus;
        }

        /// <summary>
        /// One of the four read options must be chosen first. optReadFVU and optReadCorrection use
        /// a .txt filter and optReadJusti uses .tds. The optReadFVU1 check is a separate if, so it
        /// sets .txt after the chain above. A cancelled dialog leaves txtPath unchanged.
        /// </summary>
        private void btnBrowseFVU_Click(object sender, EventArgs e)
        {
            if (optReadFVU.Checked == false && optReadCorrection.Checked == false && optReadJusti.Checked == false && optReadFVU1.Checked == false)
            {
                MessageBox.Show("Select options", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                optReadFVU.Focus();
            }
            else
            {
                OpenFileDialog oFile = new OpenFileDialog();
                if (optReadFVU.Checked == true || optReadCorrection.Checked == true)
                {
                    oFile.Filter = "Text File (*.txt)|*.txt";
                }
                else if (optReadJusti.Checked == true)
                {
                    oFile.Filter = "TDS File (*.tds)|*.tds";
                }
                if (optReadFVU1.Checked == true)
                {
                    oFile.Filter = "Text File (*.txt)|*.txt";
                }
                if (oFile.ShowDialog() == DialogResult.OK)
                    txtPath.Text = oFile.FileName;
            }
        }
    }
}
