using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.Net.Security;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {        
        #region "Event Proceduers"

        private void btnReadFile_Click(object sender, EventArgs e)
        {
            if(this.txtPath.Text == "")
            {
                MessageBox.Show("Select text file", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            bool blnReadDataFromText;
            // Same as reading Checked directly. Text is read unless the FVU option is chosen.
            if (optReadFVU.Checked.ToString() == "True")
            {
                blnReadDataFromText = false;
            }
            else
            {
                blnReadDataFromText = true;
            }
            
            try
            {

                // This overwrites the shared product name field on every read.
                // btnPaperReturn_Click uses it as the default report type, and LoadQuarter and the
                // section-code filter use it too.
                strProductName = "eTdsWizard";
                string strMsg;
                string xlFilePath;
                bool blnsuccess;
                // The Excel output goes into a ReadFVU folder beside the executable. The same path
                // is used to build the file to open afterwards.
                string strDataString = System.Windows.Forms.Application.StartupPath + "\\ReadFVU";
                this.Cursor = Cursors.WaitCursor;
                // Disabled to block a second read while this one runs. The finally block
                // re-enables it even when the read throws.
                this.btnReadFile.Enabled = false;

                var objRadeFile = new eTDSWizard.ReadFiles.ReadFile();
                // The match looks at the whole path, folder names included. Any path containing
                // "24Q" takes ReadTextFile, and every other path takes the optimized reader.
                if (this.txtPath.Text.Contains("24Q"))
                    blnsuccess = objRadeFile.ReadTextFile(strProductName, strApplicationPath, this.txtPath.Text, "MasterConfig.xml", strDataString, false, out xlFilePath, out strMsg, blnReadDataFromText);
                else
                    blnsuccess = objRadeFile.ReadTextFile_optimize(strProductName, strApplicationPath, this.txtPath.Text, "MasterConfig.xml", strDataString, false, out xlFilePath, out strMsg, blnReadDataFromText);

                if (blnsuccess)
                {
                    if (DialogResult.Yes == MessageBox.Show("Excel file created successfully.Do you want to open excel file?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        // Path.Combine returns xlFilePath unchanged when it is already rooted. So
                        // it works whether the reader returns a bare file name or a full path.
                        startInfo.FileName = Path.Combine(strDataString, xlFilePath);
                        Process.Start(startInfo);
                    }
                }
                else
                {
                    MessageBox.Show(strMsg, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Forces collection after a read, which can leave large temporary objects behind.
                GC.Collect();
                this.Cursor = Cursors.Default;
                this.btnReadFile.Enabled = true;
            }
        }

        private void lnkLaunchNILSample_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Path.Combine of two empty parts gives "", which means no year and form have set a
            // sample template yet.
            if (Path.Combine(strSampleNilPath, strSampleNilTemplate).Trim() != "")
            {
                if (File.Exists(Path.Combine(strSampleNilPath, strSampleNilTemplate)))
                    Process.Start(Path.Combine(strSampleNilPath, strSampleNilTemplate).Trim());
                else
                    MessageBox.Show(Path.Combine(strSampleNilPath, strSampleNilTemplate) + " File not found", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show("Select Financial year and Form No ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error); 
            }

        }
       
        private void pnlResponseClick(object sender, EventArgs e)
        {
            OpenErrResponseFile();
        }

        private void OpenErrResponseFile()
        {
            // After validation the response file is opened. Before that the error file is opened.
            // Both live in strFolderName.
            if (isValidated)
            {
             
                if (File.Exists(Path.Combine(strFolderName, strResponseFile)))
                {
                    Process.Start(Path.Combine(strFolderName, strResponseFile));
                }
                else
                {
                    MessageBox.Show("Response file is not yet created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                
                if (File.Exists(Path.Combine(strFolderName, strErrorFile)))
                {
                    Process.Start(Path.Combine(strFolderName, strErrorFile));
                }
                else
                {
                    MessageBox.Show("Error file is not yet created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        
        private void OpenForm27A()
        {
            if (File.Exists(Path.Combine(strFolderName, strForm27AFile)))
            {
                
                // Relies only on the user's answer. Nothing checks that a PDF reader is installed.
                if (DialogResult.Yes == MessageBox.Show("This file requires Adobe Reader. Do you have the required application on your machine?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Process.Start(Path.Combine(strFolderName, strForm27AFile));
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
                MessageBox.Show("Form27A is not yet created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Process.Start on a folder path opens it in Explorer.
        /// </summary>
        private void FindeTdsFile()
        {
            
            if (Directory.Exists(strFolderName))
            {
                Process.Start(strFolderName);               
            }
            else
            {
                MessageBox.Show("eTDS File is not yet created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        
        private void OpenControlSheet()
        {
            if (File.Exists(Path.Combine(strFolderName, strFinalcontrolSheet)))
            {
                Process.Start(Path.Combine(strFolderName, strFinalcontrolSheet));
            }
            else
            {
                MessageBox.Show("Control Sheet is not created", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void pnlForm27AClick(object sender, EventArgs e)
        {
            OpenForm27A();
        }
        
        private void pnlControlClick(object sender, EventArgs e)
        {
            OpenControlSheet();
        }

        private void pnleTdsClick(object sender, EventArgs e)
        {
            FindeTdsFile();
        }
       
        private void pnlResponseMouseHover(object sender, EventArgs e)
        {
            pnlResponse.BackColor = Color.LightSteelBlue;
        }
        
        private void pnlResponseMouseLeave(object sender, EventArgs e)
        {
            pnlResponse.BackColor = Color.Transparent;
        }

        private void pnlForm27AMouseHover(object sender, EventArgs e)
        {
            pnlForm27A.BackColor = Color.LightSteelBlue;
        }

        private void pnlForm27AMouseLeave(object sender, EventArgs e)
        {
            pnlForm27A.BackColor = Color.Transparent;
        }
        
        private void pnlcontrolMouseHover(object sender, EventArgs e)
        {
            pnlcontrol.BackColor = Color.LightSteelBlue;
        }

        private void pnlControlMouseLeave(object sender, EventArgs e)
        {
            pnlcontrol.BackColor = Color.Transparent;
        }
      
        private void pnleTdsMouseHover(object sender, EventArgs e)
        {
            pnleTds.BackColor = Color.LightSteelBlue;
        }

        private void pnleTdsMouseLeave(object sender, EventArgs e)
        {
            pnleTds.BackColor = Color.Transparent;
        }
               
        private void btnBrwsExcelPrint_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileImport = new OpenFileDialog();
            openFileImport.Filter = SelectExcelSheet();
            // A cancelled dialog keeps the path already in the box.
            if (openFileImport.ShowDialog() == DialogResult.OK)
                this.txtExcelPathPrint.Text = openFileImport.FileName;
        }

        private void btnPaperReturn_Click(object sender, EventArgs e)
        {
            string strKey = cmbFormNo1.Text;
            string strType = strProductName;           
            string strFY = cmbFY1.Text;
            string strQuarter = cmbQuarter1.Text;
            string excelFilePath = txtExcelPathPrint.Text;
            string strDate = dtpPrintDate.Text.ToString();
            // These overrides run before any of the checks below. 16/12BA always uses the
            // TracesForm16 key and quarter Q1, whatever the combos hold. That is why the Form No
            // and Quarter checks skip it.
            if (optTDSStatement.Checked)
            {
                strType = "PrintModuleForm16A";
            }
            if (optForm27D.Checked)
            {
                strType = "PrintModule27D";
            }
            if (optForm1612BA.Checked)
            {
                strType = "PrintModule";
                strKey = "TracesForm16";
                strQuarter = "Q1";
            }
            // The checks run in this order: print option, Excel path, financial year, form number,
            // quarter, file in use. Only the first failing check is reported.
            if (!optPaperReturn.Checked && !optPaperReturnAnnexure.Checked && !optChallan.Checked && !optForm27D.Checked && !optTDSStatement.Checked && !optForm1612BA.Checked)
            {
                    MessageBox.Show("Select options for print", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (txtExcelPathPrint.Text == "")
            {
                MessageBox.Show("Select Excel File", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (cmbFY1.Text == "")
            {
                MessageBox.Show("Select Financial Year ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbFY1.Focus();
            }
            else if (cmbFormNo1.Text == "" && !optForm27D.Checked && !optForm1612BA.Checked)
            {
                MessageBox.Show("Select Form No ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbFormNo1.Focus();
            }
            else if (cmbQuarter1.Text == "" && !optForm1612BA.Checked)
            {
                MessageBox.Show("Select Quarter ", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbQuarter1.Focus();
            }
            else if (commonModule.FileInUse(txtExcelPathPrint.Text))
            {
                MessageBox.Show("Selected Excel file is in use.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
             
                try
                {
                    Hashtable HashReturnData = new Hashtable();
                    DataSet ds = null;
                    DataTable dtStaticErrors = null;
                    Boolean blnContinue = true;
                    string strErrorMessage = "";
                   
                    btnPaperReturn.Enabled = false;
                    Cursor = Cursors.WaitCursor;
                    lblStatus.Text = "Read and Validate Excel Sheet";
                    progressBar1.Visible = true;
                    progressBar1.Maximum = 100;
                    lblStatus.Visible = true;
                    this.progressBar1.Value = 10;
                    // The work runs on the UI thread, so DoEvents is what lets the label and
                    // progress bar repaint between steps.
                    Application.DoEvents();
                    // Clears challan parameters from any earlier run so they never pair with this
                    // file. The group is enabled again only after a successful challan validation.
                    grpChallanParameter.Enabled = false;
                    cmbTDSCode.Text = null;
                    cmbChallanNo.Text = null;
                    txtBankName.Text = "";
                    optCompanies.Checked = false;
                    optOtherCompanies.Checked = false;

                    var objget = new eTDSWizard.GetExcelData.ToGetExcelData();
                    bool blnContentFound;
                    blnContentFound = objget.PutExcelDataIntoReqDatasetSchema(strType, strFY, strKey, strQuarter, excelFilePath, out ds, out HashReturnData, out strErrorMessage, ref blnErrMsgProtected);
                    if (blnContentFound)
                    {
                        this.progressBar1.Value = 40;
                        lblStatus.Text = "Validate Excel data";
                        Application.DoEvents();

                        eTdsWizard.DataValidation.DataValidation objValidate = new eTdsWizard.DataValidation.DataValidation(strType, strFY, strQuarter, strKey, strApplicationPath);
                        blnContinue = true;
                        // A non-empty message aborts the run even when content was found. The
                        // catch shows it prefixed with the current status text.
                        if(strErrorMessage != "")
                            throw new ApplicationException(strErrorMessage);

                        if (!blnContinue)
                        {
                            if (isValidated)
                            {
                                Process.Start(Path.Combine(strApplicationPath, "StaticErrors.txt"));
                            }
                            else if (DialogResult.Yes == MessageBox.Show("Do you wish to launch Excel file to view errors/warnings?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                Process.Start(excelFilePath);
                            }
                            btnPaperReturn.Enabled = true;
                            progressBar1.Visible = false;
                            lblStatus.Text = "";
                            Cursor = Cursors.Default;                            
                            return;
                        }


                        // Challan printing stops after validation and produces no report here. The
                        // data set is copied into dsChallanPrint so a later print uses it with the
                        // challan number and parameters picked in this group. The return still
                        // runs the finally block, which hides the progress bar and re-enables the
                        // button.
                        if (optChallan.Checked)
                        {
                            progressBar1.Value = 100;
                            lblStatus.Visible = false;
                            progressBar1.Visible = false;

                            List<string> challan = ds.Tables["ChallanDetails"].AsEnumerable().Select(s => s.Field<string>("ChallanDetailRecordNumber")).ToList();
                            cmbChallanNo.DataSource = challan;
                            // Leaves no challan preselected, so the user must pick one.
                            cmbChallanNo.SelectedIndex = -1;
                            dsChallanPrint = ds.Copy();
                            grpChallanParameter.Enabled = true;
                            MessageBox.Show("Successfully validated.", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }      
         

                        progressBar1.Value = 70;
                        lblStatus.Text = "Loading Report";
                        Application.DoEvents();

                        
                        bool blnFlag;
                        var objPrint = new eTDSWizard.PrintModule.Print(strApplicationPath);
                        string strCompanyType;
                        // A TDS statement is generated only for the Form16A26Q and Form16A27Q
                        // keys. Other keys fall through with no report.
                        if (optTDSStatement.Checked)
                        {
                            strCompanyType = "Y";
                            if (strKey == "Form16A26Q" || strKey == "Form16A27Q")
                            {
                                blnFlag= objPrint.GeneratingTdsStatementReport(ds, excelFilePath, strKey, strType, strFY, strQuarter, false,strCompanyType);
                            }
                        }
                        if (optPaperReturn.Checked)
                        {
                            strCompanyType = "Y";
                            // Every form other than 24Q, including 27Q, goes through the 26Q
                            // report. The boolean argument is false for the paper return and true
                            // for the annexure.
                            if (strKey != "24Q")
                            {
                                blnFlag = objPrint.GeneratingForm26QReport(ds, excelFilePath, strKey, strType, strFY, strQuarter, false, strCompanyType);
                            }
                            else
                            {
                                blnFlag = objPrint.GeneratingForm24QReport(ds,  excelFilePath, strKey, strType, strFY, strQuarter, false, strCompanyType);
                            }
                        }
                        else if (optPaperReturnAnnexure.Checked)
                        {
                            strCompanyType = "Y";
                            if (strKey != "24Q")
                            {
                                blnFlag = objPrint.GeneratingForm26QReport(ds, excelFilePath, strKey, strType, strFY, strQuarter, true, strCompanyType);
                            }
                            else
                            {
                                blnFlag = objPrint.GeneratingForm24QReport(ds,  excelFilePath, strKey, strType, strFY, strQuarter, true, strCompanyType);
                            }
                        }
                        else if(optForm27D.Checked)
                        {
                            strCompanyType = "Y";
                            blnFlag = objPrint.GeneratingForm27DReport(ds, excelFilePath, strKey, strType, strFY, strQuarter, strCompanyType);
                        }

                        else if (optForm1612BA.Checked)
                        {
                            // The assessment year is taken from txtAY1 as typed. None of the
                            // checks above look at it. Company type is "N" only for this form.
                            string strAssessmentYear = txtAY1.Text;
                            string exportFilePath = string.Empty;
                            strCompanyType = "N";
                            // exportFilePath is filled by the call and opened only when it reports
                            // success.
                            blnFlag = objPrint.GeneratingTracesForm1612BA(ds, strKey, strType, strFY, strQuarter, strAssessmentYear, strCompanyType, strDate, out exportFilePath);
                            if(blnFlag)
                            {
                                if (DialogResult.Yes == MessageBox.Show("Successfully Exported. Do you want to open Path?", strMessageboxHeading, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                {
                                    ProcessStartInfo startInfo = new ProcessStartInfo();
                                    startInfo.FileName = exportFilePath;
                                    Process.Start(startInfo);
                                }
                            }

                        }
                        this.progressBar1.Value = 100;
                        Application.DoEvents();
                    }
                    else
                    {
                        // Gives a message even when the reader failed without setting one.
                        if (strErrorMessage == "")
                            strErrorMessage = "Error Occured.";
                        this.progressBar1.Value = 100;
                        lblStatus.Text = "";
                        Application.DoEvents();
                        MessageBox.Show(lblStatus.Text + " "  + strErrorMessage, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        btnPaperReturn.Enabled = true;
                        this.Cursor = Cursors.Default;                        
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(lblStatus.Text + " " + ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs after every exit from the try, including the early returns, so the UI
                    // is always restored.
                    this.progressBar1.Value = 100;
                    this.progressBar1.Visible = false;
                    Application.DoEvents();
                    lblStatus.Text = "";
                    GC.Collect();
                    btnPaperReturn.Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        private void cmbFormNo1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no form selected there are no section codes to offer.
            if (cmbFormNo1.SelectedIndex == -1)
            {
                cmbTDSCode.DataSource = null;
                
            }
            else
            {
                if (optPaperReturnAnnexure.Checked)
                {
                    // An annexure for 24Q is only offered for Q4. The quarter list is cleared and
                    // Q4 is added by hand instead of calling LoadQuarter. The return also skips
                    // the challan section-code loading below.
                    if (cmbFormNo1.Text == "24Q")
                    {
                        cmbQuarter1.DataSource = null;
                        this.cmbQuarter1.Items.Add("Q4");
                        return;
                    }
                    else
                    {
                        cmbQuarter1.DataSource = LoadQuarter(cmbFY1.Text.ToString(), cmbFormNo1.Text.ToString(), strProductName);
                        cmbQuarter1.SelectedIndex = -1;
                    }
                    
                }
                else
                {
                    cmbQuarter1.DataSource = LoadQuarter(cmbFY1.Text.ToString(), cmbFormNo1.Text.ToString(), strProductName);
                    cmbQuarter1.SelectedIndex = -1;
                }


                if(optChallan.Checked)
                {
                    // Expects at most one active MasterConfig row for this product, form and year.
                    // SingleOrDefault throws InvalidOperationException when more than one row
                    // matches, because Distinct compares DataRow references and does not merge
                    // equal rows.
                    string codes = dsConfig.Tables["MasterConfig"].AsEnumerable()
                            .Where(s => s.Field<string>("Active").ToUpper() == "TRUE" && s.Field<string>("ProductName") == strProductName &&
                                s.Field<string>("FormNo") == cmbFormNo1.Text && s.Field<string>("FinYear") == cmbFY1.Text)
                            .Distinct().Select(s => s.Field<string>("SectionCodes")).SingleOrDefault();
                    // SectionCodes holds a comma-separated list, e.g. "A,B" gives two entries, "A"
                    // and "B". Entries are not trimmed, so "A, B" keeps the leading space on the
                    // second code.
                    string[] str = codes == null ? new string[0] : codes.Split(',');
                    cmbTDSCode.DataSource = str;
                    cmbTDSCode.SelectedIndex = -1;                   
                }
                
            }
            
        }

        private void optForm27D_CheckedChanged(object sender, EventArgs e)
        {
            SetControls();
        }

        private void lnkJavaDwnld_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vendor.example/Resources/jre8.zip");
        }

        private void btnBrowseZIP_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "ZIP File (*.zip)|*.zip";
            if (ofd.ShowDialog() == DialogResult.OK)
                this.txtZIPFile.Text = ofd.FileName;
        }
        
        private void btnBrowseTracesExcel_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileImport = new OpenFileDialog();
            openFileImport.Filter = SelectExcelSheet();
            if (openFileImport.ShowDialog() == DialogResult.OK)
                this.txtTracesExcelFile.Text = openFileImport.FileName;
        }
        
        /// <summary>
        /// A radio change raises CheckedChanged on both the old and new option, so the reset runs
        /// twice per switch. That is harmless because it only sets fixed values.
        /// </summary>
        private void optTraces27D_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox12.Show();
            this.groupBox13.Show();
            this.groupBox32.Hide();
            EnableDisableTracesControl();
        }
        
        private void optTraces16A_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBox12.Show();
            this.groupBox13.Show();
            this.groupBox32.Hide();
            EnableDisableTracesControl();
        }

        /// <summary>
        /// Clears every TRACES input on each option change, so values typed for one form never
        /// carry into another. Forms 16A and 27D use the quarter and hide the Excel, second ZIP and
        /// print-date inputs. Form 16 shows those inputs and disables the quarter.
        /// </summary>
        private void EnableDisableTracesControl()
        {
            cmbTracesQuarter.Text = null;
            cmbFYTraces.Text = null;
            txtZIPFile.Text = "";
            txtZIPFileB.Text = "";
            txtTracesExcelFile.Text = "";
            txtTAN.Text = "";
            chkFirstPage.Checked = false;
            chkFirstPage.Visible = true;
            if (optTraces16A.Checked || optTraces27D.Checked)
            {
                btnBrowseTracesExcel.Enabled = false;
                lblSelectTracesExcel.Enabled = false;
                cmbTracesQuarter.Enabled = true;
                lblTracesQtr.Enabled = true;
                lblPrintDateTraces.Visible = false;
                dtpPrintDateTraces.Visible = false;
                lblTraceZipFileB.Visible = false;
                txtZIPFileB.Visible = false;
                btnBrowseZIPB.Visible = false;
                chkgenerateonly12BA.Visible = false;
                btnBrowseTracesExcel.Visible = false;
                lblSelectTracesExcel.Visible = false;
                txtTracesExcelFile.Visible = false;
                // Moves the export button up beside the controls that stay visible. The Form 16
                // layout below places it lower, under the extra rows.
                btnExportReport.Location = new Point(853, 105);
            }
            else if (optTraces16.Checked)
            {
                btnBrowseTracesExcel.Enabled = true;
                lblSelectTracesExcel.Enabled = true;
                cmbTracesQuarter.Enabled = false;
                lblTracesQtr.Enabled = false;
                lblPrintDateTraces.Visible = true;
                dtpPrintDateTraces.Visible = true;
                lblTraceZipFileB.Visible = true;
                txtZIPFileB.Visible = true;
                btnBrowseZIPB.Visible = true;
                chkgenerateonly12BA.Visible = true;
                btnBrowseTracesExcel.Visible = true;
                lblSelectTracesExcel.Visible = true;
                txtTracesExcelFile.Visible = true;
                btnExportReport.Location = new Point(853, 194);
            }
            
            // This must come after chkFirstPage is made visible above, or 27D would show the
            // first-page option.
            if(optTraces27D.Checked)
                chkFirstPage.Visible = false;
        }
        #endregion
        
    }
}
