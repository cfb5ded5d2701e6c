/*
 * Sets up the main window when it loads, then fills the year, form and quarter combo boxes from a
 * shared master configuration table as the user picks each one. The Load handler adds the
 * "MasterConfig" table to dsConfig, and the query helpers read that table later, so the table must
 * be loaded before any of them runs. Choosing a year binds the form numbers and sets the
 * assessment year and FVU version labels. Choosing a form binds the quarters, the template and
 * sample paths, and the section list. A timer re-checks the registration key against a web service
 * every few minutes, and a customer ID is looked up from the license file on request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using eTDSWizard.WinForm;
using System.Security.Principal;
using eTDSWizard2122.ProductSurrender.productactivation;
using System.Reflection;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using eTDSWizard2122.Common;

using System.Security.Cryptography;
using System.Resources;
using eTDSWizard2122.tellaniaCMSL;
using eTDSWizard.InitialLoadConfigFile;

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : Form
    {
        private void frmMainForm_Load(object sender, EventArgs e)
        {
            // When the program runs from this exact folder, the paths are pinned to absolute
            // locations under it. From any other folder, the values those fields already hold are
            // kept.
            if (Application.StartupPath == "C:\\eTdsWizard")
            {
                strApplicationPath = "C:\\eTdsWizard";
                strParameterXML = "C:\\eTdsWizard\\Parameters.xml";
                strDNFReleasenote = "C:\\eTdsWizard\\eTdsDNF\\DNFReleaseNotes.pdf";
                strDNFApplication = "C:\\eTdsWizard\\eTdsDNF\\eTdsDNF.exe";
                strDNFActivationKey = "C:\\eTdsWizard\\eTdsDNF\\activation.dll";
                strjre8path = "C:\\eTdsWizard\\jre8.exe";
                strUpgradeURL = @"http://www.vendor.example//Downloads//eTDSUpgrade.exe";
            }

            tabControl1.ItemSize = new Size(100, 30);
            tabControl2.ItemSize = new Size(100, 30);
            tabControl3.ItemSize = new Size(100, 30);
            // The support page is taken off the tab strip entirely rather than disabled, so it
            // can't be selected later.
            tabControl1.TabPages.Remove(tbSupport);

            // Localization runs before the combo boxes are reset, and it only rewrites captions,
            // not selections.
            Globalization();

            cmbQuarter.SelectedIndex = -1;
            cmbFormNo.SelectedIndex = -1;
            cmbFY.SelectedIndex = -1;
            cmbQuarter1.SelectedIndex = -1;
            cmbFormNo1.SelectedIndex = -1;

            try
            {

                // The master table must be in dsConfig before LaodFinYear, LoadFormType,
                // LoadQuarter and both combo handlers run, since each of them queries
                // dsConfig.Tables["MasterConfig"] by name.
                using (DataTable dt = (loadConfigFiles.LoadingConfigFiles("MasterConfig.xml")))
                {
                    dt.TableName = "MasterConfig";
                    dsConfig.Tables.Add(dt);
                }

                var fyear = LaodFinYear(strProductName);
                // The year combo is bound here only for a positive Program.finyear. Otherwise it
                // keeps whatever its designer binding holds.
                if (Program.finyear > 0)
                {

                    DataTable dtFilter = new DataTable();
                    dtFilter.Columns.Add("FinYear", typeof(string));

                    foreach (string f in fyear.ToArray())
                    {
                        // Example: "2022-23" loses its dash to give "202223", and Substring(2, 4)
                        // gives 2223. That is kept when Program.finyear is 2324 and dropped when
                        // it is 2122. So no year later than the licensed one is listed.
                        if (!(Int64.Parse(f.Replace("-", "").Substring(2, 4)) > Program.finyear))
                        {
                            dtFilter.Rows.Add(f);
                        }
                    }

                    cmbFY.DataSource = dtFilter;
                    cmbFY.DisplayMember = "FinYear";
                    cmbFY.SelectedIndex = -1;
                }

            }
            catch
            {

            }

            DataTable dtTansvalues = new DataTable();
            // Each line of the file becomes one row in the single "Tan" column, in file order. A
            // missing file leaves the table with no columns.
            if (File.Exists(Application.StartupPath + "\\TANValuesFile.txt"))
            {
                using (FileStream fs = new FileStream(Application.StartupPath + "\\TANValuesFile.txt", FileMode.Open))
                {
                    dtTansvalues.Columns.Add("Tan");
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        while (!sr.EndOfStream)
                        {
                            dtTansvalues.Rows.Add(sr.ReadLine().ToString());
                        }
                    }
                }
            }

            lblExistingVersion.Text = Program.strApplicationVersion;
            lblLatestVersion.Text = Program.streTdsWebVersion;
            lblExistingVersionCorrection.Text = Program.strCorrectionVersion;
            lblLatestVersionCorrection.Text = Program.strCorrectionWebVersion;

            // If either the main or the DNF version check failed, the user is sent to the upgrade
            // tab and the working tabs are disabled. The old-version alert shows only when the
            // main version is the stale one.
            if (!Program.blnIsValidVersion || !Program.blnIsDNFValidVersion)
            {
                tabControl1.SelectedTab = tbUpgrade;

                if (!Program.blnIsValidVersion)
                {
                    lbleTdsOldVersionAlert.Visible = true;
                }
                tbCreateeTds.Enabled = false;
                tbPrint.Enabled = false;
                tbCorrection.Enabled = false;
                tbReadFiles.Enabled = false;
                tbParameters.Enabled = false;
                tbParameters.Enabled = false;
                tbUsefulTool.Enabled = false;
            }

            // A stale correction version only selects the upgrade tab and shows its alert. It
            // disables nothing.
            if (!Program.blnIsCorrectionValidVersion)
            {
                tabControl1.SelectedTab = tbUpgrade;

                lblCorrectionOldVersionAlert.Visible = true;
            }

            if (!Program.blnIsDNFValidVersion)
            {
                tabControl1.SelectedTab = tbUpgrade;
            }

            // Demo mode turns off reading, parameters, printing, signing, mail, correction,
            // surrender and FVU upload, and labels the customer as demo.
            if (Program.blnIsDemoVersion)
            {
                tbReadFiles.Enabled = false;
                tbParameters.Enabled = false;
                tbTracesPrint.Enabled = false;
                tbPaperPrint.Enabled = false;
                tbDigitalSign.Enabled = false;
                tbSMTPDetails.Enabled = false;
                tbCorrection.Enabled = false;
                grpsurrender.Enabled = false;
                btnUploadFVUFile.Enabled = false;
                btnDownloadCorrection.Enabled = true;
                lblCustomerCode.Text = "Customer Code : Demo";
            }
            else
                lblCustomerCode.Text = "Customer Code : " + Program.strCustomerCode;

            lblVersion.Text = "Version : " + Program.strApplicationVersion + " Dated : " + Program.strReleaseDate;

            LoadTracesYear();
            if (Program.blnIsInternetConnected)
            {
                wbBlog.Navigate(strBlogWebPath);
            }
            // The form and quarter combos start unbound. The year and form handlers rebind them
            // once the user makes a choice.
            cmbFormNo.DataSource = null;
            cmbFormNo1.DataSource = null;
            cmbQuarter.DataSource = null;
            cmbQuarter1.DataSource = null;

            ReadParameters();
            dtpSubmittedDate.Value = DateTime.Now;
            loadSMTPDetails();
            LoadPostionDetails();

            if (!optAllPages.Checked && !obtFirstPage.Checked)
            {
                obtFirstPage.Checked = true;
            }

            // Defaults are written only into empty fields, so any value already present is kept.
            if (cmbSignatureAt.Text == string.Empty)
            {
                cmbSignatureAt.Text = "Bottom Right";
            }
            int idx = Document.PageInfoCount;
            // A signature is added to Document and kept in Sig, and its widget offsets get the
            // same defaults that are put into the two text boxes below when those are empty.
            var si = Document.AddSignature();
            Sig = Document.get_Signatures(si);

            Sig.WidgetProps.OffsetX = 325;
            Sig.WidgetProps.OffsetY = 165;
            if (txtHorizontal.Text == string.Empty)
            {
                txtHorizontal.Text = "325";
            }
            if (txtVertical.Text == string.Empty)
            {
                txtVertical.Text = "165";
            }
            pbDigitalSigner.Visible = false;
            string strReadCheckNewFeatures = "";
            // The file holds the version whose new-features notice was already seen. The panel
            // stays hidden only when its trimmed text equals the current version.
            if (File.Exists(strApplicationPath + "\\txtCheckNewFeatures.txt"))
            {
                using (StreamReader sr = new StreamReader(strApplicationPath + "\\txtCheckNewFeatures.txt"))
                {
                    strReadCheckNewFeatures = sr.ReadToEnd().ToString().Trim();
                }
                if (strReadCheckNewFeatures == Program.strApplicationVersion.ToString().Trim())
                {
                    grpNewFeatures.Visible = false;
                    panel1.Visible = false;
                }
                else
                {
                    grpNewFeatures.Visible = true;
                    panel1.Visible = true;
                }
            }
            else
            {
                grpNewFeatures.Visible = true;
                panel1.Visible = true;
                // A missing file is created empty, so the panel shows now and keeps showing until
                // something writes the current version into the file.
                File.Create(strApplicationPath + "\\txtCheckNewFeatures.txt").Dispose();

            }
            if (chkVerifyPanITD.Checked)
            {
                chkNetConnetion.Visible = true;
            }
            else
            {
                chkNetConnetion.Visible = false;
            }
            webBrowser2.Navigate("https://www.vendor-notices.example/etdsnotification.htm");
            // The interval is in milliseconds, so 300000 fires OnTimerEvent every five minutes for
            // as long as the form's message loop runs.
            System.Windows.Forms.Timer datetimeTimer = new System.Windows.Forms.Timer();
            datetimeTimer.Interval = 300000;
            datetimeTimer.Enabled = true;
            datetimeTimer.Tick += new EventHandler(OnTimerEvent);

            try
            {
                // Example: a finyear of 2324 gives "2023-2024 -- " followed by validupto as day,
                // abbreviated month and year. If finyear has fewer than four digits or validupto
                // doesn't parse, the box is left blank.
                txtfinyrdate.Text = "20" + Program.finyear.ToString().Substring(0, 2) + "-20" + Program.finyear.ToString().Substring(2, 2) + " -- " + DateTime.Parse(Program.validupto).ToString("dd-MMM-yyyy");
            }
            catch (Exception ex)
            { txtfinyrdate.Text = ""; }
            cmslcust.Text = "";
            // The customer ID is shown only when the code is neither empty nor the lookup's "NO
            // RECORD FOUND" answer.
            if (Program.cmsl_custcode != "")
            {
                if (Program.cmsl_custcode != "NO RECORD FOUND")
                {
                    cmslcust.Text = "Customer ID : " + Program.cmsl_custcode;
                }
            }

            CreateTracesFolder();
        }
        /// <summary>
        /// Makes sure the traces folder exists and holds traces.md, README.md and Traces.jar,
        /// copying each from the install folder. If the folder already exists, only the missing
        /// files are copied, so existing copies are not overwritten. If it is new, all three are
        /// copied. Any exception stops the remaining copies and is ignored.
        /// </summary>
        private void CreateTracesFolder()
        {
            try
            {

              string destinatiion = "C:\\\\eTdsWizard\\\\traces";
                
                if(Directory.Exists(destinatiion))
                {                   
                    if (!File.Exists(destinatiion + "\\traces.md"))
                        File.Copy("C:\\\\eTdsWizard\\\\traces.md", destinatiion + "\\traces.md");
                    if (!File.Exists(destinatiion + "\\README.md"))
                        File.Copy("C:\\\\eTdsWizard\\\\README.md", destinatiion + "\\README.md");
                    if(!File.Exists(destinatiion + "\\Traces.jar"))
                        File.Copy("C:\\\\eTdsWizard\\\\Traces.jar", destinatiion + "\\Traces.jar");
                }
                else
                {                   
                    Directory.CreateDirectory(destinatiion);
                    File.Copy("C:\\\\eTdsWizard\\\\traces.md", destinatiion + "\\traces.md");
                    File.Copy("C:\\\\eTdsWizard\\\\README.md", destinatiion + "\\README.md");
                    File.Copy("C:\\\\eTdsWizard\\\\Traces.jar", destinatiion + "\\Traces.jar");
                }        
                     

            }
            catch
            { }
           
        }
        /// <summary>
        /// Sends the last four characters of the stored registration key to the license service and
        /// shows the customer ID it returns. If the file is missing or RegKey is empty, an empty
        /// key is sent. Only the first row of the first table in the XML is read. Tls12 is OR-ed
        /// in, so the protocols already enabled stay on.
        /// </summary>
        private void getCMSL()
        {
            string cmslkey = string.Empty;
            
            

            if (File.Exists(Application.StartupPath + "\\SLDetails.xml"))
            {
                DataSet ds = new DataSet();
                ds.ReadXml(Application.StartupPath + "\\SLDetails.xml");
                if (ds.Tables[0].Rows[0]["RegKey"].ToString() != "")
                {
                    cmslkey = ds.Tables[0].Rows[0]["RegKey"].ToString().Substring(ds.Tables[0].Rows[0]["RegKey"].ToString().Length - 4);
                }
            }

            eTDSWizard2122.tellaniaCMSL.UpgradeLicense u = new eTDSWizard2122.tellaniaCMSL.UpgradeLicense();

            System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

            Program.cmsl_custcode = u.GetCustSerialNoByLicNo(cmslkey);

            if (Program.cmsl_custcode != "NO RECORD FOUND")
            {
                cmslcust.Text = "Customer ID : " + Program.cmsl_custcode;
            }
            else
            {
                cmslcust.Text = "";
            }
        }
        /// <summary>
        /// Runs on every timer tick. A failed registration check is reported but leaves the timer
        /// running, so the check repeats on the next tick.
        /// </summary>
        private void OnTimerEvent(object sender, EventArgs e)
        {
            oReturnStatus = valid_Regkey();
            if (!oReturnStatus.pro_status)
            {
                // Mono raises a timer's Tick outside the window's exception handling, where an exception
                // ends the program: the failure is shown as one that leaves a handler.
                Program.ShowException(new Exception(oReturnStatus.pro_description));
            }
        }

        /// <summary>
        /// Returns a fixed list of years, newest first.
        /// </summary>
        private IEnumerable<string> LoadFinYearForFY()
        {

            List<string> listFinYear = new List<string>();
            try
            {

                listFinYear.Add("2023-24");
                listFinYear.Add("2022-23");
                listFinYear.Add("2021-22");
                listFinYear.Add("2020-21");
                listFinYear.Add("2019-20");
                listFinYear.Add("2018-19");
                listFinYear.Add("2017-18");
            }
            catch (Exception ex2)
            {
                throw ex2;
            }
            return listFinYear;
        }

        /// <summary>
        /// Exit closes every open form and ends the message loop, so closing this window ends the
        /// program.
        /// </summary>
        private void frmMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Replaces each control's caption with the resource string stored under the control's
        /// Name, using the resource set for the fixed language. Controls with empty text, and names
        /// with no resource string, keep their text. Any exception ends the pass, and controls not
        /// reached by then keep their text.
        /// </summary>
        private void Globalization()
        {
            string clientCountryName = "English";

            try
            {
                System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("eTDSWizard.WinForm.ResourceFiles." + clientCountryName, this.GetType().Assembly);

                var allControl = GetAll(this, null);
                foreach (Control ctrl in allControl)
                {
                    if (!string.IsNullOrEmpty(ctrl.Text))
                    {
                        if (!string.IsNullOrEmpty(resourceManager.GetString(ctrl.Name)))
                            ctrl.Text = resourceManager.GetString(ctrl.Name);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks the control tree recursively. Each child's descendants come first, then the direct
        /// children themselves. With a type given, only controls of exactly that type pass, so
        /// subclasses are left out.
        /// </summary>
        public IEnumerable<Control> GetAll(Control control, Type type = null)
        {
            var controls = control.Controls.Cast<Control>();

            if (type == null) return controls.SelectMany(ctrl => GetAll(ctrl, type)).Concat(controls);
            return controls.SelectMany(ctrl => GetAll(ctrl, type))
                                      .Concat(controls)
                                      .Where(c => c.GetType() == type);
        }

        /// <summary>
        /// Returns the distinct active years for the product that are not later than the current
        /// year, newest first. The current year comes from Program.finyear, or else from
        /// Program.strFinancialYear. Example: a finyear of 2324 builds "2023-2024", which becomes
        /// 202324, and then "2022-23" as 202223 passes. Ordering the "YYYY-YY" strings descending
        /// puts newer years first. On error a message box is shown and null is returned.
        /// </summary>
        public IEnumerable<string> LaodFinYear(string strProductName)
        {

            IEnumerable<string> rtnValue = null;
            try
            {
                if (Program.finyear > 0)
                {
                    var fy = "20" + Program.finyear.ToString().Substring(0, 2) + "-20" + Program.finyear.ToString().Substring(2, 2);
                    rtnValue = dsConfig.Tables["MasterConfig"].AsEnumerable()
                                    .Where(s => s.Field<string>("Active").ToUpper() == "TRUE" &&
                                            s.Field<string>("ProductName") == strProductName &&
                                            !(Convert.ToInt32(s.Field<string>("FinYear").Replace("-", "").Trim()) > Convert.ToInt32(fy.Replace("-20", "")))
                                          )
                                    .OrderByDescending(s => s.Field<string>("FinYear")).Select(s => s.Field<string>("FinYear")).Distinct().ToList();
                }
                else
                {

                    rtnValue = dsConfig.Tables["MasterConfig"].AsEnumerable()
                                    .Where(s => s.Field<string>("Active").ToUpper() == "TRUE" &&
                                            s.Field<string>("ProductName") == strProductName &&
                                            !(Convert.ToInt32(s.Field<string>("FinYear").Replace("-", "").Trim()) > Convert.ToInt32(Program.strFinancialYear.Replace("-20", "")))
                                          )
                                    .OrderByDescending(s => s.Field<string>("FinYear")).Select(s => s.Field<string>("FinYear")).Distinct().ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return rtnValue;

        }

        /// <summary>
        /// In this query, Active must be exactly lower-case "true", unlike the case-insensitive
        /// test in LaodFinYear. An empty year returns null, not an empty list.
        /// </summary>
        public IEnumerable<string> LoadFormType(string selectedYear, string strProductName)
        {
            IEnumerable<string> rtnValue = null;
            if (selectedYear == "") return rtnValue;

            try
            {
                rtnValue = dsConfig.Tables["MasterConfig"].AsEnumerable().Where(s => (s.Field<string>("Active") == "true" && s.Field<string>("FinYear") == selectedYear) && (s.Field<string>("ProductName") == strProductName)).Select(s => s.Field<string>("FormNo")).Distinct().ToList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return rtnValue;
        }

        /// <summary>
        /// Reads only the first matching row and lists each Q1–Q4 column whose value is "Y".
        /// Example: with Q1=Y, Q2=N, Q3=Y, Q4=N the result is Q1, Q3. No matching row makes
        /// CopyToDataTable throw. The message is then shown and an empty list is returned.
        /// </summary>
        public IEnumerable<string> LoadQuarter(string selectedYear, string selectedFormNo, string strProductName)
        {

            List<string> rtnValue = new List<string>();
            if ((selectedFormNo == "") || (selectedYear == ""))
                return rtnValue;
            else
            {
                try
                {
                    string[] strQuarter = { "Q1", "Q2", "Q3", "Q4" };

                    DataTable dtMaster = dsConfig.Tables["MasterConfig"].AsEnumerable().Where(s => (s.Field<string>("Active") == "true" && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == selectedYear && s.Field<string>("FormNo") == selectedFormNo)).CopyToDataTable();

                    foreach (string strQ in strQuarter)
                    {
                        if (dtMaster.Rows[0][strQ].ToString() == "Y")
                            rtnValue.Add(strQ);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return rtnValue;
            }

        }

        /// <summary>
        /// Builds the file dialog filter as description|pattern pairs. Only the product whose code
        /// matches the current application code is also offered .xlsx.
        /// </summary>
        public string SelectExcelSheet()
        {
            string strSelectExcelSheet;
            if (Program.streTds1LacProductCode == Program.strCurrentApplicationProductCode)
            {
                strSelectExcelSheet = @"Excel File (*.xls)|*.xls|Excel File (*.xlsx*)|*.xlsx*";
            }
            else
            {
                strSelectExcelSheet = @"Excel File (*.xls)|*.xls";
            }
            return strSelectExcelSheet;
        }

        private void btnBrowseExcel_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgPackages = new OpenFileDialog();

            dlgPackages.Filter = SelectExcelSheet();


            if (dlgPackages.ShowDialog() == DialogResult.OK)
                txtExcelFilePath.Text = dlgPackages.FileName;
        }

        /// <summary>
        /// Posts the JSON-serialized registration key to the activation service and parses the
        /// reply. The protocol settings are changed before the request so that it uses them. The
        /// call sets the shared fields oproductactivation, oJson, oReturnStatus and oJsonResult. A
        /// non-zero Status in the reply only shows a message, and the result is still success. Only
        /// a failure to serialize, send or parse returns false, with its message.
        /// </summary>
        private eTDSWizard2122.Common.ReturnStatus valid_Regkey()
        {
            try
            {

                oproductactivation = new productactivation();
                oproductactivation.RegistrationKey = SoftLicensingService.Activation.GetRegistrationKey(ofrmLicense.strProductCode);

                oJson = new Json();
                oReturnStatus = oJson.JsonStringFormat(oproductactivation.GetType(), oproductactivation);
                if (!oReturnStatus.pro_status)
                {
                    throw new Exception(oReturnStatus.pro_description);
                }

                ServicePointManager.Expect100Continue = false;
                ServicePointManager.MaxServicePointIdleTime = 0;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                oReturnStatus = oJson.API_Request("http://www.vendor.example/productactivation/api/productactivation/regkey", "POST", oReturnStatus.pro_description);

                if (!oReturnStatus.pro_status)
                {
                    throw new Exception("An Error occurred While Generating regkey " + oReturnStatus.pro_description);
                }

                oJsonResult = new JsonResult();
                oReturnStatus = oJson.Json_Return(oReturnStatus.pro_description, oJsonResult);
                if (!oReturnStatus.pro_status)
                {
                    throw new Exception(oReturnStatus.pro_description);
                }

                oJsonResult = (JsonResult)oReturnStatus.pro_object;



                if (oJsonResult.Status.ToString() != "0")
                {


                    MessageBox.Show(oJsonResult.Result.Replace("_", "") + oReturnStatus.pro_description, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }

                return new ReturnStatus(true, "success");

            }
            catch (Exception ex)
            {
                return new ReturnStatus(false, ex.Message);
            }
        }

        private void cmbFY_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every year change resets strProductName before the queries use it.
            strProductName = "eTdsWizard";
            // Clearing the year blanks the labels but leaves the form combo bound to the previous
            // year's list.
            if (cmbFY.SelectedIndex == -1 || cmbFY.Text == "")
            {
                txtAY.Text = "";
                lblFVUVersion.Text = "";
                lblSection.Text = "";
            }
            else
            {
                cmbFormNo.DataSource = LoadFormType(cmbFY.Text.ToString(), strProductName);
                cmbFormNo.SelectedIndex = -1;
                try
                {
                    // Example: "2022-23" gives 2022+1 = 2023 and 23+1 = 24, so the assessment year
                    // is "2023-24". Text that doesn't fit this layout leaves the box unchanged.
                    txtAY.Text = (Convert.ToInt16(cmbFY.Text.Substring(0, 4)) + 1).ToString() + "-" + (Convert.ToInt16(cmbFY.Text.Substring(5, 2)) + 1).ToString("00");
                }
                catch
                {
                }

                // SingleOrDefault returns null when no row matches and throws when the year maps
                // to more than one distinct config name.
                string strConfigFile = dsConfig.Tables["MasterConfig"].AsEnumerable().Where(s => s.Field<string>("Active").ToUpper() == "TRUE" && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == cmbFY.Text).Select(s => s.Field<string>("ValidJARConfigNAme")).Distinct().SingleOrDefault();

                using (DataTable dt = (loadConfigFiles.LoadingConfigFiles(strConfigFile)))
                {
                    strValidFVUVersion = GetLatestFVUVersion(dt, cmbFY.Text);
                    lblFVUVersion.Text = "FVU Version : " + strValidFVUVersion;
                }

                // The CSI download button is hidden for years starting in 2023 or later and shown
                // for earlier years.
                if (Convert.ToInt16(cmbFY.Text.Substring(0, 4)) >= 2023)
                {
                    btnDownloadCSI.Visible = false;
                }
                else
                {
                    btnDownloadCSI.Visible = true;
                }
            }
        }

        private void cmbFormNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            strProductName = "eTdsWizard";
            if (cmbFormNo.SelectedIndex == -1)
            {
                strTemplatePath = "";
                strSamplePath = "";
                strTemplateFileName = "";
                strSampleFileName = "";
                strSampleNilPath = "";
                strSampleNilTemplate = "";
                strFormDesc = "";
                lblFormDesc.Text = strFormDesc;
                lblSection.Text = "";
            }
            else
            {

                // This is the same product-code test SelectExcelSheet uses, so .xlsx templates are
                // chosen only where .xlsx input is also offered.
                if (Program.streTds1LacProductCode == Program.strCurrentApplicationProductCode)
                    blnIsXLXSLicensed = true;
                else
                    blnIsXLXSLicensed = false;

                cmbQuarter.DataSource = LoadQuarter(cmbFY.Text.ToString(), cmbFormNo.Text.ToString(), strProductName);

                // This runs before the quarter selection is reset, so it gets whatever quarter
                // text the fresh binding just left in cmbQuarter.
                loadConfigFiles.GetSampleAndTemplateName(strProductName, strApplicationPath, dsConfig.Tables["MasterConfig"], blnIsXLXSLicensed, cmbFY.Text, cmbFormNo.Text, cmbQuarter.Text, out strTemplatePath, out strTemplateFileName, out  strSamplePath, out strSampleFileName, out strSampleNilPath, out strSampleNilTemplate, out strFormDesc);
                lblFormDesc.Text = strFormDesc;

                cmbQuarter.SelectedIndex = -1;
                // The section codes come from the single distinct value for this product, form and
                // year. More than one distinct value makes SingleOrDefault throw.
                string strSectionCodes = dsConfig.Tables["MasterConfig"]
                    .AsEnumerable()
                    .Where(s => s.Field<string>("Active").ToUpper() == "TRUE" &&
                        s.Field<string>("ProductName") == strProductName
                        && s.Field<string>("FormNo") == cmbFormNo.Text
                        && s.Field<string>("FinYear") == cmbFY.Text
                        )
                    .Select(s => s.Field<string>("SectionCodes")).Distinct().SingleOrDefault();
                lblSection.Text = "Sections : " + strSectionCodes;
            }
        }
    }
}
