/*
 * Lets the user pick a financial year, form and quarter from the active Correction rows of
 * MasterConfig.xml, choose a correction workbook, build the correction text file from it, and then
 * check that file against the original statement. The combo boxes cascade: choosing a year refills
 * the form list, and choosing a form refills the quarters. Create Correction reads the workbook,
 * validates it and writes the file, keeping the writer object, folder and file name in fields.
 * Validate reuses those fields, so it is enabled only after a successful creation.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using eTDSWizard.GetExcelData;
using eTDSWizard.InitialLoadConfigFile;
using eTdsWizard.CreateTextFile;
using eTdsWizard.ErrorTracing;
using RveRecrdNtExist;

namespace eTDSCorrection
{
    /// <summary>
    /// Main window of the correction utility: financial year, form and quarter of a correction
    /// workbook (MasterConfig rows of product "Correction"), an optional optimize step
    /// (frmRemoveRecord), Create Correction (read, validate, write the correction text file) and
    /// Validate (FVU with the original TDS file).
    /// </summary>
    public class Correction : Form
    {
        /// <summary>
        /// This matches the ProductName column of MasterConfig and is passed to the reader, the
        /// validator and the writer. The writer runs its correction pipeline only for this exact
        /// text.
        /// </summary>
        const string strProductName = "Correction";
        readonly string strApplicationPath = "C:\\eTdsWizard";
        readonly LoadConfigFiles loadConfigFiles = new LoadConfigFiles();
        /// <summary>
        /// Loaded once in Correction_Load; every combo list is derived from it through
        /// GetCorrectionRows.
        /// </summary>
        DataTable dtMasterConfig;
        /// <summary>
        /// Set by CreateCorrectionFile before the file is written, then read by the status line and
        /// by btnValidate_Click.
        /// </summary>
        string strFolderName, strFileName;
        /// <summary>
        /// Created anew on each creation run that passes validation; btnValidate_Click calls it,
        /// which is why Validate starts disabled.
        /// </summary>
        CreateeTDSFile createFile;

        readonly ComboBox cmbFY = new ComboBox(), cmbFormNo = new ComboBox(), cmbQuarter = new ComboBox();
        readonly TextBox txtExcelFilePath = new TextBox(), txtTdsFile = new TextBox(), txtCSIFile = new TextBox();
        readonly Button btnBrowseExcel = new Button(), btnBrowseTds = new Button(), btnBrowseCSI = new Button();
        readonly Button btnOptimize = new Button(), btnCreateCorrection = new Button(), btnValidate = new Button();
        readonly Label lblStatus = new Label();

        public Correction()
        {
            Text = "eTdsCorrection " + Program.strApplicationVersion + (Program.blnIsDemoVersion ? " (Demo)" : "");
            ClientSize = new Size(560, 300);
            StartPosition = FormStartPosition.CenterScreen;
            // Each label-and-control row sits 30 pixels below the previous one. After the six rows
            // y is 195, so the buttons land at 205 and the status label at 250.
            int y = 15;
            foreach (var item in new[] { Tuple.Create("Financial Year", (Control)cmbFY), Tuple.Create("Form No", (Control)cmbFormNo), Tuple.Create("Quarter", (Control)cmbQuarter) })
            {
                Controls.Add(new Label { Text = item.Item1, Location = new Point(15, y + 3), Size = new Size(130, 20) });
                item.Item2.Location = new Point(150, y);
                item.Item2.Size = new Size(140, 21);
                ((ComboBox)item.Item2).DropDownStyle = ComboBoxStyle.DropDownList;
                Controls.Add(item.Item2);
                y += 30;
            }
            foreach (var item in new[] { Tuple.Create("Correction Excel", txtExcelFilePath, btnBrowseExcel), Tuple.Create("TDS / Conso File", txtTdsFile, btnBrowseTds), Tuple.Create("CSI File", txtCSIFile, btnBrowseCSI) })
            {
                Controls.Add(new Label { Text = item.Item1, Location = new Point(15, y + 3), Size = new Size(130, 20) });
                item.Item2.Location = new Point(150, y);
                item.Item2.Size = new Size(300, 21);
                item.Item3.Text = "Browse";
                item.Item3.Location = new Point(460, y - 1);
                item.Item3.Size = new Size(80, 23);
                Controls.Add(item.Item2);
                Controls.Add(item.Item3);
                y += 30;
            }
            btnOptimize.Text = "Optimize Data";
            btnCreateCorrection.Text = "Create Correction";
            btnValidate.Text = "Validate";
            // Stays disabled until CreateCorrectionFile succeeds, because validation needs the
            // writer and the output path from that run.
            btnValidate.Enabled = false;
            int x = 150;
            foreach (Button button in new[] { btnOptimize, btnCreateCorrection, btnValidate })
            {
                button.Location = new Point(x, y + 10);
                button.Size = new Size(120, 28);
                Controls.Add(button);
                x += 130;
            }
            lblStatus.Location = new Point(15, y + 55);
            lblStatus.Size = new Size(530, 40);
            Controls.Add(lblStatus);

            cmbFY.SelectedIndexChanged += cmbFY_SelectedIndexChanged;
            cmbFormNo.SelectedIndexChanged += cmbFormNo_SelectedIndexChanged;
            btnBrowseExcel.Click += (s, e) => Browse(txtExcelFilePath, "Excel File (*.xlsx)|*.xlsx");
            btnBrowseTds.Click += (s, e) => Browse(txtTdsFile, "TDS File (*.tds;*.txt)|*.tds;*.txt");
            btnBrowseCSI.Click += (s, e) => Browse(txtCSIFile, "CSI File (*.csi)|*.csi");
            btnOptimize.Click += btnOptimize_Click;
            btnCreateCorrection.Click += btnCreateCorrection_Click;
            btnValidate.Click += btnValidate_Click;
            Load += Correction_Load;
        }

        private void Correction_Load(object sender, EventArgs e)
        {
            // No upgrade server is reachable, so the running version is the valid one.
            Program.blnIsInternetConnected = false;
            Program.strCorrectionWebVersion = Program.strApplicationVersion;
            Program.blnIsValidVersion = true;
            dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");
            // Years are distinct and sorted as strings in descending order, so "2013-14" comes
            // before "2012-13".
            cmbFY.Items.AddRange(GetCorrectionRows().Select(s => s.Field<string>("FinYear")).Distinct().OrderByDescending(s => s).ToArray());
        }

        private EnumerableRowCollection<DataRow> GetCorrectionRows()
        {
            // Active is compared case-insensitively, so "true" and "TRUE" both count, while
            // ProductName must match exactly.
            return dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToUpper() == "TRUE");
        }

        private void cmbFY_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing both dependent lists stops a form or quarter from an earlier year staying
            // selectable.
            cmbFormNo.Items.Clear();
            cmbQuarter.Items.Clear();
            cmbFormNo.Items.AddRange(GetCorrectionRows().Where(s => s.Field<string>("FinYear") == cmbFY.Text).Select(s => s.Field<string>("FormNo")).Distinct().ToArray());
        }

        private void cmbFormNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbQuarter.Items.Clear();
            // Only the first matching row decides the quarters. A quarter is offered when its
            // column exists and holds exactly "Y"; for example, Q1 = "Y" and Q2 = "N" offers only
            // Q1.
            DataRow drConfig = GetCorrectionRows().FirstOrDefault(s => s.Field<string>("FinYear") == cmbFY.Text && s.Field<string>("FormNo") == cmbFormNo.Text);
            if (drConfig != null)
                cmbQuarter.Items.AddRange(new[] { "Q1", "Q2", "Q3", "Q4" }.Where(q => drConfig.Table.Columns.Contains(q) && drConfig.Field<string>(q) == "Y").ToArray());
        }

        private void Browse(TextBox txtPath, string strFilter)
        {
            using (OpenFileDialog oFile = new OpenFileDialog { Filter = strFilter })
            {
                if (oFile.ShowDialog() == DialogResult.OK)
                    txtPath.Text = oFile.FileName;
            }
        }

        private bool CheckSelection()
        {
            // An unselected DropDownList combo has empty Text, so this catches any missing choice.
            if (cmbFY.Text == "" || cmbFormNo.Text == "" || cmbQuarter.Text == "")
                MessageBox.Show("Select Financial year, Form No and Quarter", Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (!File.Exists(txtExcelFilePath.Text))
                MessageBox.Show("Select correction excel file", Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
                return true;
            return false;
        }

        private void btnOptimize_Click(object sender, EventArgs e)
        {
            // Only the workbook is required for this step; year, form and quarter are not checked.
            if (!File.Exists(txtExcelFilePath.Text))
            {
                MessageBox.Show("Select correction excel file", Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (frmRemoveRecord frmRemove = new frmRemoveRecord(txtExcelFilePath.Text))
            {
            }
        }

        private void btnCreateCorrection_Click(object sender, EventArgs e)
        {
            if (!CheckSelection())
                return;
            // Demo runs stop after the selection checks, so no file is written and the Validate
            // button keeps its state.
            if (Program.blnIsDemoVersion)
            {
                MessageBox.Show("Demo Version.... Correction file is not created.", Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string strErrorMessage;
            bool blnCreated = CreateCorrectionFile(cmbFY.Text, cmbFormNo.Text, cmbQuarter.Text, txtExcelFilePath.Text, out strErrorMessage);
            // On success the full path comes from the fields that CreateCorrectionFile has just
            // set.
            lblStatus.Text = blnCreated ? "Correction file created: " + Path.Combine(strFolderName, strFileName) : strErrorMessage;
            // A failed run disables Validate again, so validation only ever follows the latest
            // successful creation.
            btnValidate.Enabled = blnCreated;
            if (!blnCreated)
                MessageBox.Show(strErrorMessage, Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Reads the correction workbook, validates it (errors go back onto the workbook) and writes
        /// the correction text file into CorrectionFiles\&lt;FY&gt;\&lt;Form&gt;\&lt;Q&gt; beside the program.
        /// </summary>
        public bool CreateCorrectionFile(string strFinYear, string strFormNo, string strQuarter, string strExcelPath, out string strErrorMessage)
        {
            DataSet dsFinalData, dsAllSheetData;
            DataTable dtChallanCorrected, dtErrorLog;
            Hashtable htReferenceVariable;
            bool blnErrMsgProtected = false, blnStaticErrors;
            try
            {
                // Returns false with the reader's own message when the workbook cannot be mapped
                // onto the form's dataset schema.
                if (!new ToGetExcelData().PutExcelDataIntoReqDatasetSchema(strProductName, strFinYear, strFormNo, strQuarter, strExcelPath, out dsFinalData, out dsAllSheetData, out dtChallanCorrected, out htReferenceVariable, out strErrorMessage, ref blnErrMsgProtected))
                    return false;
                eTdsWizard.DataValidation.DataValidation dataValidation = new eTdsWizard.DataValidation.DataValidation(strProductName, strFinYear, strQuarter, strFormNo, strApplicationPath);
                // The row-number table lets the validator mark each deductee's errors on that
                // deductee's workbook row.
                if (!dataValidation.Validate(dsFinalData, strExcelPath, dsAllSheetData, out dtErrorLog, out blnStaticErrors, out strErrorMessage, GetDeducteeRowNumbers(strExcelPath)))
                {
                    // When validation supplies no message, the user is pointed either to
                    // StaticErrors.txt under the application folder or to the workbook itself,
                    // depending on blnStaticErrors.
                    if (strErrorMessage == "")
                        strErrorMessage = blnStaticErrors ? "Errors are listed in " + Path.Combine(strApplicationPath, "StaticErrors.txt") : "Errors are marked in the excel file.";
                    return false;
                }
                createFile = new CreateeTDSFile(strProductName, strApplicationPath, strFinYear, strFormNo, strQuarter, "");
                // Hyphens are dropped from the year, so "2012-13" with form 24Q and Q1 gives
                // C:\eTdsWizard\CorrectionFiles\201213\24Q\Q1.
                strFolderName = Path.Combine(strApplicationPath, "CorrectionFiles", strFinYear.Replace("-", ""), strFormNo, strQuarter);
                // The last character of the form number is cut off before the quarter is appended,
                // so 24Q with Q1 gives Corr24Q1.txt. The form number must be non-empty, which
                // CheckSelection guarantees for button runs.
                strFileName = "Corr" + strFormNo.Substring(0, strFormNo.Length - 1) + strQuarter + ".txt";
                Directory.CreateDirectory(strFolderName);
                // Returns the writer's result. The writer throws on failure, and the catch below
                // turns that into a false return carrying the writer's generic message.
                return createFile.CreateFinalTextFile(strProductName, strFinYear, strFormNo, dsFinalData, dsAllSheetData, dtChallanCorrected, "^", strFolderName, strFileName, out strErrorMessage);
            }
            catch (Exception ex)
            {
                // The message is logged with the type and method name and also returned to the
                // caller for display.
                Logger.WriteLog(ex.Message + " " + GetType().FullName + " CreateCorrectionFile()");
                strErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Sheet row of each Deductee_Corrected record (its deductee and challan serial numbers), so
        /// that the validation marks a deductee's errors on its own row.
        /// </summary>
        private static DataTable GetDeducteeRowNumbers(string strExcelPath)
        {
            DataTable dtSheet = new DataTable();
            // Reads columns A to C of Deductee_Corrected with the first row as the header; IMEX=1
            // reads mixed-type columns as text.
            new OleDbDataAdapter("SELECT * FROM [Deductee_Corrected$A1:C]", "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + strExcelPath + ";Extended Properties='Excel 12.0 Xml;HDR=YES;IMEX=1'").Fill(dtSheet);
            DataTable dtRowNumbers = new DataTable();
            dtRowNumbers.Columns.Add("DeducteeRecordNo");
            dtRowNumbers.Columns.Add("ChallanDetailRecordNumber");
            dtRowNumbers.Columns.Add("ExcelRowNumber", typeof(int));
            for (int i = 0; i < dtSheet.Rows.Count; i++)
                dtRowNumbers.Rows.Add(dtSheet.Rows[i][1].ToString(), dtSheet.Rows[i][2].ToString(), i + 1);
            return dtRowNumbers;
        }

        private void btnValidate_Click(object sender, EventArgs e)
        {
            if (!File.Exists(txtTdsFile.Text))
            {
                MessageBox.Show("Select the TDS / consolidated file of the original statement", Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string strErrorMessage;
            try
            {
                // Any exception from the validator becomes the message, so the status logic below
                // handles both kinds of failure alike.
                createFile.ValidateWithJAR(strFolderName, strFileName, txtCSIFile.Text, txtTdsFile.Text, out strErrorMessage);
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
            }
            string strFvu = Path.Combine(strFolderName, Path.ChangeExtension(strFileName, ".fvu"));
            // Success needs both an empty message and an .fvu file beside the text file, for
            // example Corr24Q1.fvu for Corr24Q1.txt.
            if (strErrorMessage == "" && File.Exists(strFvu))
                lblStatus.Text = "Correction file validated: " + strFvu;
            else
            {
                // When there is no message, the user is pointed to Error.err in the same output
                // folder.
                lblStatus.Text = strErrorMessage != "" ? strErrorMessage : "Validation failed, see " + Path.Combine(strFolderName, "Error.err");
                MessageBox.Show(lblStatus.Text, Program.strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
