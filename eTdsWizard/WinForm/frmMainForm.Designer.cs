// Designer code of the main window: constructs every control declared in frmMainForm.cs,
// lays out the ones that InitializeComponentPart2 (frmMainForm.Designer.CreatePrintTabs.cs) and
// InitializeComponentPart4 (frmMainForm.Designer.OtherTabs.cs) leave out, puts them into their containers and
// wires the form's handlers. Also draws the captions of the owner-drawn tab strips.
namespace eTDSWizard.WinForm
{
    public partial class frmMainForm
    {
        /// <summary>
        /// Required method for Designer support. Part2 and Part4 configure the controls they name;
        /// this method constructs all controls first, then configures the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbCreateeTds = new System.Windows.Forms.TabPage();
            this.tbReadFiles = new System.Windows.Forms.TabPage();
            this.tbPrint = new System.Windows.Forms.TabPage();
            this.tbCorrection = new System.Windows.Forms.TabPage();
            this.tbParameters = new System.Windows.Forms.TabPage();
            this.tbUpgrade = new System.Windows.Forms.TabPage();
            this.tbUsefulTool = new System.Windows.Forms.TabPage();
            this.tbSupport = new System.Windows.Forms.TabPage();
            this.tbLicense = new System.Windows.Forms.TabPage();
            this.GroupBox7 = new System.Windows.Forms.GroupBox();
            this.grpCreateXML = new System.Windows.Forms.GroupBox();
            this.btnCreateeTds = new System.Windows.Forms.Button();
            this.btnBrowseExcel = new System.Windows.Forms.Button();
            this.txtExcelFilePath = new System.Windows.Forms.TextBox();
            this.lblExcelPath = new System.Windows.Forms.Label();
            this.grpDesc = new System.Windows.Forms.GroupBox();
            this.lnkFindeTds = new System.Windows.Forms.LinkLabel();
            this.lnkOpen27A = new System.Windows.Forms.LinkLabel();
            this.lnkOpenControlSheet = new System.Windows.Forms.LinkLabel();
            this.lblSelectCSI = new System.Windows.Forms.Label();
            this.btnValidateeTds = new System.Windows.Forms.Button();
            this.txtCSIFile = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.GroupBox9 = new System.Windows.Forms.GroupBox();
            this.lblFormDesc = new System.Windows.Forms.Label();
            this.txtAY = new System.Windows.Forms.TextBox();
            this.lblAssessmentYear = new System.Windows.Forms.Label();
            this.cmbQuarter = new System.Windows.Forms.ComboBox();
            this.lblQuarter = new System.Windows.Forms.Label();
            this.cmbFormNo = new System.Windows.Forms.ComboBox();
            this.lblFormNo = new System.Windows.Forms.Label();
            this.lblAY = new System.Windows.Forms.Label();
            this.cmbFY = new System.Windows.Forms.ComboBox();
            this.lblFVUVersion = new System.Windows.Forms.Label();
            this.btnBrowseCSI = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.tabPage12 = new System.Windows.Forms.TabPage();
            this.tabPage13 = new System.Windows.Forms.TabPage();
            this.tabPage14 = new System.Windows.Forms.TabPage();
            this.tabPage15 = new System.Windows.Forms.TabPage();
            this.optReadJusti = new System.Windows.Forms.RadioButton();
            this.optReadCorrection = new System.Windows.Forms.RadioButton();
            this.optReadFVU = new System.Windows.Forms.RadioButton();
            this.grpReadFVU = new System.Windows.Forms.GroupBox();
            this.btnReadFile = new System.Windows.Forms.Button();
            this.btnBrowseFVU = new System.Windows.Forms.Button();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lnkLaunchTemplate = new System.Windows.Forms.LinkLabel();
            this.lnkLaunchSample = new System.Windows.Forms.LinkLabel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.btnDNF = new System.Windows.Forms.Button();
            this.lblDNF = new System.Windows.Forms.Label();
            this.pnleTds = new System.Windows.Forms.Panel();
            this.pnlcontrol = new System.Windows.Forms.Panel();
            this.pnlForm27A = new System.Windows.Forms.Panel();
            this.pnlResponse = new System.Windows.Forms.Panel();
            this.lnkOpenErrorFile = new System.Windows.Forms.LinkLabel();
            this.lnkLaunchNILSample = new System.Windows.Forms.LinkLabel();
            this.btnDownloadCSI = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl3 = new System.Windows.Forms.TabControl();
            this.tbPaperPrint = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.optForm1612BA = new System.Windows.Forms.RadioButton();
            this.optTDSStatement = new System.Windows.Forms.RadioButton();
            this.optChallan = new System.Windows.Forms.RadioButton();
            this.optPaperReturnAnnexure = new System.Windows.Forms.RadioButton();
            this.optForm27D = new System.Windows.Forms.RadioButton();
            this.optPaperReturn = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.txtAY1 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbQuarter1 = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbFormNo1 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.cmbFY1 = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnPaperReturn = new System.Windows.Forms.Button();
            this.btnBrwsExcelPrint = new System.Windows.Forms.Button();
            this.txtExcelPathPrint = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.tbTracesPrint = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.optTraces16 = new System.Windows.Forms.RadioButton();
            this.optTraces16A = new System.Windows.Forms.RadioButton();
            this.optTraces27D = new System.Windows.Forms.RadioButton();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.btnExportReport = new System.Windows.Forms.Button();
            this.btnBrowseTracesExcel = new System.Windows.Forms.Button();
            this.txtTracesExcelFile = new System.Windows.Forms.TextBox();
            this.lblSelectTracesExcel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnBrowseZIP = new System.Windows.Forms.Button();
            this.cmbFYTraces = new System.Windows.Forms.ComboBox();
            this.txtZIPFile = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lnkJavaDwnld = new System.Windows.Forms.LinkLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCheckJava = new System.Windows.Forms.Button();
            this.chkFirstPage = new System.Windows.Forms.CheckBox();
            this.txtTAN = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.wbTDSRateChart = new System.Windows.Forms.WebBrowser();
            this.tabPage18 = new System.Windows.Forms.TabPage();
            this.wbTCSRateChart = new System.Windows.Forms.WebBrowser();
            this.wbFilingDates = new System.Windows.Forms.WebBrowser();
            this.wbFilingFees = new System.Windows.Forms.WebBrowser();
            this.btnCorrectionLaunch = new System.Windows.Forms.Button();
            this.btnReadCorrection = new System.Windows.Forms.Button();
            this.grpReadCorrection = new System.Windows.Forms.GroupBox();
            this.tbLog = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.dgLogs = new System.Windows.Forms.DataGridView();
            this.wbIncomeCalc = new System.Windows.Forms.WebBrowser();
            this.wbTDSCalc = new System.Windows.Forms.WebBrowser();
            this.wbUsefulLinks = new System.Windows.Forms.WebBrowser();
            this.wbSupports = new System.Windows.Forms.WebBrowser();
            this.lblSection = new System.Windows.Forms.Label();
            this.cmbTracesQuarter = new System.Windows.Forms.ComboBox();
            this.lblTracesQtr = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.grpReadJusti = new System.Windows.Forms.GroupBox();
            this.label41 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.grpLicDetails = new System.Windows.Forms.GroupBox();
            this.txtSerialNo = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.txtProductCode = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.txtProductKey = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.txtRegKey = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.txtRegEmail = new System.Windows.Forms.TextBox();
            this.txtDealerCode = new System.Windows.Forms.TextBox();
            this.txtCustCode = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.lnkCustLogin = new System.Windows.Forms.LinkLabel();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.lblDownloadUpgrade = new System.Windows.Forms.LinkLabel();
            this.label57 = new System.Windows.Forms.Label();
            this.label56 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.lnkeTdsReleasenote = new System.Windows.Forms.LinkLabel();
            this.label52 = new System.Windows.Forms.Label();
            this.btnDownloadeTds = new System.Windows.Forms.Button();
            this.label50 = new System.Windows.Forms.Label();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.lnkCorrectionReleaseNote = new System.Windows.Forms.LinkLabel();
            this.label51 = new System.Windows.Forms.Label();
            this.btnDownloadCorrection = new System.Windows.Forms.Button();
            this.label53 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.wbBlog = new System.Windows.Forms.WebBrowser();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.label62 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.btnParameterUpdate = new System.Windows.Forms.Button();
            this.txtAutoBackUpBrowse = new System.Windows.Forms.Button();
            this.txtAutoBackUpPath = new System.Windows.Forms.TextBox();
            this.label59 = new System.Windows.Forms.Label();
            this.groupBox27 = new System.Windows.Forms.GroupBox();
            this.label60 = new System.Windows.Forms.Label();
            this.dtpSubmittedDate = new System.Windows.Forms.DateTimePicker();
            this.label66 = new System.Windows.Forms.Label();
            this.label65 = new System.Windows.Forms.Label();
            this.label64 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.chkLateFees = new System.Windows.Forms.CheckBox();
            this.chkListPanTRACES = new System.Windows.Forms.CheckBox();
            this.chkVerifyPanITD = new System.Windows.Forms.CheckBox();
            this.lblTotatLogCount = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.label69 = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.grpLicNotFound = new System.Windows.Forms.GroupBox();
            this.btnGetLICDetails = new System.Windows.Forms.Button();
            this.txtGetLICProductKey = new System.Windows.Forms.TextBox();
            this.label78 = new System.Windows.Forms.Label();
            this.lbleTdsOldVersionAlert = new System.Windows.Forms.Label();
            this.lblLatestVersion = new System.Windows.Forms.Label();
            this.lblExistingVersion = new System.Windows.Forms.Label();
            this.lblCorrectionOldVersionAlert = new System.Windows.Forms.Label();
            this.lblLatestVersionCorrection = new System.Windows.Forms.Label();
            this.lblExistingVersionCorrection = new System.Windows.Forms.Label();
            this.grpChallanParameter = new System.Windows.Forms.GroupBox();
            this.btnePayment = new System.Windows.Forms.Button();
            this.btnChallanPrint = new System.Windows.Forms.Button();
            this.dtpChallanPrintDate = new System.Windows.Forms.DateTimePicker();
            this.label80 = new System.Windows.Forms.Label();
            this.dtpChequeDate = new System.Windows.Forms.DateTimePicker();
            this.label76 = new System.Windows.Forms.Label();
            this.txtBankName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.optCompanies = new System.Windows.Forms.RadioButton();
            this.optOtherCompanies = new System.Windows.Forms.RadioButton();
            this.cmbTDSCode = new System.Windows.Forms.ComboBox();
            this.label77 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.cmbChallanNo = new System.Windows.Forms.ComboBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.label89 = new System.Windows.Forms.Label();
            this.label90 = new System.Windows.Forms.Label();
            this.label91 = new System.Windows.Forms.Label();
            this.label92 = new System.Windows.Forms.Label();
            this.lblCustomerCode = new System.Windows.Forms.Label();
            this.lblBottomEmail = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblOltas = new System.Windows.Forms.LinkLabel();
            this.label82 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.lblWeb = new System.Windows.Forms.Label();
            this.pbWeb = new System.Windows.Forms.PictureBox();
            this.label86 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label85 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.dtpPrintDate = new System.Windows.Forms.DateTimePicker();
            this.lblPrintDate = new System.Windows.Forms.Label();
            this.dtpPrintDateTraces = new System.Windows.Forms.DateTimePicker();
            this.lblPrintDateTraces = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.chkFastForward = new System.Windows.Forms.CheckBox();
            this.btnReadJustification = new System.Windows.Forms.Button();
            this.tb15G15H = new System.Windows.Forms.TabPage();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.label88 = new System.Windows.Forms.Label();
            this.label93 = new System.Windows.Forms.Label();
            this.label94 = new System.Windows.Forms.Label();
            this.label95 = new System.Windows.Forms.Label();
            this.chkeTdsDNFSettingPopup = new System.Windows.Forms.CheckBox();
            this.chk197CertValidation = new System.Windows.Forms.CheckBox();
            this.tbDigitalSign = new System.Windows.Forms.TabPage();
            this.groupBox28 = new System.Windows.Forms.GroupBox();
            this.btnBrowseDigitalSignature = new System.Windows.Forms.Button();
            this.txtUnsignedPDFfolder = new System.Windows.Forms.TextBox();
            this.label100 = new System.Windows.Forms.Label();
            this.label101 = new System.Windows.Forms.Label();
            this.cmbSelectCertificate = new System.Windows.Forms.ComboBox();
            this.label102 = new System.Windows.Forms.Label();
            this.optAllPages = new System.Windows.Forms.RadioButton();
            this.obtFirstPage = new System.Windows.Forms.RadioButton();
            this.btnSavedSignedPDFfolder = new System.Windows.Forms.Button();
            this.txtSavedSignedPDFfolder = new System.Windows.Forms.TextBox();
            this.label103 = new System.Windows.Forms.Label();
            this.btnSign = new System.Windows.Forms.Button();
            this.groupBox29 = new System.Windows.Forms.GroupBox();
            this.btneMail = new System.Windows.Forms.Button();
            this.btneMailList = new System.Windows.Forms.Button();
            this.txteMailList = new System.Windows.Forms.TextBox();
            this.label104 = new System.Windows.Forms.Label();
            this.label105 = new System.Windows.Forms.Label();
            this.label106 = new System.Windows.Forms.Label();
            this.btnSignedPDFFolder = new System.Windows.Forms.Button();
            this.txtSignedPDFFolder = new System.Windows.Forms.TextBox();
            this.label107 = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.label108 = new System.Windows.Forms.Label();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.btnSendToOutlook = new System.Windows.Forms.Button();
            this.tbSMTPDetails = new System.Windows.Forms.TabPage();
            this.groupBox30 = new System.Windows.Forms.GroupBox();
            this.txtCCTo = new System.Windows.Forms.TextBox();
            this.txtSenderName = new System.Windows.Forms.TextBox();
            this.btnTestMail = new System.Windows.Forms.Button();
            this.btnSaveSMTP = new System.Windows.Forms.Button();
            this.txtSenderMailID = new System.Windows.Forms.TextBox();
            this.label109 = new System.Windows.Forms.Label();
            this.label110 = new System.Windows.Forms.Label();
            this.label111 = new System.Windows.Forms.Label();
            this.txtSMTPServer = new System.Windows.Forms.TextBox();
            this.label112 = new System.Windows.Forms.Label();
            this.txtPortNumber = new System.Windows.Forms.TextBox();
            this.label115 = new System.Windows.Forms.Label();
            this.txtPasswordSMTP = new System.Windows.Forms.TextBox();
            this.label114 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.label113 = new System.Windows.Forms.Label();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.label116 = new System.Windows.Forms.Label();
            this.label122 = new System.Windows.Forms.Label();
            this.label121 = new System.Windows.Forms.Label();
            this.label120 = new System.Windows.Forms.Label();
            this.label119 = new System.Windows.Forms.Label();
            this.label118 = new System.Windows.Forms.Label();
            this.label117 = new System.Windows.Forms.Label();
            this.cmbSignatureAt = new System.Windows.Forms.ComboBox();
            this.label124 = new System.Windows.Forms.Label();
            this.txtVertical = new System.Windows.Forms.TextBox();
            this.txtHorizontal = new System.Windows.Forms.TextBox();
            this.label126 = new System.Windows.Forms.Label();
            this.label125 = new System.Windows.Forms.Label();
            this.optReadFVU1 = new System.Windows.Forms.RadioButton();
            this.pbDigitalSigner = new System.Windows.Forms.ProgressBar();
            this.pgSignDoc = new System.Windows.Forms.ProgressBar();
            this.optSlip = new System.Windows.Forms.RadioButton();
            this.groupBox32 = new System.Windows.Forms.GroupBox();
            this.cmbEstMonth = new System.Windows.Forms.ComboBox();
            this.label145 = new System.Windows.Forms.Label();
            this.cmbEstQuarter1 = new System.Windows.Forms.ComboBox();
            this.cmbEstFormNo1 = new System.Windows.Forms.ComboBox();
            this.label146 = new System.Windows.Forms.Label();
            this.txtEstAY = new System.Windows.Forms.TextBox();
            this.cmbEstFY = new System.Windows.Forms.ComboBox();
            this.dtpExportDate = new System.Windows.Forms.DateTimePicker();
            this.label147 = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnBrowseExport = new System.Windows.Forms.Button();
            this.txtEstimationSlip = new System.Windows.Forms.TextBox();
            this.label148 = new System.Windows.Forms.Label();
            this.label149 = new System.Windows.Forms.Label();
            this.chkNetConnetion = new System.Windows.Forms.CheckBox();
            this.picNilReturn = new System.Windows.Forms.PictureBox();
            this.lblFAQ = new System.Windows.Forms.Label();
            this.picFAQ = new System.Windows.Forms.PictureBox();
            this.chkSignSingle = new System.Windows.Forms.CheckBox();
            this.btnTracesLogIn = new System.Windows.Forms.Button();
            this.obtLastPage = new System.Windows.Forms.RadioButton();
            this.tabSupport = new System.Windows.Forms.TabPage();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.btnSupport = new System.Windows.Forms.Button();
            this.pbBottomEmail = new System.Windows.Forms.PictureBox();
            this.pbRequestCallBack = new System.Windows.Forms.PictureBox();
            this.pbContactUs = new System.Windows.Forms.PictureBox();
            this.btn15GH = new System.Windows.Forms.Button();
            this.lnkForm16With12BATemplate = new System.Windows.Forms.LinkLabel();
            this.btnBrowseZIPB = new System.Windows.Forms.Button();
            this.txtZIPFileB = new System.Windows.Forms.TextBox();
            this.lblTraceZipFileB = new System.Windows.Forms.Label();
            this.chkgenerateonly12BA = new System.Windows.Forms.CheckBox();
            this.grpNewFeatures = new System.Windows.Forms.GroupBox();
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.btnFeatureClose = new System.Windows.Forms.Button();
            this.chkNewFeatures = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabFVU = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnUploadFVUFile = new System.Windows.Forms.Button();
            this.label81 = new System.Windows.Forms.Label();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.linkLabel5 = new System.Windows.Forms.LinkLabel();
            this.btnsurrender = new System.Windows.Forms.Button();
            this.grpOnline = new System.Windows.Forms.GroupBox();
            this.txtRegKeyOnline = new System.Windows.Forms.TextBox();
            this.btnValidate = new System.Windows.Forms.Button();
            this.txtprokey = new System.Windows.Forms.TextBox();
            this.lblRegKey = new System.Windows.Forms.Label();
            this.label87 = new System.Windows.Forms.Label();
            this.grpsurrender = new System.Windows.Forms.GroupBox();
            this.label97 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.label98 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.label96 = new System.Windows.Forms.Label();
            this.txtfinyrdate = new System.Windows.Forms.TextBox();
            this.label99 = new System.Windows.Forms.Label();
            this.btnDownloadCsiIT = new System.Windows.Forms.Button();
            this.cmslcust = new System.Windows.Forms.Label();
            this.lblFVUNote = new System.Windows.Forms.Label();
            this.lblChatbot = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbCreateeTds.SuspendLayout();
            this.tbReadFiles.SuspendLayout();
            this.tbPrint.SuspendLayout();
            this.tbCorrection.SuspendLayout();
            this.tbParameters.SuspendLayout();
            this.tbUpgrade.SuspendLayout();
            this.tbUsefulTool.SuspendLayout();
            this.tbSupport.SuspendLayout();
            this.tbLicense.SuspendLayout();
            this.GroupBox7.SuspendLayout();
            this.grpCreateXML.SuspendLayout();
            this.grpDesc.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.GroupBox9.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage12.SuspendLayout();
            this.tabPage13.SuspendLayout();
            this.tabPage14.SuspendLayout();
            this.tabPage15.SuspendLayout();
            this.grpReadFVU.SuspendLayout();
            this.pnleTds.SuspendLayout();
            this.pnlcontrol.SuspendLayout();
            this.pnlForm27A.SuspendLayout();
            this.pnlResponse.SuspendLayout();
            this.tabControl3.SuspendLayout();
            this.tbPaperPrint.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.tbTracesPrint.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.tabPage18.SuspendLayout();
            this.grpReadCorrection.SuspendLayout();
            this.tbLog.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.grpReadJusti.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.grpLicDetails.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox22.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.groupBox24.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.groupBox27.SuspendLayout();
            this.grpLicNotFound.SuspendLayout();
            this.grpChallanParameter.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.tb15G15H.SuspendLayout();
            this.groupBox25.SuspendLayout();
            this.tbDigitalSign.SuspendLayout();
            this.groupBox28.SuspendLayout();
            this.groupBox29.SuspendLayout();
            this.tbSMTPDetails.SuspendLayout();
            this.groupBox30.SuspendLayout();
            this.groupBox32.SuspendLayout();
            this.tabSupport.SuspendLayout();
            this.grpNewFeatures.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabFVU.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpOnline.SuspendLayout();
            this.grpsurrender.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgLogs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWeb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNilReturn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFAQ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomEmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRequestCallBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContactUs)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbCreateeTds);
            this.tabControl1.Controls.Add(this.tbReadFiles);
            this.tabControl1.Controls.Add(this.tbPrint);
            this.tabControl1.Controls.Add(this.tbCorrection);
            this.tabControl1.Controls.Add(this.tbParameters);
            this.tabControl1.Controls.Add(this.tbUpgrade);
            this.tabControl1.Controls.Add(this.tbUsefulTool);
            this.tabControl1.Controls.Add(this.tbSupport);
            this.tabControl1.Controls.Add(this.tbLicense);
            this.tabControl1.Controls.Add(this.tbLog);
            this.tabControl1.Controls.Add(this.tb15G15H);
            this.tabControl1.Controls.Add(this.tabSupport);
            this.tabControl1.Controls.Add(this.tabFVU);
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabControl1.Location = new System.Drawing.Point(4, 58);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(992, 592);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tbCreateeTds
            // 
            this.tbCreateeTds.Controls.Add(this.GroupBox7);
            this.tbCreateeTds.Controls.Add(this.lblStatus);
            this.tbCreateeTds.Controls.Add(this.progressBar1);
            this.tbCreateeTds.BackColor = System.Drawing.Color.White;
            this.tbCreateeTds.Location = new System.Drawing.Point(4, 23);
            this.tbCreateeTds.Name = "tbCreateeTds";
            this.tbCreateeTds.Padding = new System.Windows.Forms.Padding(3);
            this.tbCreateeTds.Size = new System.Drawing.Size(984, 565);
            this.tbCreateeTds.TabIndex = 0;
            this.tbCreateeTds.Text = "Create eTds";
            // 
            // GroupBox7
            // 
            this.GroupBox7.Controls.Add(this.groupBox3);
            this.GroupBox7.Controls.Add(this.GroupBox9);
            this.GroupBox7.Controls.Add(this.grpCreateXML);
            this.GroupBox7.Controls.Add(this.grpDesc);
            this.GroupBox7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupBox7.ForeColor = System.Drawing.Color.Black;
            this.GroupBox7.Location = new System.Drawing.Point(6, 0);
            this.GroupBox7.Name = "GroupBox7";
            this.GroupBox7.Size = new System.Drawing.Size(972, 480);
            this.GroupBox7.TabIndex = 0;
            this.GroupBox7.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblAY);
            this.groupBox3.Controls.Add(this.cmbFY);
            this.groupBox3.Controls.Add(this.lblFormNo);
            this.groupBox3.Controls.Add(this.cmbFormNo);
            this.groupBox3.Controls.Add(this.lblQuarter);
            this.groupBox3.Controls.Add(this.cmbQuarter);
            this.groupBox3.Controls.Add(this.lblAssessmentYear);
            this.groupBox3.Controls.Add(this.txtAY);
            this.groupBox3.Controls.Add(this.lblFVUVersion);
            this.groupBox3.Controls.Add(this.chkFastForward);
            this.groupBox3.Controls.Add(this.lblSection);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.ForeColor = System.Drawing.Color.Black;
            this.groupBox3.Location = new System.Drawing.Point(8, 10);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(620, 118);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Selections";
            // 
            // lblAY
            // 
            this.lblAY.AutoSize = true;
            this.lblAY.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAY.Location = new System.Drawing.Point(15, 25);
            this.lblAY.Name = "lblAY";
            this.lblAY.Size = new System.Drawing.Size(84, 15);
            this.lblAY.TabIndex = 0;
            this.lblAY.Text = "Financial Year";
            // 
            // cmbFY
            // 
            this.cmbFY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFY.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFY.FormattingEnabled = true;
            this.cmbFY.Location = new System.Drawing.Point(130, 21);
            this.cmbFY.Name = "cmbFY";
            this.cmbFY.Size = new System.Drawing.Size(110, 23);
            this.cmbFY.TabIndex = 1;
            this.cmbFY.SelectedIndexChanged += new System.EventHandler(this.cmbFY_SelectedIndexChanged);
            // 
            // lblFormNo
            // 
            this.lblFormNo.AutoSize = true;
            this.lblFormNo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormNo.Location = new System.Drawing.Point(265, 25);
            this.lblFormNo.Name = "lblFormNo";
            this.lblFormNo.Size = new System.Drawing.Size(52, 15);
            this.lblFormNo.TabIndex = 2;
            this.lblFormNo.Text = "Form No";
            // 
            // cmbFormNo
            // 
            this.cmbFormNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormNo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFormNo.FormattingEnabled = true;
            this.cmbFormNo.Location = new System.Drawing.Point(335, 21);
            this.cmbFormNo.Name = "cmbFormNo";
            this.cmbFormNo.Size = new System.Drawing.Size(90, 23);
            this.cmbFormNo.TabIndex = 3;
            this.cmbFormNo.SelectedIndexChanged += new System.EventHandler(this.cmbFormNo_SelectedIndexChanged);
            // 
            // lblQuarter
            // 
            this.lblQuarter.AutoSize = true;
            this.lblQuarter.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQuarter.Location = new System.Drawing.Point(448, 25);
            this.lblQuarter.Name = "lblQuarter";
            this.lblQuarter.Size = new System.Drawing.Size(49, 15);
            this.lblQuarter.TabIndex = 4;
            this.lblQuarter.Text = "Quarter";
            // 
            // cmbQuarter
            // 
            this.cmbQuarter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQuarter.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbQuarter.FormattingEnabled = true;
            this.cmbQuarter.Location = new System.Drawing.Point(510, 21);
            this.cmbQuarter.Name = "cmbQuarter";
            this.cmbQuarter.Size = new System.Drawing.Size(90, 23);
            this.cmbQuarter.TabIndex = 5;
            // 
            // lblAssessmentYear
            // 
            this.lblAssessmentYear.AutoSize = true;
            this.lblAssessmentYear.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAssessmentYear.Location = new System.Drawing.Point(15, 58);
            this.lblAssessmentYear.Name = "lblAssessmentYear";
            this.lblAssessmentYear.Size = new System.Drawing.Size(104, 15);
            this.lblAssessmentYear.TabIndex = 6;
            this.lblAssessmentYear.Text = "Assessment Year";
            // 
            // txtAY
            // 
            this.txtAY.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtAY.Enabled = false;
            this.txtAY.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAY.Location = new System.Drawing.Point(130, 55);
            this.txtAY.Name = "txtAY";
            this.txtAY.Size = new System.Drawing.Size(110, 21);
            this.txtAY.TabIndex = 7;
            // 
            // lblFVUVersion
            // 
            this.lblFVUVersion.AutoSize = true;
            this.lblFVUVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFVUVersion.Location = new System.Drawing.Point(265, 58);
            this.lblFVUVersion.Name = "lblFVUVersion";
            this.lblFVUVersion.Size = new System.Drawing.Size(0, 15);
            this.lblFVUVersion.TabIndex = 8;
            this.lblFVUVersion.Text = "";
            // 
            // chkFastForward
            // 
            this.chkFastForward.AutoSize = true;
            this.chkFastForward.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkFastForward.Location = new System.Drawing.Point(448, 57);
            this.chkFastForward.Name = "chkFastForward";
            this.chkFastForward.Size = new System.Drawing.Size(103, 19);
            this.chkFastForward.TabIndex = 9;
            this.chkFastForward.Text = "Fast Forward";
            this.chkFastForward.UseVisualStyleBackColor = true;
            this.chkFastForward.CheckedChanged += new System.EventHandler(this.chkFastForward_CheckedChanged);
            // 
            // lblSection
            // 
            this.lblSection.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSection.AutoEllipsis = true;
            this.lblSection.Location = new System.Drawing.Point(15, 90);
            this.lblSection.Name = "lblSection";
            this.lblSection.Size = new System.Drawing.Size(595, 20);
            this.lblSection.TabIndex = 10;
            this.lblSection.Text = "";
            // 
            // GroupBox9
            // 
            this.GroupBox9.Controls.Add(this.lblFormDesc);
            this.GroupBox9.Controls.Add(this.lnkLaunchTemplate);
            this.GroupBox9.Controls.Add(this.lnkLaunchSample);
            this.GroupBox9.Controls.Add(this.lnkLaunchNILSample);
            this.GroupBox9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupBox9.ForeColor = System.Drawing.Color.Black;
            this.GroupBox9.Location = new System.Drawing.Point(636, 10);
            this.GroupBox9.Name = "GroupBox9";
            this.GroupBox9.Size = new System.Drawing.Size(328, 118);
            this.GroupBox9.TabIndex = 1;
            this.GroupBox9.TabStop = false;
            this.GroupBox9.Text = "Form Description";
            // 
            // lblFormDesc
            // 
            this.lblFormDesc.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFormDesc.Location = new System.Drawing.Point(10, 20);
            this.lblFormDesc.Name = "lblFormDesc";
            this.lblFormDesc.Size = new System.Drawing.Size(310, 42);
            this.lblFormDesc.TabIndex = 0;
            this.lblFormDesc.Text = "";
            // 
            // lnkLaunchTemplate
            // 
            this.lnkLaunchTemplate.AutoSize = true;
            this.lnkLaunchTemplate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLaunchTemplate.Location = new System.Drawing.Point(10, 66);
            this.lnkLaunchTemplate.Name = "lnkLaunchTemplate";
            this.lnkLaunchTemplate.Size = new System.Drawing.Size(112, 16);
            this.lnkLaunchTemplate.TabIndex = 1;
            this.lnkLaunchTemplate.TabStop = true;
            this.lnkLaunchTemplate.Text = "Launch Template";
            this.lnkLaunchTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLaunchTemplate_LinkClicked);
            // 
            // lnkLaunchSample
            // 
            this.lnkLaunchSample.AutoSize = true;
            this.lnkLaunchSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLaunchSample.Location = new System.Drawing.Point(160, 66);
            this.lnkLaunchSample.Name = "lnkLaunchSample";
            this.lnkLaunchSample.Size = new System.Drawing.Size(97, 16);
            this.lnkLaunchSample.TabIndex = 2;
            this.lnkLaunchSample.TabStop = true;
            this.lnkLaunchSample.Text = "Launch Sample";
            this.lnkLaunchSample.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLaunchSample_LinkClicked);
            // 
            // lnkLaunchNILSample
            // 
            this.lnkLaunchNILSample.AutoSize = true;
            this.lnkLaunchNILSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkLaunchNILSample.Location = new System.Drawing.Point(10, 92);
            this.lnkLaunchNILSample.Name = "lnkLaunchNILSample";
            this.lnkLaunchNILSample.Size = new System.Drawing.Size(126, 16);
            this.lnkLaunchNILSample.TabIndex = 3;
            this.lnkLaunchNILSample.TabStop = true;
            this.lnkLaunchNILSample.Text = "Launch NIL Sample";
            this.lnkLaunchNILSample.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLaunchNILSample_LinkClicked);
            // 
            // grpCreateXML
            // 
            this.grpCreateXML.Controls.Add(this.lblExcelPath);
            this.grpCreateXML.Controls.Add(this.txtExcelFilePath);
            this.grpCreateXML.Controls.Add(this.btnBrowseExcel);
            this.grpCreateXML.Controls.Add(this.btnCreateeTds);
            this.grpCreateXML.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpCreateXML.ForeColor = System.Drawing.Color.Black;
            this.grpCreateXML.Location = new System.Drawing.Point(8, 134);
            this.grpCreateXML.Name = "grpCreateXML";
            this.grpCreateXML.Size = new System.Drawing.Size(956, 70);
            this.grpCreateXML.TabIndex = 2;
            this.grpCreateXML.TabStop = false;
            this.grpCreateXML.Text = "Create eTds File";
            // 
            // lblExcelPath
            // 
            this.lblExcelPath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExcelPath.Location = new System.Drawing.Point(25, 31);
            this.lblExcelPath.Name = "lblExcelPath";
            this.lblExcelPath.Size = new System.Drawing.Size(120, 18);
            this.lblExcelPath.TabIndex = 0;
            this.lblExcelPath.Text = "Select MS Excel File";
            // 
            // txtExcelFilePath
            // 
            this.txtExcelFilePath.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtExcelFilePath.Enabled = false;
            this.txtExcelFilePath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtExcelFilePath.Location = new System.Drawing.Point(150, 28);
            this.txtExcelFilePath.Name = "txtExcelFilePath";
            this.txtExcelFilePath.Size = new System.Drawing.Size(596, 21);
            this.txtExcelFilePath.TabIndex = 1;
            // 
            // btnBrowseExcel
            // 
            this.btnBrowseExcel.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnBrowseExcel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseExcel.ForeColor = System.Drawing.Color.Black;
            this.btnBrowseExcel.Location = new System.Drawing.Point(764, 21);
            this.btnBrowseExcel.Name = "btnBrowseExcel";
            this.btnBrowseExcel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBrowseExcel.Size = new System.Drawing.Size(92, 34);
            this.btnBrowseExcel.TabIndex = 2;
            this.btnBrowseExcel.Text = "Browse";
            this.btnBrowseExcel.UseVisualStyleBackColor = true;
            this.btnBrowseExcel.Click += new System.EventHandler(this.btnBrowseExcel_Click);
            // 
            // btnCreateeTds
            // 
            this.btnCreateeTds.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCreateeTds.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCreateeTds.ForeColor = System.Drawing.Color.Black;
            this.btnCreateeTds.Location = new System.Drawing.Point(860, 21);
            this.btnCreateeTds.Name = "btnCreateeTds";
            this.btnCreateeTds.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCreateeTds.Size = new System.Drawing.Size(92, 34);
            this.btnCreateeTds.TabIndex = 3;
            this.btnCreateeTds.Text = "Create eTds";
            this.btnCreateeTds.UseVisualStyleBackColor = true;
            this.btnCreateeTds.Click += new System.EventHandler(this.btnCreateeTds_Click);
            // 
            // grpDesc
            // 
            this.grpDesc.Controls.Add(this.lblSelectCSI);
            this.grpDesc.Controls.Add(this.txtCSIFile);
            this.grpDesc.Controls.Add(this.btnBrowseCSI);
            this.grpDesc.Controls.Add(this.btnDownloadCSI);
            this.grpDesc.Controls.Add(this.btnDownloadCsiIT);
            this.grpDesc.Controls.Add(this.btnValidateeTds);
            this.grpDesc.Controls.Add(this.btnDNF);
            this.grpDesc.Controls.Add(this.btnTracesLogIn);
            this.grpDesc.Controls.Add(this.pnlResponse);
            this.grpDesc.Controls.Add(this.pnlForm27A);
            this.grpDesc.Controls.Add(this.pnlcontrol);
            this.grpDesc.Controls.Add(this.pnleTds);
            this.grpDesc.Controls.Add(this.lblDNF);
            this.grpDesc.Enabled = false;
            this.grpDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDesc.ForeColor = System.Drawing.Color.Black;
            this.grpDesc.Location = new System.Drawing.Point(8, 210);
            this.grpDesc.Name = "grpDesc";
            this.grpDesc.Size = new System.Drawing.Size(956, 262);
            this.grpDesc.TabIndex = 3;
            this.grpDesc.TabStop = false;
            this.grpDesc.Text = "Validate eTds File";
            // 
            // btnDownloadCSI
            // 
            this.btnDownloadCSI.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDownloadCSI.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadCSI.ForeColor = System.Drawing.Color.Black;
            this.btnDownloadCSI.Location = new System.Drawing.Point(150, 74);
            this.btnDownloadCSI.Name = "btnDownloadCSI";
            this.btnDownloadCSI.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDownloadCSI.Size = new System.Drawing.Size(188, 28);
            this.btnDownloadCSI.TabIndex = 221;
            this.btnDownloadCSI.Text = "Download CSI";
            this.btnDownloadCSI.UseVisualStyleBackColor = true;
            this.btnDownloadCSI.Click += new System.EventHandler(this.btnDownloadCSI_Click);
            // 
            // btnDownloadCsiIT
            // 
            this.btnDownloadCsiIT.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDownloadCsiIT.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDownloadCsiIT.ForeColor = System.Drawing.Color.Black;
            this.btnDownloadCsiIT.Location = new System.Drawing.Point(345, 74);
            this.btnDownloadCsiIT.Name = "btnDownloadCsiIT";
            this.btnDownloadCsiIT.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnDownloadCsiIT.Size = new System.Drawing.Size(188, 28);
            this.btnDownloadCsiIT.TabIndex = 222;
            this.btnDownloadCsiIT.Text = "Download CSI (IT Portal)";
            this.btnDownloadCsiIT.UseVisualStyleBackColor = true;
            this.btnDownloadCsiIT.Click += new System.EventHandler(this.btnDownloadCsiIT_Click);
            // 
            // btnDNF
            // 
            this.btnDNF.BackColor = System.Drawing.Color.Transparent;
            this.btnDNF.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDNF.Enabled = false;
            this.btnDNF.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDNF.ForeColor = System.Drawing.Color.Black;
            this.btnDNF.Location = new System.Drawing.Point(764, 150);
            this.btnDNF.Name = "btnDNF";
            this.btnDNF.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // btnTracesLogIn
            // 
            this.btnTracesLogIn.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnTracesLogIn.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTracesLogIn.ForeColor = System.Drawing.Color.Black;
            this.btnTracesLogIn.Enabled = false;
            this.btnTracesLogIn.Location = new System.Drawing.Point(764, 190);
            this.btnTracesLogIn.Name = "btnTracesLogIn";
            this.btnTracesLogIn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnTracesLogIn.Size = new System.Drawing.Size(188, 34);
            this.btnTracesLogIn.TabIndex = 247;
            this.btnTracesLogIn.Text = "TRACES Login";
            this.btnTracesLogIn.UseVisualStyleBackColor = true;
            // 
            // lblDNF
            // 
            this.lblDNF.AutoSize = true;
            this.lblDNF.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNF.Enabled = false;
            this.lblDNF.Location = new System.Drawing.Point(25, 232);
            this.lblDNF.Name = "lblDNF";
            this.lblDNF.Size = new System.Drawing.Size(440, 15);
            this.lblDNF.TabIndex = 248;
            this.lblDNF.Text = "* Click 'Scan eTds File' to scan the eTds file for defaults with eTdsDNF";
            this.lblDNF.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(150, 509);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(596, 18);
            this.progressBar1.TabIndex = 245;
            this.progressBar1.Visible = false;
            this.InitializeComponentPart2();
            this.txtAY1.Name = "txtAY1";
            this.txtAY1.Size = new System.Drawing.Size(87, 21);
            this.txtAY1.TabIndex = 241;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(21, 19);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(84, 15);
            this.label15.TabIndex = 244;
            this.label15.Text = "Financial Year";
            // 
            // cmbFY1
            // 
            this.cmbFY1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFY1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFY1.FormattingEnabled = true;
            this.cmbFY1.Location = new System.Drawing.Point(131, 16);
            this.cmbFY1.Name = "cmbFY1";
            this.cmbFY1.Size = new System.Drawing.Size(87, 23);
            this.cmbFY1.TabIndex = 240;
            this.cmbFY1.SelectedIndexChanged += new System.EventHandler(this.cmbFY1_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(21, 48);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 15);
            this.label12.TabIndex = 245;
            this.label12.Text = "Assessment Year";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(21, 80);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(52, 15);
            this.label14.TabIndex = 246;
            this.label14.Text = "Form No";
            // 
            // cmbFormNo1
            // 
            this.cmbFormNo1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormNo1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbFormNo1.FormattingEnabled = true;
            this.cmbFormNo1.Location = new System.Drawing.Point(131, 76);
            this.cmbFormNo1.Name = "cmbFormNo1";
            this.cmbFormNo1.Size = new System.Drawing.Size(87, 23);
            this.cmbFormNo1.TabIndex = 242;
            this.cmbFormNo1.SelectedIndexChanged += new System.EventHandler(this.cmbFormNo1_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(21, 111);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(49, 15);
            this.label13.TabIndex = 247;
            this.label13.Text = "Quarter";
            // 
            // cmbQuarter1
            // 
            this.cmbQuarter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbQuarter1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbQuarter1.FormattingEnabled = true;
            this.cmbQuarter1.Location = new System.Drawing.Point(131, 107);
            this.cmbQuarter1.Name = "cmbQuarter1";
            this.cmbQuarter1.Size = new System.Drawing.Size(87, 23);
            this.cmbQuarter1.TabIndex = 243;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.label16);
            this.groupBox8.Controls.Add(this.txtExcelPathPrint);
            this.groupBox8.Controls.Add(this.btnBrwsExcelPrint);
            this.groupBox8.Controls.Add(this.btnPaperReturn);
            this.groupBox8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox8.ForeColor = System.Drawing.Color.Black;
            this.groupBox8.Location = new System.Drawing.Point(7, 236);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(943, 70);
            this.groupBox8.TabIndex = 238;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Select Excel File";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(21, 31);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 15);
            this.label16.TabIndex = 0;
            this.label16.Text = "Select Excel File";
            // 
            // txtExcelPathPrint
            // 
            this.txtExcelPathPrint.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtExcelPathPrint.Enabled = false;
            this.txtExcelPathPrint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtExcelPathPrint.Location = new System.Drawing.Point(131, 28);
            this.txtExcelPathPrint.Name = "txtExcelPathPrint";
            this.txtExcelPathPrint.Size = new System.Drawing.Size(614, 21);
            this.txtExcelPathPrint.TabIndex = 1;
            // 
            // btnBrwsExcelPrint
            // 
            this.btnBrwsExcelPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnBrwsExcelPrint.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrwsExcelPrint.ForeColor = System.Drawing.Color.Black;
            this.btnBrwsExcelPrint.Location = new System.Drawing.Point(760, 21);
            this.btnBrwsExcelPrint.Name = "btnBrwsExcelPrint";
            this.btnBrwsExcelPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBrwsExcelPrint.Size = new System.Drawing.Size(86, 34);
            this.btnBrwsExcelPrint.TabIndex = 2;
            this.btnBrwsExcelPrint.Text = "Browse";
            this.btnBrwsExcelPrint.UseVisualStyleBackColor = true;
            this.btnBrwsExcelPrint.Click += new System.EventHandler(this.btnBrwsExcelPrint_Click);
            // 
            // btnPaperReturn
            // 
            this.btnPaperReturn.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPaperReturn.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPaperReturn.ForeColor = System.Drawing.Color.Black;
            this.btnPaperReturn.Location = new System.Drawing.Point(851, 21);
            this.btnPaperReturn.Name = "btnPaperReturn";
            this.btnPaperReturn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnPaperReturn.Size = new System.Drawing.Size(86, 34);
            this.btnPaperReturn.TabIndex = 3;
            this.btnPaperReturn.Text = "Print";
            this.btnPaperReturn.UseVisualStyleBackColor = true;
            this.btnPaperReturn.Click += new System.EventHandler(this.btnPaperReturn_Click);
            // 
            // tbDigitalSign
            // 
            this.tbDigitalSign.Controls.Add(this.groupBox28);
            this.tbDigitalSign.Controls.Add(this.groupBox29);
            this.tbDigitalSign.BackColor = System.Drawing.Color.White;
            this.tbDigitalSign.Location = new System.Drawing.Point(4, 23);
            this.tbDigitalSign.Name = "tbDigitalSign";
            this.tbDigitalSign.Padding = new System.Windows.Forms.Padding(3);
            this.tbDigitalSign.Size = new System.Drawing.Size(971, 504);
            this.tbDigitalSign.TabIndex = 2;
            this.tbDigitalSign.Text = "Digital Sign";
            // 
            // groupBox28
            // 
            this.groupBox28.Controls.Add(this.label100);
            this.groupBox28.Controls.Add(this.txtUnsignedPDFfolder);
            this.groupBox28.Controls.Add(this.btnBrowseDigitalSignature);
            this.groupBox28.Controls.Add(this.label101);
            this.groupBox28.Controls.Add(this.cmbSelectCertificate);
            this.groupBox28.Controls.Add(this.label102);
            this.groupBox28.Controls.Add(this.optAllPages);
            this.groupBox28.Controls.Add(this.obtFirstPage);
            this.groupBox28.Controls.Add(this.obtLastPage);
            this.groupBox28.Controls.Add(this.chkSignSingle);
            this.groupBox28.Controls.Add(this.label124);
            this.groupBox28.Controls.Add(this.cmbSignatureAt);
            this.groupBox28.Controls.Add(this.label125);
            this.groupBox28.Controls.Add(this.txtHorizontal);
            this.groupBox28.Controls.Add(this.label126);
            this.groupBox28.Controls.Add(this.txtVertical);
            this.groupBox28.Controls.Add(this.label103);
            this.groupBox28.Controls.Add(this.txtSavedSignedPDFfolder);
            this.groupBox28.Controls.Add(this.btnSavedSignedPDFfolder);
            this.groupBox28.Controls.Add(this.btnSign);
            this.groupBox28.Controls.Add(this.pbDigitalSigner);
            this.groupBox28.Controls.Add(this.pgSignDoc);
            this.groupBox28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox28.ForeColor = System.Drawing.Color.Black;
            this.groupBox28.Location = new System.Drawing.Point(6, 6);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(958, 232);
            this.groupBox28.TabIndex = 0;
            this.groupBox28.TabStop = false;
            this.groupBox28.Text = "Digital Signature";
            // 
            // label100
            // 
            this.label100.AutoSize = true;
            this.label100.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label100.Location = new System.Drawing.Point(15, 28);
            this.label100.Name = "label100";
            this.label100.Size = new System.Drawing.Size(122, 15);
            this.label100.TabIndex = 0;
            this.label100.Text = "Unsigned PDF Folder";
            // 
            // txtUnsignedPDFfolder
            // 
            this.txtUnsignedPDFfolder.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtUnsignedPDFfolder.Enabled = false;
            this.txtUnsignedPDFfolder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUnsignedPDFfolder.Location = new System.Drawing.Point(170, 25);
            this.txtUnsignedPDFfolder.Name = "txtUnsignedPDFfolder";
            this.txtUnsignedPDFfolder.Size = new System.Drawing.Size(580, 21);
            this.txtUnsignedPDFfolder.TabIndex = 1;
            // 
            // btnBrowseDigitalSignature
            // 
            this.btnBrowseDigitalSignature.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnBrowseDigitalSignature.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseDigitalSignature.ForeColor = System.Drawing.Color.Black;
            this.btnBrowseDigitalSignature.Location = new System.Drawing.Point(760, 18);
            this.btnBrowseDigitalSignature.Name = "btnBrowseDigitalSignature";
            this.btnBrowseDigitalSignature.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnBrowseDigitalSignature.Size = new System.Drawing.Size(86, 34);
            this.btnBrowseDigitalSignature.TabIndex = 2;
            this.btnBrowseDigitalSignature.Text = "Browse";
            this.btnBrowseDigitalSignature.UseVisualStyleBackColor = true;
            this.btnBrowseDigitalSignature.Click += new System.EventHandler(this.btnBrowseDigitalSignature_Click);
            // 
            // label101
            // 
            this.label101.AutoSize = true;
            this.label101.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label101.Location = new System.Drawing.Point(15, 65);
            this.label101.Name = "label101";
            this.label101.Size = new System.Drawing.Size(106, 15);
            this.label101.TabIndex = 3;
            this.label101.Text = "Select Certificate";
            // 
            // cmbSelectCertificate
            // 
            this.cmbSelectCertificate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectCertificate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSelectCertificate.FormattingEnabled = true;
            this.cmbSelectCertificate.Location = new System.Drawing.Point(170, 62);
            this.cmbSelectCertificate.Name = "cmbSelectCertificate";
            this.cmbSelectCertificate.Size = new System.Drawing.Size(400, 23);
            this.cmbSelectCertificate.TabIndex = 4;
            // 
            // label102
            // 
            this.label102.AutoSize = true;
            this.label102.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label102.Location = new System.Drawing.Point(15, 100);
            this.label102.Name = "label102";
            this.label102.Size = new System.Drawing.Size(50, 15);
            this.label102.TabIndex = 5;
            this.label102.Text = "Sign On";
            // 
            // optAllPages
            // 
            this.optAllPages.AutoSize = true;
            this.optAllPages.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optAllPages.Location = new System.Drawing.Point(170, 98);
            this.optAllPages.Name = "optAllPages";
            this.optAllPages.Size = new System.Drawing.Size(83, 19);
            this.optAllPages.TabIndex = 6;
            this.optAllPages.TabStop = true;
            this.optAllPages.Text = "All Pages";
            this.optAllPages.UseVisualStyleBackColor = true;
            // 
            // obtFirstPage
            // 
            this.obtFirstPage.AutoSize = true;
            this.obtFirstPage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obtFirstPage.Location = new System.Drawing.Point(275, 98);
            this.obtFirstPage.Name = "obtFirstPage";
            this.obtFirstPage.Size = new System.Drawing.Size(90, 19);
            this.obtFirstPage.TabIndex = 7;
            this.obtFirstPage.TabStop = true;
            this.obtFirstPage.Text = "First Page";
            this.obtFirstPage.UseVisualStyleBackColor = true;
            // 
            // obtLastPage
            // 
            this.obtLastPage.AutoSize = true;
            this.obtLastPage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.obtLastPage.Location = new System.Drawing.Point(385, 98);
            this.obtLastPage.Name = "obtLastPage";
            this.obtLastPage.Size = new System.Drawing.Size(83, 19);
            this.obtLastPage.TabIndex = 8;
            this.obtLastPage.TabStop = true;
            this.obtLastPage.Text = "Last Page";
            this.obtLastPage.UseVisualStyleBackColor = true;
            // 
            // chkSignSingle
            // 
            this.chkSignSingle.AutoSize = true;
            this.chkSignSingle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSignSingle.Location = new System.Drawing.Point(500, 98);
            this.chkSignSingle.Name = "chkSignSingle";
            this.chkSignSingle.Size = new System.Drawing.Size(149, 19);
            this.chkSignSingle.TabIndex = 9;
            this.chkSignSingle.Text = "Sign first PDF only";
            this.chkSignSingle.UseVisualStyleBackColor = true;
            // 
            // label124
            // 
            this.label124.AutoSize = true;
            this.label124.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label124.Location = new System.Drawing.Point(15, 135);
            this.label124.Name = "label124";
            this.label124.Size = new System.Drawing.Size(110, 15);
            this.label124.TabIndex = 10;
            this.label124.Text = "Signature Position";
            // 
            // cmbSignatureAt
            // 
            this.cmbSignatureAt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSignatureAt.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSignatureAt.FormattingEnabled = true;
            this.cmbSignatureAt.Location = new System.Drawing.Point(170, 132);
            this.cmbSignatureAt.Name = "cmbSignatureAt";
            this.cmbSignatureAt.Size = new System.Drawing.Size(130, 23);
            this.cmbSignatureAt.TabIndex = 11;
            this.cmbSignatureAt.Items.AddRange(new object[] {
                "Bottom Right",
                "Bottom Left",
                "Top Left",
                "Top Right"});
            // 
            // label125
            // 
            this.label125.AutoSize = true;
            this.label125.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label125.Location = new System.Drawing.Point(320, 135);
            this.label125.Name = "label125";
            this.label125.Size = new System.Drawing.Size(62, 15);
            this.label125.TabIndex = 12;
            this.label125.Text = "Horizontal";
            // 
            // txtHorizontal
            // 
            this.txtHorizontal.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHorizontal.Location = new System.Drawing.Point(390, 132);
            this.txtHorizontal.Name = "txtHorizontal";
            this.txtHorizontal.Size = new System.Drawing.Size(60, 21);
            this.txtHorizontal.TabIndex = 13;
            // 
            // label126
            // 
            this.label126.AutoSize = true;
            this.label126.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label126.Location = new System.Drawing.Point(470, 135);
            this.label126.Name = "label126";
            this.label126.Size = new System.Drawing.Size(46, 15);
            this.label126.TabIndex = 14;
            this.label126.Text = "Vertical";
            // 
            // txtVertical
            // 
            this.txtVertical.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVertical.Location = new System.Drawing.Point(525, 132);
            this.txtVertical.Name = "txtVertical";
            this.txtVertical.Size = new System.Drawing.Size(60, 21);
            this.txtVertical.TabIndex = 15;
            // 
            // label103
            // 
            this.label103.AutoSize = true;
            this.label103.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label103.Location = new System.Drawing.Point(15, 170);
            this.label103.Name = "label103";
            this.label103.Size = new System.Drawing.Size(115, 15);
            this.label103.TabIndex = 16;
            this.label103.Text = "Save Signed PDF To";
            // 
            // txtSavedSignedPDFfolder
            // 
            this.txtSavedSignedPDFfolder.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSavedSignedPDFfolder.Enabled = false;
            this.txtSavedSignedPDFfolder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSavedSignedPDFfolder.Location = new System.Drawing.Point(170, 167);
            this.txtSavedSignedPDFfolder.Name = "txtSavedSignedPDFfolder";
            this.txtSavedSignedPDFfolder.Size = new System.Drawing.Size(580, 21);
            this.txtSavedSignedPDFfolder.TabIndex = 17;
            // 
            // btnSavedSignedPDFfolder
            // 
            this.btnSavedSignedPDFfolder.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSavedSignedPDFfolder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSavedSignedPDFfolder.ForeColor = System.Drawing.Color.Black;
            this.btnSavedSignedPDFfolder.Location = new System.Drawing.Point(760, 160);
            this.btnSavedSignedPDFfolder.Name = "btnSavedSignedPDFfolder";
            this.btnSavedSignedPDFfolder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSavedSignedPDFfolder.Size = new System.Drawing.Size(86, 34);
            this.btnSavedSignedPDFfolder.TabIndex = 18;
            this.btnSavedSignedPDFfolder.Text = "Browse";
            this.btnSavedSignedPDFfolder.UseVisualStyleBackColor = true;
            this.btnSavedSignedPDFfolder.Click += new System.EventHandler(this.btnSavedSignedPDFfolder_Click);
            // 
            // btnSign
            // 
            this.btnSign.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSign.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSign.ForeColor = System.Drawing.Color.Black;
            this.btnSign.Location = new System.Drawing.Point(851, 160);
            this.btnSign.Name = "btnSign";
            this.btnSign.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSign.Size = new System.Drawing.Size(86, 34);
            this.btnSign.TabIndex = 19;
            this.btnSign.Text = "Sign";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // pbDigitalSigner
            // 
            this.pbDigitalSigner.Location = new System.Drawing.Point(15, 202);
            this.pbDigitalSigner.Name = "pbDigitalSigner";
            this.pbDigitalSigner.Size = new System.Drawing.Size(140, 18);
            this.pbDigitalSigner.TabIndex = 20;
            this.pbDigitalSigner.Visible = false;
            // 
            // pgSignDoc
            // 
            this.pgSignDoc.Location = new System.Drawing.Point(170, 202);
            this.pgSignDoc.Name = "pgSignDoc";
            this.pgSignDoc.Size = new System.Drawing.Size(580, 18);
            this.pgSignDoc.TabIndex = 21;
            this.pgSignDoc.Visible = false;
            // 
            // groupBox29
            // 
            this.groupBox29.Controls.Add(this.label104);
            this.groupBox29.Controls.Add(this.txteMailList);
            this.groupBox29.Controls.Add(this.btneMailList);
            this.groupBox29.Controls.Add(this.label105);
            this.groupBox29.Controls.Add(this.txtSignedPDFFolder);
            this.groupBox29.Controls.Add(this.btnSignedPDFFolder);
            this.groupBox29.Controls.Add(this.label106);
            this.groupBox29.Controls.Add(this.txtSubject);
            this.groupBox29.Controls.Add(this.label107);
            this.groupBox29.Controls.Add(this.txtMessage);
            this.groupBox29.Controls.Add(this.label108);
            this.groupBox29.Controls.Add(this.linkLabel3);
            this.groupBox29.Controls.Add(this.btneMail);
            this.groupBox29.Controls.Add(this.btnSendToOutlook);
            this.groupBox29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox29.ForeColor = System.Drawing.Color.Black;
            this.groupBox29.Location = new System.Drawing.Point(6, 242);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(958, 250);
            this.groupBox29.TabIndex = 1;
            this.groupBox29.TabStop = false;
            this.groupBox29.Text = "Send Signed PDF by e-Mail";
            // 
            // label104
            // 
            this.label104.AutoSize = true;
            this.label104.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label104.Location = new System.Drawing.Point(15, 28);
            this.label104.Name = "label104";
            this.label104.Size = new System.Drawing.Size(112, 15);
            this.label104.TabIndex = 0;
            this.label104.Text = "e-Mail List (Excel)";
            // 
            // txteMailList
            // 
            this.txteMailList.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txteMailList.Enabled = false;
            this.txteMailList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txteMailList.Location = new System.Drawing.Point(170, 25);
            this.txteMailList.Name = "txteMailList";
            this.txteMailList.Size = new System.Drawing.Size(580, 21);
            this.txteMailList.TabIndex = 1;
            // 
            // btneMailList
            // 
            this.btneMailList.Cursor = System.Windows.Forms.Cursors.Default;
            this.btneMailList.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btneMailList.ForeColor = System.Drawing.Color.Black;
            this.btneMailList.Location = new System.Drawing.Point(760, 18);
            this.btneMailList.Name = "btneMailList";
            this.btneMailList.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btneMailList.Size = new System.Drawing.Size(86, 34);
            this.btneMailList.TabIndex = 2;
            this.btneMailList.Text = "Browse";
            this.btneMailList.UseVisualStyleBackColor = true;
            this.btneMailList.Click += new System.EventHandler(this.btneMailList_Click);
            // 
            // label105
            // 
            this.label105.AutoSize = true;
            this.label105.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label105.Location = new System.Drawing.Point(15, 65);
            this.label105.Name = "label105";
            this.label105.Size = new System.Drawing.Size(108, 15);
            this.label105.TabIndex = 3;
            this.label105.Text = "Signed PDF Folder";
            // 
            // txtSignedPDFFolder
            // 
            this.txtSignedPDFFolder.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSignedPDFFolder.Enabled = false;
            this.txtSignedPDFFolder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSignedPDFFolder.Location = new System.Drawing.Point(170, 62);
            this.txtSignedPDFFolder.Name = "txtSignedPDFFolder";
            this.txtSignedPDFFolder.Size = new System.Drawing.Size(580, 21);
            this.txtSignedPDFFolder.TabIndex = 4;
            // 
            // btnSignedPDFFolder
            // 
            this.btnSignedPDFFolder.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSignedPDFFolder.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSignedPDFFolder.ForeColor = System.Drawing.Color.Black;
            this.btnSignedPDFFolder.Location = new System.Drawing.Point(760, 55);
            this.btnSignedPDFFolder.Name = "btnSignedPDFFolder";
            this.btnSignedPDFFolder.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSignedPDFFolder.Size = new System.Drawing.Size(86, 34);
            this.btnSignedPDFFolder.TabIndex = 5;
            this.btnSignedPDFFolder.Text = "Browse";
            this.btnSignedPDFFolder.UseVisualStyleBackColor = true;
            this.btnSignedPDFFolder.Click += new System.EventHandler(this.btnSignedPDFFolder_Click);
            // 
            // label106
            // 
            this.label106.AutoSize = true;
            this.label106.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label106.Location = new System.Drawing.Point(15, 100);
            this.label106.Name = "label106";
            this.label106.Size = new System.Drawing.Size(48, 15);
            this.label106.TabIndex = 6;
            this.label106.Text = "Subject";
            // 
            // txtSubject
            // 
            this.txtSubject.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSubject.Location = new System.Drawing.Point(170, 97);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(580, 21);
            this.txtSubject.TabIndex = 7;
            // 
            // label107
            // 
            this.label107.AutoSize = true;
            this.label107.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label107.Location = new System.Drawing.Point(15, 133);
            this.label107.Name = "label107";
            this.label107.Size = new System.Drawing.Size(56, 15);
            this.label107.TabIndex = 8;
            this.label107.Text = "Message";
            // 
            // txtMessage
            // 
            this.txtMessage.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMessage.Location = new System.Drawing.Point(170, 130);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(580, 66);
            this.txtMessage.TabIndex = 9;
            // 
            // label108
            // 
            this.label108.AutoSize = true;
            this.label108.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label108.Location = new System.Drawing.Point(15, 212);
            this.label108.Name = "label108";
            this.label108.Size = new System.Drawing.Size(424, 14);
            this.label108.TabIndex = 10;
            this.label108.Text = ">> Each signed PDF is sent to the e-Mail ID given for it in the e-Mail list";
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel3.Location = new System.Drawing.Point(830, 133);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(125, 16);
            this.linkLabel3.TabIndex = 11;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Sample e-Mail List";
            // 
            // btneMail
            // 
            this.btneMail.Cursor = System.Windows.Forms.Cursors.Default;
            this.btneMail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btneMail.ForeColor = System.Drawing.Color.Black;
            this.btneMail.Location = new System.Drawing.Point(700, 205);
            this.btneMail.Name = "btneMail";
            this.btneMail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btneMail.Size = new System.Drawing.Size(120, 34);
            this.btneMail.TabIndex = 12;
            this.btneMail.Text = "Send e-Mail";
            this.btneMail.UseVisualStyleBackColor = true;
            // 
            // btnSendToOutlook
            // 
            this.btnSendToOutlook.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSendToOutlook.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSendToOutlook.ForeColor = System.Drawing.Color.Black;
            this.btnSendToOutlook.Location = new System.Drawing.Point(826, 205);
            this.btnSendToOutlook.Name = "btnSendToOutlook";
            this.btnSendToOutlook.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSendToOutlook.Size = new System.Drawing.Size(120, 34);
            this.btnSendToOutlook.TabIndex = 13;
            this.btnSendToOutlook.Text = "Send To Outlook";
            this.btnSendToOutlook.UseVisualStyleBackColor = true;
            // 
            // tbSMTPDetails
            // 
            this.tbSMTPDetails.Controls.Add(this.groupBox30);
            this.tbSMTPDetails.BackColor = System.Drawing.Color.White;
            this.tbSMTPDetails.Location = new System.Drawing.Point(4, 23);
            this.tbSMTPDetails.Name = "tbSMTPDetails";
            this.tbSMTPDetails.Padding = new System.Windows.Forms.Padding(3);
            this.tbSMTPDetails.Size = new System.Drawing.Size(971, 504);
            this.tbSMTPDetails.TabIndex = 3;
            this.tbSMTPDetails.Text = "SMTP Details";
            // 
            // groupBox30
            // 
            this.groupBox30.Controls.Add(this.label109);
            this.groupBox30.Controls.Add(this.txtSenderName);
            this.groupBox30.Controls.Add(this.label118);
            this.groupBox30.Controls.Add(this.label110);
            this.groupBox30.Controls.Add(this.txtSenderMailID);
            this.groupBox30.Controls.Add(this.label119);
            this.groupBox30.Controls.Add(this.label111);
            this.groupBox30.Controls.Add(this.txtCCTo);
            this.groupBox30.Controls.Add(this.label120);
            this.groupBox30.Controls.Add(this.label112);
            this.groupBox30.Controls.Add(this.txtSMTPServer);
            this.groupBox30.Controls.Add(this.label116);
            this.groupBox30.Controls.Add(this.label115);
            this.groupBox30.Controls.Add(this.txtPortNumber);
            this.groupBox30.Controls.Add(this.label117);
            this.groupBox30.Controls.Add(this.label113);
            this.groupBox30.Controls.Add(this.txtUserName);
            this.groupBox30.Controls.Add(this.label121);
            this.groupBox30.Controls.Add(this.label114);
            this.groupBox30.Controls.Add(this.txtPasswordSMTP);
            this.groupBox30.Controls.Add(this.chkSSL);
            this.groupBox30.Controls.Add(this.label122);
            this.groupBox30.Controls.Add(this.btnTestMail);
            this.groupBox30.Controls.Add(this.btnSaveSMTP);
            this.groupBox30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox30.ForeColor = System.Drawing.Color.Black;
            this.groupBox30.Location = new System.Drawing.Point(6, 6);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(958, 330);
            this.groupBox30.TabIndex = 0;
            this.groupBox30.TabStop = false;
            this.groupBox30.Text = "SMTP Details";
            // 
            // label109
            // 
            this.label109.AutoSize = true;
            this.label109.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label109.Location = new System.Drawing.Point(15, 28);
            this.label109.Name = "label109";
            this.label109.Size = new System.Drawing.Size(76, 15);
            this.label109.TabIndex = 0;
            this.label109.Text = "Sender Name";
            // 
            // txtSenderName
            // 
            this.txtSenderName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSenderName.Location = new System.Drawing.Point(170, 25);
            this.txtSenderName.Name = "txtSenderName";
            this.txtSenderName.Size = new System.Drawing.Size(300, 21);
            this.txtSenderName.TabIndex = 1;
            // 
            // label118
            // 
            this.label118.AutoSize = true;
            this.label118.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label118.Location = new System.Drawing.Point(490, 29);
            this.label118.Name = "label118";
            this.label118.Size = new System.Drawing.Size(149, 14);
            this.label118.TabIndex = 2;
            this.label118.Text = "Name shown to the receiver";
            // 
            // label110
            // 
            this.label110.AutoSize = true;
            this.label110.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label110.Location = new System.Drawing.Point(15, 63);
            this.label110.Name = "label110";
            this.label110.Size = new System.Drawing.Size(109, 15);
            this.label110.TabIndex = 3;
            this.label110.Text = "Sender e-Mail ID";
            // 
            // txtSenderMailID
            // 
            this.txtSenderMailID.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSenderMailID.Location = new System.Drawing.Point(170, 60);
            this.txtSenderMailID.Name = "txtSenderMailID";
            this.txtSenderMailID.Size = new System.Drawing.Size(300, 21);
            this.txtSenderMailID.TabIndex = 4;
            // 
            // label119
            // 
            this.label119.AutoSize = true;
            this.label119.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label119.Location = new System.Drawing.Point(490, 64);
            this.label119.Name = "label119";
            this.label119.Size = new System.Drawing.Size(183, 14);
            this.label119.TabIndex = 5;
            this.label119.Text = "Mails are sent from this address";
            // 
            // label111
            // 
            this.label111.AutoSize = true;
            this.label111.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label111.Location = new System.Drawing.Point(15, 98);
            this.label111.Name = "label111";
            this.label111.Size = new System.Drawing.Size(37, 15);
            this.label111.TabIndex = 6;
            this.label111.Text = "CC To";
            // 
            // txtCCTo
            // 
            this.txtCCTo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCCTo.Location = new System.Drawing.Point(170, 95);
            this.txtCCTo.Name = "txtCCTo";
            this.txtCCTo.Size = new System.Drawing.Size(300, 21);
            this.txtCCTo.TabIndex = 7;
            // 
            // label120
            // 
            this.label120.AutoSize = true;
            this.label120.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label120.Location = new System.Drawing.Point(490, 99);
            this.label120.Name = "label120";
            this.label120.Size = new System.Drawing.Size(233, 14);
            this.label120.TabIndex = 8;
            this.label120.Text = "A copy of every mail goes to this address";
            // 
            // label112
            // 
            this.label112.AutoSize = true;
            this.label112.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label112.Location = new System.Drawing.Point(15, 133);
            this.label112.Name = "label112";
            this.label112.Size = new System.Drawing.Size(76, 15);
            this.label112.TabIndex = 9;
            this.label112.Text = "SMTP Server";
            // 
            // txtSMTPServer
            // 
            this.txtSMTPServer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSMTPServer.Location = new System.Drawing.Point(170, 130);
            this.txtSMTPServer.Name = "txtSMTPServer";
            this.txtSMTPServer.Size = new System.Drawing.Size(300, 21);
            this.txtSMTPServer.TabIndex = 10;
            // 
            // label116
            // 
            this.label116.AutoSize = true;
            this.label116.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label116.Location = new System.Drawing.Point(490, 134);
            this.label116.Name = "label116";
            this.label116.Size = new System.Drawing.Size(121, 14);
            this.label116.TabIndex = 11;
            this.label116.Text = "e.g. smtp.example.com";
            // 
            // label115
            // 
            this.label115.AutoSize = true;
            this.label115.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label115.Location = new System.Drawing.Point(15, 168);
            this.label115.Name = "label115";
            this.label115.Size = new System.Drawing.Size(76, 15);
            this.label115.TabIndex = 12;
            this.label115.Text = "Port Number";
            // 
            // txtPortNumber
            // 
            this.txtPortNumber.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPortNumber.Location = new System.Drawing.Point(170, 165);
            this.txtPortNumber.Name = "txtPortNumber";
            this.txtPortNumber.Size = new System.Drawing.Size(80, 21);
            this.txtPortNumber.TabIndex = 13;
            // 
            // label117
            // 
            this.label117.AutoSize = true;
            this.label117.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label117.Location = new System.Drawing.Point(490, 169);
            this.label117.Name = "label117";
            this.label117.Size = new System.Drawing.Size(110, 14);
            this.label117.TabIndex = 14;
            this.label117.Text = "e.g. 25, 465 or 587";
            // 
            // label113
            // 
            this.label113.AutoSize = true;
            this.label113.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label113.Location = new System.Drawing.Point(15, 203);
            this.label113.Name = "label113";
            this.label113.Size = new System.Drawing.Size(63, 15);
            this.label113.TabIndex = 15;
            this.label113.Text = "User Name";
            // 
            // txtUserName
            // 
            this.txtUserName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUserName.Location = new System.Drawing.Point(170, 200);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(300, 21);
            this.txtUserName.TabIndex = 16;
            // 
            // label121
            // 
            this.label121.AutoSize = true;
            this.label121.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label121.Location = new System.Drawing.Point(490, 204);
            this.label121.Name = "label121";
            this.label121.Size = new System.Drawing.Size(144, 14);
            this.label121.TabIndex = 17;
            this.label121.Text = "Login of the mail account";
            // 
            // label114
            // 
            this.label114.AutoSize = true;
            this.label114.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label114.Location = new System.Drawing.Point(15, 238);
            this.label114.Name = "label114";
            this.label114.Size = new System.Drawing.Size(56, 15);
            this.label114.TabIndex = 18;
            this.label114.Text = "Password";
            // 
            // txtPasswordSMTP
            // 
            this.txtPasswordSMTP.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPasswordSMTP.Location = new System.Drawing.Point(170, 235);
            this.txtPasswordSMTP.Name = "txtPasswordSMTP";
            this.txtPasswordSMTP.PasswordChar = '*';
            this.txtPasswordSMTP.Size = new System.Drawing.Size(300, 21);
            this.txtPasswordSMTP.TabIndex = 19;
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSSL.Location = new System.Drawing.Point(170, 270);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(90, 19);
            this.chkSSL.TabIndex = 20;
            this.chkSSL.Text = "Enable SSL";
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // label122
            // 
            this.label122.AutoSize = true;
            this.label122.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label122.Location = new System.Drawing.Point(15, 300);
            this.label122.Name = "label122";
            this.label122.Size = new System.Drawing.Size(373, 14);
            this.label122.TabIndex = 21;
            this.label122.Text = ">> Click 'Test Mail' to check the settings and 'Save' to keep them";
            // 
            // btnTestMail
            // 
            this.btnTestMail.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnTestMail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestMail.ForeColor = System.Drawing.Color.Black;
            this.btnTestMail.Location = new System.Drawing.Point(760, 285);
            this.btnTestMail.Name = "btnTestMail";
            this.btnTestMail.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnTestMail.Size = new System.Drawing.Size(86, 34);
            this.btnTestMail.TabIndex = 22;
            this.btnTestMail.Text = "Test Mail";
            this.btnTestMail.UseVisualStyleBackColor = true;
            // 
            // btnSaveSMTP
            // 
            this.btnSaveSMTP.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveSMTP.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveSMTP.ForeColor = System.Drawing.Color.Black;
            this.btnSaveSMTP.Location = new System.Drawing.Point(851, 285);
            this.btnSaveSMTP.Name = "btnSaveSMTP";
            this.btnSaveSMTP.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnSaveSMTP.Size = new System.Drawing.Size(86, 34);
            this.btnSaveSMTP.TabIndex = 23;
            this.btnSaveSMTP.Text = "Save";
            this.btnSaveSMTP.UseVisualStyleBackColor = true;
            this.btnSaveSMTP.Click += new System.EventHandler(this.btnSaveSMTP_Click);
            // 
            // tbCorrection
            // 
            this.tbCorrection.Controls.Add(this.groupBox14);
            this.tbCorrection.Controls.Add(this.groupBox15);
            this.tbCorrection.BackColor = System.Drawing.Color.White;
            this.tbCorrection.Location = new System.Drawing.Point(4, 23);
            this.tbCorrection.Name = "tbCorrection";
            this.tbCorrection.Padding = new System.Windows.Forms.Padding(3);
            this.tbCorrection.Size = new System.Drawing.Size(984, 565);
            this.tbCorrection.TabIndex = 3;
            this.tbCorrection.Text = "Correction";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.label24);
            this.groupBox14.Controls.Add(this.label25);
            this.groupBox14.Controls.Add(this.label26);
            this.groupBox14.Controls.Add(this.btnCorrectionLaunch);
            this.groupBox14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox14.ForeColor = System.Drawing.Color.Black;
            this.groupBox14.Location = new System.Drawing.Point(6, 6);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(972, 110);
            this.groupBox14.TabIndex = 0;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "eTdsCorrection";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new System.Drawing.Point(25, 29);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(222, 15);
            this.label24.TabIndex = 0;
            this.label24.Text = "Click 'Launch' to run eTdsCorrection";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(113, 58);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(446, 14);
            this.label25.TabIndex = 1;
            this.label25.Text = ">> eTdsCorrection prepares correction statements of eTds returns already filed.";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(113, 79);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(468, 14);
            this.label26.TabIndex = 2;
            this.label26.Text = ">> Keep the consolidated file (.tds) downloaded from TRACES ready before you start.";
            // 
            // btnCorrectionLaunch
            // 
            this.btnCorrectionLaunch.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnCorrectionLaunch.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCorrectionLaunch.ForeColor = System.Drawing.Color.Black;
            this.btnCorrectionLaunch.Location = new System.Drawing.Point(859, 19);
            this.btnCorrectionLaunch.Name = "btnCorrectionLaunch";
            this.btnCorrectionLaunch.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnCorrectionLaunch.Size = new System.Drawing.Size(86, 34);
            this.btnCorrectionLaunch.TabIndex = 3;
            this.btnCorrectionLaunch.Text = "Launch";
            this.btnCorrectionLaunch.UseVisualStyleBackColor = true;
            this.btnCorrectionLaunch.Click += new System.EventHandler(this.btnCorrectionLaunch_Click);
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.label27);
            this.groupBox15.Controls.Add(this.label28);
            this.groupBox15.Controls.Add(this.label29);
            this.groupBox15.Controls.Add(this.label30);
            this.groupBox15.Controls.Add(this.label31);
            this.groupBox15.Controls.Add(this.label32);
            this.groupBox15.Controls.Add(this.label33);
            this.groupBox15.Controls.Add(this.label34);
            this.groupBox15.Controls.Add(this.label35);
            this.groupBox15.Controls.Add(this.label36);
            this.groupBox15.Controls.Add(this.label37);
            this.groupBox15.Controls.Add(this.label38);
            this.groupBox15.Controls.Add(this.label39);
            this.groupBox15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox15.ForeColor = System.Drawing.Color.Black;
            this.groupBox15.Location = new System.Drawing.Point(6, 125);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(972, 260);
            this.groupBox15.TabIndex = 1;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Steps to prepare a correction statement";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(45, 30);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(60, 16);
            this.label27.TabIndex = 0;
            this.label27.Text = "Step 1  :";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(107, 30);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(480, 16);
            this.label28.TabIndex = 1;
            this.label28.Text = "Request the consolidated file of the statement on the TRACES website";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.Location = new System.Drawing.Point(45, 61);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(60, 16);
            this.label29.TabIndex = 2;
            this.label29.Text = "Step 2  :";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(107, 61);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(375, 16);
            this.label30.TabIndex = 3;
            this.label30.Text = "Download the consolidated file (.tds) to your machine";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(45, 92);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(60, 16);
            this.label31.TabIndex = 4;
            this.label31.Text = "Step 3  :";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(107, 92);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(487, 16);
            this.label32.TabIndex = 5;
            this.label32.Text = "Click 'Launch' above and open the consolidated file in eTdsCorrection";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label33.Location = new System.Drawing.Point(45, 123);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(60, 16);
            this.label33.TabIndex = 6;
            this.label33.Text = "Step 4  :";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label34.Location = new System.Drawing.Point(107, 123);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(298, 16);
            this.label34.TabIndex = 7;
            this.label34.Text = "Make the corrections in the Excel template";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label35.Location = new System.Drawing.Point(45, 154);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(60, 16);
            this.label35.TabIndex = 8;
            this.label35.Text = "Step 5  :";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label36.Location = new System.Drawing.Point(107, 154);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(277, 16);
            this.label36.TabIndex = 9;
            this.label36.Text = "Create and validate the correction file";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label37.Location = new System.Drawing.Point(45, 185);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(60, 16);
            this.label37.TabIndex = 10;
            this.label37.Text = "Step 6  :";
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label38.Location = new System.Drawing.Point(107, 185);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(305, 16);
            this.label38.TabIndex = 11;
            this.label38.Text = "Submit the validated correction file (.fvu)";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label39.Location = new System.Drawing.Point(45, 222);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(334, 14);
            this.label39.TabIndex = 12;
            this.label39.Text = ">> The Correction tab is not available in the demo version.";
            // 
            // tbReadFiles
            // 
            this.tbReadFiles.Controls.Add(this.groupBox16);
            this.tbReadFiles.BackColor = System.Drawing.Color.White;
            this.tbReadFiles.Location = new System.Drawing.Point(4, 23);
            this.tbReadFiles.Name = "tbReadFiles";
            this.tbReadFiles.Padding = new System.Windows.Forms.Padding(3);
            this.tbReadFiles.Size = new System.Drawing.Size(984, 565);
            this.tbReadFiles.TabIndex = 1;
            this.tbReadFiles.Text = "Read Files";
            this.groupBox16.Controls.Add(this.grpReadJusti);
            this.groupBox16.Controls.Add(this.optReadFVU);
            this.groupBox16.Controls.Add(this.optReadFVU1);
            this.InitializeComponentPart4();
            this.grpLicNotFound.ForeColor = System.Drawing.Color.Black;
            this.grpLicNotFound.Location = new System.Drawing.Point(155, 20);
            this.grpLicNotFound.Name = "grpLicNotFound";
            this.grpLicNotFound.Size = new System.Drawing.Size(384, 125);
            this.grpLicNotFound.TabIndex = 246;
            this.grpLicNotFound.TabStop = false;
            this.grpLicNotFound.Text = "License Details Not Found";
            // 
            // btnGetLICDetails
            // 
            this.btnGetLICDetails.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnGetLICDetails.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetLICDetails.ForeColor = System.Drawing.Color.Black;
            this.btnGetLICDetails.Location = new System.Drawing.Point(255, 70);
            this.btnGetLICDetails.Name = "btnGetLICDetails";
            this.btnGetLICDetails.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnGetLICDetails.Size = new System.Drawing.Size(86, 34);
            this.btnGetLICDetails.TabIndex = 2;
            this.btnGetLICDetails.Text = "Get Details";
            this.btnGetLICDetails.UseVisualStyleBackColor = true;
            this.btnGetLICDetails.Click += new System.EventHandler(this.btnGetLICDetails_Click);
            // 
            // txtGetLICProductKey
            // 
            this.txtGetLICProductKey.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGetLICProductKey.Location = new System.Drawing.Point(152, 30);
            this.txtGetLICProductKey.Name = "txtGetLICProductKey";
            this.txtGetLICProductKey.Size = new System.Drawing.Size(189, 21);
            this.txtGetLICProductKey.TabIndex = 1;
            // 
            // label78
            // 
            this.label78.AutoSize = true;
            this.label78.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label78.Location = new System.Drawing.Point(20, 33);
            this.label78.Name = "label78";
            this.label78.Size = new System.Drawing.Size(80, 16);
            this.label78.TabIndex = 0;
            this.label78.Text = "Product Key";
            // 
            // label75
            // 
            this.label75.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label75.Location = new System.Drawing.Point(12, 155);
            this.label75.Name = "label75";
            this.label75.Size = new System.Drawing.Size(135, 48);
            this.label75.TabIndex = 249;
            this.label75.Text = "License details of this installation";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(12, 20);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(130, 130);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 250;
            this.pictureBox2.TabStop = false;
            // 
            // grpLicDetails
            // 
            this.grpLicDetails.Controls.Add(this.label42);
            this.grpLicDetails.Controls.Add(this.txtCustCode);
            this.grpLicDetails.Controls.Add(this.label44);
            this.grpLicDetails.Controls.Add(this.txtDealerCode);
            this.grpLicDetails.Controls.Add(this.label45);
            this.grpLicDetails.Controls.Add(this.txtRegEmail);
            this.grpLicDetails.Controls.Add(this.label43);
            this.grpLicDetails.Controls.Add(this.txtRegKey);
            this.grpLicDetails.Controls.Add(this.label46);
            this.grpLicDetails.Controls.Add(this.txtProductKey);
            this.grpLicDetails.Controls.Add(this.label47);
            this.grpLicDetails.Controls.Add(this.txtProductCode);
            this.grpLicDetails.Controls.Add(this.label48);
            this.grpLicDetails.Controls.Add(this.txtSerialNo);
            this.grpLicDetails.Controls.Add(this.lnkCustLogin);
            this.grpLicDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpLicDetails.ForeColor = System.Drawing.Color.Black;
            this.grpLicDetails.Location = new System.Drawing.Point(555, 20);
            this.grpLicDetails.Name = "grpLicDetails";
            this.grpLicDetails.Size = new System.Drawing.Size(410, 290);
            this.grpLicDetails.TabIndex = 251;
            this.grpLicDetails.TabStop = false;
            this.grpLicDetails.Text = "License Details";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label42.Location = new System.Drawing.Point(15, 33);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(89, 15);
            this.label42.TabIndex = 0;
            this.label42.Text = "Customer Code";
            // 
            // txtCustCode
            // 
            this.txtCustCode.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtCustCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCustCode.Location = new System.Drawing.Point(150, 30);
            this.txtCustCode.Name = "txtCustCode";
            this.txtCustCode.ReadOnly = true;
            this.txtCustCode.Size = new System.Drawing.Size(245, 21);
            this.txtCustCode.TabIndex = 1;
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(15, 66);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(76, 15);
            this.label44.TabIndex = 2;
            this.label44.Text = "Dealer Code";
            // 
            // txtDealerCode
            // 
            this.txtDealerCode.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtDealerCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDealerCode.Location = new System.Drawing.Point(150, 63);
            this.txtDealerCode.Name = "txtDealerCode";
            this.txtDealerCode.ReadOnly = true;
            this.txtDealerCode.Size = new System.Drawing.Size(245, 21);
            this.txtDealerCode.TabIndex = 3;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label45.Location = new System.Drawing.Point(15, 99);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(136, 15);
            this.label45.TabIndex = 4;
            this.label45.Text = "Registered e-Mail ID";
            // 
            // txtRegEmail
            // 
            this.txtRegEmail.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtRegEmail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRegEmail.Location = new System.Drawing.Point(150, 96);
            this.txtRegEmail.Name = "txtRegEmail";
            this.txtRegEmail.ReadOnly = true;
            this.txtRegEmail.Size = new System.Drawing.Size(245, 21);
            this.txtRegEmail.TabIndex = 5;
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label43.Location = new System.Drawing.Point(15, 132);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(109, 15);
            this.label43.TabIndex = 6;
            this.label43.Text = "Registration Key";
            // 
            // txtRegKey
            // 
            this.txtRegKey.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtRegKey.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRegKey.Location = new System.Drawing.Point(150, 129);
            this.txtRegKey.Name = "txtRegKey";
            this.txtRegKey.ReadOnly = true;
            this.txtRegKey.Size = new System.Drawing.Size(245, 21);
            this.txtRegKey.TabIndex = 7;
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label46.Location = new System.Drawing.Point(15, 165);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(76, 15);
            this.label46.TabIndex = 8;
            this.label46.Text = "Product Key";
            // 
            // txtProductKey
            // 
            this.txtProductKey.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtProductKey.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProductKey.Location = new System.Drawing.Point(150, 162);
            this.txtProductKey.Name = "txtProductKey";
            this.txtProductKey.ReadOnly = true;
            this.txtProductKey.Size = new System.Drawing.Size(245, 21);
            this.txtProductKey.TabIndex = 9;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label47.Location = new System.Drawing.Point(15, 198);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(83, 15);
            this.label47.TabIndex = 10;
            this.label47.Text = "Product Code";
            // 
            // txtProductCode
            // 
            this.txtProductCode.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtProductCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProductCode.Location = new System.Drawing.Point(150, 195);
            this.txtProductCode.Name = "txtProductCode";
            this.txtProductCode.ReadOnly = true;
            this.txtProductCode.Size = new System.Drawing.Size(245, 21);
            this.txtProductCode.TabIndex = 11;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label48.Location = new System.Drawing.Point(15, 231);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(63, 15);
            this.label48.TabIndex = 12;
            this.label48.Text = "Serial No";
            // 
            // txtSerialNo
            // 
            this.txtSerialNo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtSerialNo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialNo.Location = new System.Drawing.Point(150, 228);
            this.txtSerialNo.Name = "txtSerialNo";
            this.txtSerialNo.ReadOnly = true;
            this.txtSerialNo.Size = new System.Drawing.Size(245, 21);
            this.txtSerialNo.TabIndex = 13;
            // 
            // lnkCustLogin
            // 
            this.lnkCustLogin.AutoSize = true;
            this.lnkCustLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkCustLogin.Location = new System.Drawing.Point(15, 265);
            this.lnkCustLogin.Name = "lnkCustLogin";
            this.lnkCustLogin.Size = new System.Drawing.Size(104, 16);
            this.lnkCustLogin.TabIndex = 14;
            this.lnkCustLogin.TabStop = true;
            this.lnkCustLogin.Text = "Customer Login";
            this.lnkCustLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCustLogin_LinkClicked);
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.label70);
            this.groupBox19.Controls.Add(this.txtfinyrdate);
            this.groupBox19.Controls.Add(this.label71);
            this.groupBox19.Controls.Add(this.label96);
            this.groupBox19.Controls.Add(this.label98);
            this.groupBox19.Controls.Add(this.label99);
            this.groupBox19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox19.ForeColor = System.Drawing.Color.Black;
            this.groupBox19.Location = new System.Drawing.Point(555, 323);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(410, 180);
            this.groupBox19.TabIndex = 252;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "License Validity";
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label70.Location = new System.Drawing.Point(15, 25);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(170, 15);
            this.label70.TabIndex = 0;
            this.label70.Text = "Financial Year -- Valid Up To";
            // 
            // txtfinyrdate
            // 
            this.txtfinyrdate.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtfinyrdate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtfinyrdate.Location = new System.Drawing.Point(15, 45);
            this.txtfinyrdate.Name = "txtfinyrdate";
            this.txtfinyrdate.ReadOnly = true;
            this.txtfinyrdate.Size = new System.Drawing.Size(380, 21);
            this.txtfinyrdate.TabIndex = 1;
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label71.Location = new System.Drawing.Point(15, 82);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(334, 14);
            this.label71.TabIndex = 2;
            this.label71.Text = ">> Returns up to the licensed financial year can be created";
            // 
            // label96
            // 
            this.label96.AutoSize = true;
            this.label96.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label96.Location = new System.Drawing.Point(15, 104);
            this.label96.Name = "label96";
            this.label96.Size = new System.Drawing.Size(312, 14);
            this.label96.TabIndex = 3;
            this.label96.Text = ">> Activation and surrender need an Internet connection";
            // 
            // label98
            // 
            this.label98.AutoSize = true;
            this.label98.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label98.Location = new System.Drawing.Point(15, 126);
            this.label98.Name = "label98";
            this.label98.Size = new System.Drawing.Size(340, 14);
            this.label98.TabIndex = 4;
            this.label98.Text = ">> Surrender the license before moving it to another machine";
            // 
            // label99
            // 
            this.label99.AutoSize = true;
            this.label99.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label99.Location = new System.Drawing.Point(15, 148);
            this.label99.Name = "label99";
            this.label99.Size = new System.Drawing.Size(261, 14);
            this.label99.TabIndex = 5;
            this.label99.Text = ">> The demo version cannot surrender a license";
            // 
            // Start pages of the Useful Tools and Support browsers (InitializeComponentPart4 sets
            // none): pages in the application folder, which their Navigating handlers load in place.
            // 
            this.wbIncomeCalc.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\IncomeTaxCalculator.htm", System.UriKind.Absolute);
            this.wbTDSCalc.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\TDSCalculator.htm", System.UriKind.Absolute);
            this.wbTDSRateChart.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\TDSRateChart.htm", System.UriKind.Absolute);
            this.wbTCSRateChart.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\TCSRateChart.htm", System.UriKind.Absolute);
            this.wbFilingDates.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\FilingDates.htm", System.UriKind.Absolute);
            this.wbFilingFees.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\FilingFees.htm", System.UriKind.Absolute);
            this.wbUsefulLinks.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\UsefulLinks.htm", System.UriKind.Absolute);
            this.wbSupports.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\Support.htm", System.UriKind.Absolute);
            this.webBrowser1.Url = new System.Uri("C:\\eTdsWizard\\UsefulTools\\Support.htm", System.UriKind.Absolute);
            // 
            // Controls of InitializeComponentPart4 whose text is wider under Mono: the 12pt caption
            // of lblDownloadUpgrade ran past groupBox21, and the date of dtpSubmittedDate was cut.
            // 
            this.lblDownloadUpgrade.Location = new System.Drawing.Point(669, 116);
            this.dtpSubmittedDate.Size = new System.Drawing.Size(102, 21);
            // 
            // TRACES Forms (InitializeComponentPart2): the Selections box (groupBox12) reached below
            // groupBox10 and covered the Check JAVA box (groupBox13). Selections now ends above
            // Check JAVA, with room for its lowest row (Form 16: Excel file and Export) and for the
            // estimation-slip box inside it; groupBox10 holds both.
            // 
            this.groupBox10.Size = new System.Drawing.Size(958, 474);
            this.groupBox12.Size = new System.Drawing.Size(943, 230);
            this.groupBox32.Size = new System.Drawing.Size(938, 226);
            this.groupBox13.Location = new System.Drawing.Point(7, 303);
            this.groupBox13.Size = new System.Drawing.Size(943, 168);
            // 
            // tbLog
            // 
            this.tbLog.Controls.Add(this.groupBox4);
            this.tbLog.BackColor = System.Drawing.Color.White;
            this.tbLog.Location = new System.Drawing.Point(4, 23);
            this.tbLog.Name = "tbLog";
            this.tbLog.Padding = new System.Windows.Forms.Padding(3);
            this.tbLog.Size = new System.Drawing.Size(984, 565);
            this.tbLog.TabIndex = 4;
            this.tbLog.Text = "Log";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label69);
            this.groupBox4.Controls.Add(this.dgLogs);
            this.groupBox4.Controls.Add(this.label67);
            this.groupBox4.Controls.Add(this.lblTotatLogCount);
            this.groupBox4.Controls.Add(this.label72);
            this.groupBox4.Controls.Add(this.label73);
            this.groupBox4.Controls.Add(this.label74);
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.ForeColor = System.Drawing.Color.Black;
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(972, 505);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "eTds Log";
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label69.Location = new System.Drawing.Point(15, 22);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(262, 15);
            this.label69.TabIndex = 0;
            this.label69.Text = ">> eTds files validated with this installation";
            // 
            // dgLogs
            // 
            this.dgLogs.AllowUserToAddRows = false;
            this.dgLogs.AllowUserToDeleteRows = false;
            this.dgLogs.BackgroundColor = System.Drawing.Color.White;
            this.dgLogs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgLogs.Location = new System.Drawing.Point(15, 45);
            this.dgLogs.Name = "dgLogs";
            this.dgLogs.ReadOnly = true;
            this.dgLogs.Size = new System.Drawing.Size(940, 390);
            this.dgLogs.TabIndex = 1;
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label67.Location = new System.Drawing.Point(15, 445);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(90, 15);
            this.label67.TabIndex = 2;
            this.label67.Text = "Total Records :";
            // 
            // lblTotatLogCount
            // 
            this.lblTotatLogCount.AutoSize = true;
            this.lblTotatLogCount.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotatLogCount.Location = new System.Drawing.Point(115, 445);
            this.lblTotatLogCount.Name = "lblTotatLogCount";
            this.lblTotatLogCount.Size = new System.Drawing.Size(14, 15);
            this.lblTotatLogCount.TabIndex = 3;
            this.lblTotatLogCount.Text = "0";
            // 
            // label72
            // 
            this.label72.AutoSize = true;
            this.label72.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label72.Location = new System.Drawing.Point(15, 468);
            this.label72.Name = "label72";
            this.label72.Size = new System.Drawing.Size(368, 14);
            this.label72.TabIndex = 4;
            this.label72.Text = ">> Columns : Date, Company, TAN, Financial Year, Form No, Quarter";
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label73.Location = new System.Drawing.Point(500, 445);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(351, 14);
            this.label73.TabIndex = 5;
            this.label73.Text = ">> One line is added for each eTds file validated successfully";
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label74.Location = new System.Drawing.Point(500, 468);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(211, 14);
            this.label74.TabIndex = 6;
            this.label74.Text = ">> No log is kept in the demo version";
            // 
            // tb15G15H
            // 
            this.tb15G15H.Controls.Add(this.groupBox25);
            this.tb15G15H.BackColor = System.Drawing.Color.White;
            this.tb15G15H.Location = new System.Drawing.Point(4, 23);
            this.tb15G15H.Name = "tb15G15H";
            this.tb15G15H.Padding = new System.Windows.Forms.Padding(3);
            this.tb15G15H.Size = new System.Drawing.Size(984, 565);
            this.tb15G15H.TabIndex = 5;
            this.tb15G15H.Text = "15G/15H";
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.label88);
            this.groupBox25.Controls.Add(this.btn15GH);
            this.groupBox25.Controls.Add(this.label93);
            this.groupBox25.Controls.Add(this.label94);
            this.groupBox25.Controls.Add(this.label95);
            this.groupBox25.Controls.Add(this.chkeTdsDNFSettingPopup);
            this.groupBox25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox25.ForeColor = System.Drawing.Color.Black;
            this.groupBox25.Location = new System.Drawing.Point(6, 6);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(972, 170);
            this.groupBox25.TabIndex = 0;
            this.groupBox25.TabStop = false;
            this.groupBox25.Text = "Form 15G / 15H";
            // 
            // label88
            // 
            this.label88.AutoSize = true;
            this.label88.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label88.Location = new System.Drawing.Point(25, 29);
            this.label88.Name = "label88";
            this.label88.Size = new System.Drawing.Size(305, 15);
            this.label88.TabIndex = 0;
            this.label88.Text = "Click 'Launch' to run ITRWizard for Form 15G / 15H";
            // 
            // btn15GH
            // 
            this.btn15GH.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn15GH.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn15GH.ForeColor = System.Drawing.Color.Black;
            this.btn15GH.Location = new System.Drawing.Point(859, 19);
            this.btn15GH.Name = "btn15GH";
            this.btn15GH.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btn15GH.Size = new System.Drawing.Size(86, 34);
            this.btn15GH.TabIndex = 1;
            this.btn15GH.Text = "Launch";
            this.btn15GH.UseVisualStyleBackColor = true;
            this.btn15GH.Click += new System.EventHandler(this.btn15GH_Click_1);
            // 
            // label93
            // 
            this.label93.AutoSize = true;
            this.label93.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label93.Location = new System.Drawing.Point(113, 58);
            this.label93.Name = "label93";
            this.label93.Size = new System.Drawing.Size(284, 14);
            this.label93.TabIndex = 2;
            this.label93.Text = ">> ITRWizard must be installed in C:\\ITRWizard2122";
            // 
            // label94
            // 
            this.label94.AutoSize = true;
            this.label94.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label94.Location = new System.Drawing.Point(113, 79);
            this.label94.Name = "label94";
            this.label94.Size = new System.Drawing.Size(284, 14);
            this.label94.TabIndex = 3;
            this.label94.Text = ">> In the demo version ITRWizard also runs as demo";
            // 
            // label95
            // 
            this.label95.AutoSize = true;
            this.label95.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label95.Location = new System.Drawing.Point(25, 120);
            this.label95.Name = "label95";
            this.label95.Size = new System.Drawing.Size(110, 15);
            this.label95.TabIndex = 4;
            this.label95.Text = "eTdsDNF Setting :";
            // 
            // chkeTdsDNFSettingPopup
            // 
            this.chkeTdsDNFSettingPopup.AutoSize = true;
            this.chkeTdsDNFSettingPopup.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkeTdsDNFSettingPopup.Location = new System.Drawing.Point(160, 119);
            this.chkeTdsDNFSettingPopup.Name = "chkeTdsDNFSettingPopup";
            this.chkeTdsDNFSettingPopup.Size = new System.Drawing.Size(255, 19);
            this.chkeTdsDNFSettingPopup.TabIndex = 5;
            this.chkeTdsDNFSettingPopup.Text = "Allow 'Scan eTds File' with eTdsDNF";
            this.chkeTdsDNFSettingPopup.UseVisualStyleBackColor = true;
            // 
            // tabSupport
            // 
            this.tabSupport.Controls.Add(this.webBrowser1);
            this.tabSupport.BackColor = System.Drawing.Color.White;
            this.tabSupport.Location = new System.Drawing.Point(4, 23);
            this.tabSupport.Name = "tabSupport";
            this.tabSupport.Padding = new System.Windows.Forms.Padding(3);
            this.tabSupport.Size = new System.Drawing.Size(984, 565);
            this.tabSupport.TabIndex = 11;
            this.tabSupport.Text = "Support";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(3, 3);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(978, 559);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            // 
            // tabFVU
            // 
            this.tabFVU.Controls.Add(this.tableLayoutPanel1);
            this.tabFVU.Controls.Add(this.linkLabel4);
            this.tabFVU.Controls.Add(this.linkLabel5);
            this.tabFVU.Controls.Add(this.lblFVUNote);
            this.tabFVU.BackColor = System.Drawing.Color.White;
            this.tabFVU.Location = new System.Drawing.Point(4, 23);
            this.tabFVU.Name = "tabFVU";
            this.tabFVU.Padding = new System.Windows.Forms.Padding(3);
            this.tabFVU.Size = new System.Drawing.Size(984, 565);
            this.tabFVU.TabIndex = 12;
            this.tabFVU.Text = "FVU Upload";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.Controls.Add(this.label81, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnUploadFVUFile, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(972, 50);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label81
            // 
            this.label81.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label81.AutoSize = true;
            this.label81.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label81.Location = new System.Drawing.Point(3, 17);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(365, 15);
            this.label81.TabIndex = 0;
            this.label81.Text = "Click 'Upload FVU File' to upload the FVU file with FVUUpload";
            // 
            // btnUploadFVUFile
            // 
            this.btnUploadFVUFile.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnUploadFVUFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnUploadFVUFile.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUploadFVUFile.ForeColor = System.Drawing.Color.Black;
            this.btnUploadFVUFile.Location = new System.Drawing.Point(851, 8);
            this.btnUploadFVUFile.Name = "btnUploadFVUFile";
            this.btnUploadFVUFile.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnUploadFVUFile.Size = new System.Drawing.Size(118, 34);
            this.btnUploadFVUFile.TabIndex = 1;
            this.btnUploadFVUFile.Text = "Upload FVU File";
            this.btnUploadFVUFile.UseVisualStyleBackColor = true;
            this.btnUploadFVUFile.Click += new System.EventHandler(this.btnUploadFVUFile_Click);
            // 
            // linkLabel4
            // 
            this.linkLabel4.AutoSize = true;
            this.linkLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel4.Location = new System.Drawing.Point(12, 70);
            this.linkLabel4.Name = "linkLabel4";
            this.linkLabel4.Size = new System.Drawing.Size(112, 16);
            this.linkLabel4.TabIndex = 1;
            this.linkLabel4.TabStop = true;
            this.linkLabel4.Text = "FVU Upload Help";
            // 
            // linkLabel5
            // 
            this.linkLabel5.AutoSize = true;
            this.linkLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel5.Location = new System.Drawing.Point(12, 96);
            this.linkLabel5.Name = "linkLabel5";
            this.linkLabel5.Size = new System.Drawing.Size(97, 16);
            this.linkLabel5.TabIndex = 2;
            this.linkLabel5.TabStop = true;
            this.linkLabel5.Text = "Upload Status";
            // 
            // lblFVUNote
            // 
            this.lblFVUNote.AutoSize = true;
            this.lblFVUNote.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFVUNote.Location = new System.Drawing.Point(12, 130);
            this.lblFVUNote.Name = "lblFVUNote";
            this.lblFVUNote.Size = new System.Drawing.Size(513, 14);
            this.lblFVUNote.TabIndex = 0;
            this.lblFVUNote.Text = ">> FVUUpload must be installed in the eTdsWizard folder. Not available in the demo version.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(6, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(160, 50);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.pbBottomEmail);
            this.groupBox18.Controls.Add(this.lblBottomEmail);
            this.groupBox18.Controls.Add(this.label89);
            this.groupBox18.Controls.Add(this.pbWeb);
            this.groupBox18.Controls.Add(this.lblWeb);
            this.groupBox18.Controls.Add(this.label90);
            this.groupBox18.Controls.Add(this.label82);
            this.groupBox18.Controls.Add(this.lblOltas);
            this.groupBox18.Controls.Add(this.label91);
            this.groupBox18.Controls.Add(this.linkLabel1);
            this.groupBox18.Controls.Add(this.picFAQ);
            this.groupBox18.Controls.Add(this.lblFAQ);
            this.groupBox18.Controls.Add(this.label92);
            this.groupBox18.Controls.Add(this.lblChatbot);
            this.groupBox18.Controls.Add(this.pbRequestCallBack);
            this.groupBox18.Controls.Add(this.pbContactUs);
            this.groupBox18.Controls.Add(this.picNilReturn);
            this.groupBox18.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox18.ForeColor = System.Drawing.Color.Black;
            this.groupBox18.Location = new System.Drawing.Point(172, 0);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(560, 56);
            this.groupBox18.TabIndex = 1;
            this.groupBox18.TabStop = false;
            // 
            // pbBottomEmail
            // 
            this.pbBottomEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbBottomEmail.Location = new System.Drawing.Point(8, 12);
            this.pbBottomEmail.Name = "pbBottomEmail";
            this.pbBottomEmail.Size = new System.Drawing.Size(18, 18);
            this.pbBottomEmail.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBottomEmail.TabIndex = 0;
            this.pbBottomEmail.TabStop = false;
            this.pbBottomEmail.Click += new System.EventHandler(this.pbBottomEmail_Click);
            // 
            // lblBottomEmail
            // 
            this.lblBottomEmail.AutoSize = true;
            this.lblBottomEmail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBottomEmail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBottomEmail.Location = new System.Drawing.Point(28, 14);
            this.lblBottomEmail.Name = "lblBottomEmail";
            this.lblBottomEmail.Size = new System.Drawing.Size(88, 15);
            this.lblBottomEmail.TabIndex = 1;
            this.lblBottomEmail.Text = "e-Mail Support";
            this.lblBottomEmail.Click += new System.EventHandler(this.lblBottomEmail_Click);
            // 
            // label89
            // 
            this.label89.AutoSize = true;
            this.label89.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label89.Location = new System.Drawing.Point(122, 14);
            this.label89.Name = "label89";
            this.label89.Size = new System.Drawing.Size(10, 15);
            this.label89.TabIndex = 2;
            this.label89.Text = "|";
            // 
            // pbWeb
            // 
            this.pbWeb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbWeb.Location = new System.Drawing.Point(136, 12);
            this.pbWeb.Name = "pbWeb";
            this.pbWeb.Size = new System.Drawing.Size(18, 18);
            this.pbWeb.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWeb.TabIndex = 3;
            this.pbWeb.TabStop = false;
            this.pbWeb.Click += new System.EventHandler(this.pbWeb_Click);
            // 
            // lblWeb
            // 
            this.lblWeb.AutoSize = true;
            this.lblWeb.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWeb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblWeb.Location = new System.Drawing.Point(156, 14);
            this.lblWeb.Name = "lblWeb";
            this.lblWeb.Size = new System.Drawing.Size(78, 15);
            this.lblWeb.TabIndex = 4;
            this.lblWeb.Text = "Visit Website";
            this.lblWeb.Click += new System.EventHandler(this.lblWeb_Click);
            // 
            // label90
            // 
            this.label90.AutoSize = true;
            this.label90.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label90.Location = new System.Drawing.Point(240, 14);
            this.label90.Name = "label90";
            this.label90.Size = new System.Drawing.Size(10, 15);
            this.label90.TabIndex = 5;
            this.label90.Text = "|";
            // 
            // label82
            // 
            this.label82.AutoSize = true;
            this.label82.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label82.Location = new System.Drawing.Point(254, 14);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(92, 15);
            this.label82.TabIndex = 6;
            this.label82.Text = "Challan Status :";
            // 
            // lblOltas
            // 
            this.lblOltas.AutoSize = true;
            this.lblOltas.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOltas.Location = new System.Drawing.Point(348, 14);
            this.lblOltas.Name = "lblOltas";
            this.lblOltas.Size = new System.Drawing.Size(42, 15);
            this.lblOltas.TabIndex = 7;
            this.lblOltas.TabStop = true;
            this.lblOltas.Text = "OLTAS";
            this.lblOltas.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblOltas_LinkClicked);
            // 
            // label91
            // 
            this.label91.AutoSize = true;
            this.label91.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label91.Location = new System.Drawing.Point(394, 14);
            this.label91.Name = "label91";
            this.label91.Size = new System.Drawing.Size(10, 15);
            this.label91.TabIndex = 8;
            this.label91.Text = "|";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.Location = new System.Drawing.Point(408, 14);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(88, 15);
            this.linkLabel1.TabIndex = 9;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Download Java";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // picFAQ
            // 
            this.picFAQ.Location = new System.Drawing.Point(8, 34);
            this.picFAQ.Name = "picFAQ";
            this.picFAQ.Size = new System.Drawing.Size(18, 18);
            this.picFAQ.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picFAQ.TabIndex = 10;
            this.picFAQ.TabStop = false;
            // 
            // lblFAQ
            // 
            this.lblFAQ.AutoSize = true;
            this.lblFAQ.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFAQ.Location = new System.Drawing.Point(28, 36);
            this.lblFAQ.Name = "lblFAQ";
            this.lblFAQ.Size = new System.Drawing.Size(30, 15);
            this.lblFAQ.TabIndex = 11;
            this.lblFAQ.Text = "FAQ";
            // 
            // label92
            // 
            this.label92.AutoSize = true;
            this.label92.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label92.Location = new System.Drawing.Point(62, 36);
            this.label92.Name = "label92";
            this.label92.Size = new System.Drawing.Size(10, 15);
            this.label92.TabIndex = 12;
            this.label92.Text = "|";
            // 
            // lblChatbot
            // 
            this.lblChatbot.AutoSize = true;
            this.lblChatbot.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblChatbot.Location = new System.Drawing.Point(76, 36);
            this.lblChatbot.Name = "lblChatbot";
            this.lblChatbot.Size = new System.Drawing.Size(50, 15);
            this.lblChatbot.TabIndex = 13;
            this.lblChatbot.Text = "Chatbot";
            // 
            // pbRequestCallBack
            // 
            this.pbRequestCallBack.Location = new System.Drawing.Point(136, 34);
            this.pbRequestCallBack.Name = "pbRequestCallBack";
            this.pbRequestCallBack.Size = new System.Drawing.Size(18, 18);
            this.pbRequestCallBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbRequestCallBack.TabIndex = 14;
            this.pbRequestCallBack.TabStop = false;
            // 
            // pbContactUs
            // 
            this.pbContactUs.Location = new System.Drawing.Point(160, 34);
            this.pbContactUs.Name = "pbContactUs";
            this.pbContactUs.Size = new System.Drawing.Size(18, 18);
            this.pbContactUs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbContactUs.TabIndex = 15;
            this.pbContactUs.TabStop = false;
            // 
            // picNilReturn
            // 
            this.picNilReturn.Location = new System.Drawing.Point(184, 34);
            this.picNilReturn.Name = "picNilReturn";
            this.picNilReturn.Size = new System.Drawing.Size(18, 18);
            this.picNilReturn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picNilReturn.TabIndex = 16;
            this.picNilReturn.TabStop = false;
            // 
            // wbBlog
            // 
            this.wbBlog.Location = new System.Drawing.Point(738, 4);
            this.wbBlog.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbBlog.Name = "wbBlog";
            this.wbBlog.ScrollBarsEnabled = false;
            this.wbBlog.Size = new System.Drawing.Size(258, 52);
            this.wbBlog.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblCustomerCode);
            this.groupBox2.Controls.Add(this.cmslcust);
            this.groupBox2.Controls.Add(this.lblVersion);
            this.groupBox2.Controls.Add(this.label68);
            this.groupBox2.Controls.Add(this.btnClose);
            this.groupBox2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(4, 652);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(992, 64);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            // 
            // lblCustomerCode
            // 
            this.lblCustomerCode.AutoSize = true;
            this.lblCustomerCode.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomerCode.Location = new System.Drawing.Point(10, 16);
            this.lblCustomerCode.Name = "lblCustomerCode";
            this.lblCustomerCode.Size = new System.Drawing.Size(100, 15);
            this.lblCustomerCode.TabIndex = 0;
            this.lblCustomerCode.Text = "Customer Code :";
            // 
            // cmslcust
            // 
            this.cmslcust.AutoSize = true;
            this.cmslcust.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmslcust.Location = new System.Drawing.Point(10, 38);
            this.cmslcust.Name = "cmslcust";
            this.cmslcust.Size = new System.Drawing.Size(0, 15);
            this.cmslcust.TabIndex = 1;
            this.cmslcust.Text = "";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.Location = new System.Drawing.Point(300, 16);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(56, 15);
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "Version :";
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label68.Location = new System.Drawing.Point(300, 38);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(200, 15);
            this.label68.TabIndex = 3;
            this.label68.Text = "eTdsWizard - TDS / TCS e-Returns";
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnClose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.Color.Black;
            this.btnClose.Location = new System.Drawing.Point(896, 17);
            this.btnClose.Name = "btnClose";
            this.btnClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnClose.Size = new System.Drawing.Size(86, 34);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.Location = new System.Drawing.Point(150, 110);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 470);
            this.panel1.TabIndex = 6;
            // 
            // grpNewFeatures
            // 
            this.grpNewFeatures.Controls.Add(this.webBrowser2);
            this.grpNewFeatures.Controls.Add(this.chkNewFeatures);
            this.grpNewFeatures.Controls.Add(this.btnFeatureClose);
            this.grpNewFeatures.BackColor = System.Drawing.Color.White;
            this.grpNewFeatures.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpNewFeatures.ForeColor = System.Drawing.Color.Black;
            this.grpNewFeatures.Location = new System.Drawing.Point(155, 115);
            this.grpNewFeatures.Name = "grpNewFeatures";
            this.grpNewFeatures.Size = new System.Drawing.Size(690, 460);
            this.grpNewFeatures.TabIndex = 5;
            this.grpNewFeatures.TabStop = false;
            this.grpNewFeatures.Text = "What's New";
            // 
            // webBrowser2
            // 
            this.webBrowser2.Location = new System.Drawing.Point(8, 20);
            this.webBrowser2.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.Size = new System.Drawing.Size(674, 390);
            this.webBrowser2.TabIndex = 0;
            // 
            // chkNewFeatures
            // 
            this.chkNewFeatures.AutoSize = true;
            this.chkNewFeatures.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNewFeatures.Location = new System.Drawing.Point(10, 425);
            this.chkNewFeatures.Name = "chkNewFeatures";
            this.chkNewFeatures.Size = new System.Drawing.Size(136, 19);
            this.chkNewFeatures.TabIndex = 1;
            this.chkNewFeatures.Text = "Do not show again";
            this.chkNewFeatures.UseVisualStyleBackColor = true;
            this.chkNewFeatures.CheckedChanged += new System.EventHandler(this.chkNewFeatures_CheckedChanged);
            // 
            // btnFeatureClose
            // 
            this.btnFeatureClose.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFeatureClose.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFeatureClose.ForeColor = System.Drawing.Color.Black;
            this.btnFeatureClose.Location = new System.Drawing.Point(596, 418);
            this.btnFeatureClose.Name = "btnFeatureClose";
            this.btnFeatureClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnFeatureClose.Size = new System.Drawing.Size(86, 34);
            this.btnFeatureClose.TabIndex = 2;
            this.btnFeatureClose.Text = "Close";
            this.btnFeatureClose.UseVisualStyleBackColor = true;
            this.btnFeatureClose.Click += new System.EventHandler(this.btnFeatureClose_Click);
            // 
            // frmMainForm
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.grpNewFeatures);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.wbBlog);
            this.Controls.Add(this.groupBox18);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "eTdsWizard";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainForm_FormClosed);
            this.Load += new System.EventHandler(this.frmMainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgLogs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWeb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picNilReturn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFAQ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbRequestCallBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbContactUs)).EndInit();
            this.grpsurrender.ResumeLayout(false);
            this.grpsurrender.PerformLayout();
            this.grpOnline.ResumeLayout(false);
            this.grpOnline.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabFVU.ResumeLayout(false);
            this.tabFVU.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpNewFeatures.ResumeLayout(false);
            this.grpNewFeatures.PerformLayout();
            this.tabSupport.ResumeLayout(false);
            this.tabSupport.PerformLayout();
            this.groupBox32.ResumeLayout(false);
            this.groupBox32.PerformLayout();
            this.groupBox30.ResumeLayout(false);
            this.groupBox30.PerformLayout();
            this.tbSMTPDetails.ResumeLayout(false);
            this.tbSMTPDetails.PerformLayout();
            this.groupBox29.ResumeLayout(false);
            this.groupBox29.PerformLayout();
            this.groupBox28.ResumeLayout(false);
            this.groupBox28.PerformLayout();
            this.tbDigitalSign.ResumeLayout(false);
            this.tbDigitalSign.PerformLayout();
            this.groupBox25.ResumeLayout(false);
            this.groupBox25.PerformLayout();
            this.tb15G15H.ResumeLayout(false);
            this.tb15G15H.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox18.PerformLayout();
            this.grpChallanParameter.ResumeLayout(false);
            this.grpChallanParameter.PerformLayout();
            this.grpLicNotFound.ResumeLayout(false);
            this.grpLicNotFound.PerformLayout();
            this.groupBox27.ResumeLayout(false);
            this.groupBox27.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.groupBox26.PerformLayout();
            this.groupBox24.ResumeLayout(false);
            this.groupBox24.PerformLayout();
            this.groupBox23.ResumeLayout(false);
            this.groupBox23.PerformLayout();
            this.groupBox22.ResumeLayout(false);
            this.groupBox22.PerformLayout();
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox20.PerformLayout();
            this.grpLicDetails.ResumeLayout(false);
            this.grpLicDetails.PerformLayout();
            this.groupBox19.ResumeLayout(false);
            this.groupBox19.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.grpReadJusti.ResumeLayout(false);
            this.grpReadJusti.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tbLog.ResumeLayout(false);
            this.tbLog.PerformLayout();
            this.grpReadCorrection.ResumeLayout(false);
            this.grpReadCorrection.PerformLayout();
            this.tabPage18.ResumeLayout(false);
            this.tabPage18.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.tbTracesPrint.ResumeLayout(false);
            this.tbTracesPrint.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tbPaperPrint.ResumeLayout(false);
            this.tbPaperPrint.PerformLayout();
            this.tabControl3.ResumeLayout(false);
            this.tabControl3.PerformLayout();
            this.pnlResponse.ResumeLayout(false);
            this.pnlResponse.PerformLayout();
            this.pnlForm27A.ResumeLayout(false);
            this.pnlForm27A.PerformLayout();
            this.pnlcontrol.ResumeLayout(false);
            this.pnlcontrol.PerformLayout();
            this.pnleTds.ResumeLayout(false);
            this.pnleTds.PerformLayout();
            this.grpReadFVU.ResumeLayout(false);
            this.grpReadFVU.PerformLayout();
            this.tabPage15.ResumeLayout(false);
            this.tabPage15.PerformLayout();
            this.tabPage14.ResumeLayout(false);
            this.tabPage14.PerformLayout();
            this.tabPage13.ResumeLayout(false);
            this.tabPage13.PerformLayout();
            this.tabPage12.ResumeLayout(false);
            this.tabPage12.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tabControl2.PerformLayout();
            this.GroupBox9.ResumeLayout(false);
            this.GroupBox9.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.grpDesc.ResumeLayout(false);
            this.grpDesc.PerformLayout();
            this.grpCreateXML.ResumeLayout(false);
            this.grpCreateXML.PerformLayout();
            this.GroupBox7.ResumeLayout(false);
            this.GroupBox7.PerformLayout();
            this.tbLicense.ResumeLayout(false);
            this.tbLicense.PerformLayout();
            this.tbSupport.ResumeLayout(false);
            this.tbSupport.PerformLayout();
            this.tbUsefulTool.ResumeLayout(false);
            this.tbUsefulTool.PerformLayout();
            this.tbUpgrade.ResumeLayout(false);
            this.tbUpgrade.PerformLayout();
            this.tbParameters.ResumeLayout(false);
            this.tbParameters.PerformLayout();
            this.tbCorrection.ResumeLayout(false);
            this.tbCorrection.PerformLayout();
            this.tbPrint.ResumeLayout(false);
            this.tbPrint.PerformLayout();
            this.tbReadFiles.ResumeLayout(false);
            this.tbReadFiles.PerformLayout();
            this.tbCreateeTds.ResumeLayout(false);
            this.tbCreateeTds.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabControl1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// tabControl2 (Useful Tools) is owner-drawn, so its captions are drawn here.
        /// </summary>
        private void tabControl2_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            DrawTabCaption(this.tabControl2, e);
        }

        /// <summary>
        /// tabControl3 (Print Forms) is owner-drawn, so its captions are drawn here.
        /// </summary>
        private void tabControl3_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            DrawTabCaption(this.tabControl3, e);
        }

        /// <summary>
        /// Draws one tab's caption centred on its tab; the selected tab is white, a disabled
        /// page's caption is grey.
        /// </summary>
        private void DrawTabCaption(System.Windows.Forms.TabControl tabControl, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= tabControl.TabPages.Count)
                return;

            System.Windows.Forms.TabPage tabPage = tabControl.TabPages[e.Index];
            bool blnSelected = (e.Index == tabControl.SelectedIndex);

            using (System.Drawing.Brush backBrush = new System.Drawing.SolidBrush(blnSelected ? System.Drawing.Color.White : System.Drawing.SystemColors.Control))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }

            using (System.Drawing.StringFormat format = new System.Drawing.StringFormat())
            using (System.Drawing.Brush textBrush = new System.Drawing.SolidBrush(tabPage.Enabled ? System.Drawing.Color.Black : System.Drawing.SystemColors.GrayText))
            {
                format.Alignment = System.Drawing.StringAlignment.Center;
                format.LineAlignment = System.Drawing.StringAlignment.Center;
                format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
                e.Graphics.DrawString(tabPage.Text, tabControl.Font, textBrush, e.Bounds, format);
            }
        }
    }
}
