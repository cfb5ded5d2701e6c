/*
 * Holds the state and handlers of the program's main Windows Forms window, whose tab pages cover
 * creating, reading, printing and signing statement files, upgrades, parameters, licensing and
 * support. Field initializers run first and fix folder paths, download addresses, demo values and
 * eagerly created helper, certificate and PDF objects, many of them built from the executable's
 * startup folder. The constructor then builds the controls, hides two tab pages, prepares the PDF
 * library, loads Windows certificates and shows a registration key read through the license form.
 * The Close button ends the whole application, not just this window.
 */
#region "Namespace"
using System;
using System.Windows.Forms;
using System.Data;

using eTDSWizard.ReadFiles;
using eTdsWizard.CreateTextFile;
using OpenQA.Selenium;
using OpenQA.Selenium.Firefox;
using Newtonsoft.Json;

#endregion

namespace eTDSWizard.WinForm
{
    public partial class frmMainForm : System.Windows.Forms.Form
    {
        #region "Variable Declaration"
        /// <summary>
        /// Declared without an initializer, so it stays null until other code assigns it; the
        /// constructor does not assign it.
        /// </summary>
        private eTdsWizard.CreateTextFile.CreateeTDSFile createFile;
        /// <summary>
        /// These template, sample, company and file name strings have no initializer and start as
        /// null, unlike the empty-string fields further down. Code that reads them must assign them
        /// first or check for null before calling string members on them.
        /// </summary>
        private string strTemplatePath;
        private string strTemplateFileName;
        private string strSamplePath;
        private string strSampleFileName;
        private string strSampleNilPath;
        private string strSampleNilTemplate;
        private string strFormDesc;
        private string strCompanyName;
        private string strTAN;
        private string strPAN;
        private string strDeductorType;
        private string strFolderName;
        private string strFileName;
        private string strForm27AFile;
        private string strErrorFile;
        private string strResponseFile;
        private string strControlSheetName;
        private string strFinalcontrolSheet;
        private string strValidFVUVersion;
        /// <summary>
        /// An empty DataSet is created with each form instance; it holds no tables until some code
        /// fills it.
        /// </summary>
        private DataSet dsConfig = new DataSet();
        /// <summary>
        /// Both helpers are created during field initialization, before the constructor body runs,
        /// so they already exist when the constructor starts.
        /// </summary>
        private eTDSWizard.InitialLoadConfigFile.LoadConfigFiles loadConfigFiles = new eTDSWizard.InitialLoadConfigFile.LoadConfigFiles();
        private eTDSWizard.InitialLoadConfigFile.CommonModule commonModule = new eTDSWizard.InitialLoadConfigFile.CommonModule();
        /// <summary>
        /// Both flags start false for every new form and change only when code sets them.
        /// </summary>
        private bool blnIsXLXSLicensed = false;
        private bool blnErrMsgProtected = false;
        /// <summary>
        /// These selection and error fields start as empty strings rather than null, so
        /// concatenation, Length and comparisons work on them before any value is stored.
        /// </summary>
        private string strErrorMessage = "";
        private string strSelectedYear = "";
        private string strSelectedFormNo = "";
        private string strSelectedQuarter = "";
        /// <summary>
        /// The Excel and CSI paths also start empty and hold nothing until a path is stored in
        /// them.
        /// </summary>
        private string strExcelPath = "";
        private string strCSIFilePath = "";
        /// <summary>
        /// A fixed absolute folder that does not depend on the startup folder. strParameterXML
        /// spells out the same folder again, so changing one string does not change the other.
        /// </summary>
        private string strApplicationPath = "C:\\eTdsWizard";

        /// <summary>
        /// A verbatim string, so the single backslash is literal and gives the same kind of path as
        /// the doubled backslashes in the regular literals. It is another fixed absolute location,
        /// outside strApplicationPath.
        /// </summary>
        private string strjre8path = @"C:\eTds2122\jre8.exe";

        /// <summary>
        /// The product name and the message box heading are separate fields with the same value, so
        /// either can be changed without affecting the other.
        /// </summary>
        private string strProductName = "eTdsWizard";
        private string strMessageboxHeading = "eTdsWizard";
        /// <summary>
        /// Both flags default to false for each new form.
        /// </summary>
        private bool isValidated = false;
        private bool blnIsCSIMandatory = false;

        /// <summary>
        /// Bare file names with no folder part, covering three jar files and a merge executable.
        /// </summary>
        private string strTracesJARName = "TRACES-PDF-CONVERTERV1.4L.jar";
        private string strTraces27DJARName = "TRACES-PDF-CONVERTER-27D-V1.1.jar";
        private string strTraces16PartBJARName = "TRACES-PDF-Converter_Form16PartB.jar";
        private string strMergeUtility = "pdftk.exe";
        /// <summary>
        /// An absolute path to an XML file in the same fixed folder as strApplicationPath, written
        /// out in full instead of being built from that field.
        /// </summary>
        private string strParameterXML = "C:\\eTdsWizard\\Parameters.xml";

        /// <summary>
        /// Used to hold the blog path
        /// </summary>
        private string strBlogWebPath = @"http://www.vendor.example/cms/NeweTdsblog.htm";

        /// <summary>
        /// Used to hold the DSLite path
        /// </summary>
        private string strDSLITEPath = System.Windows.Forms.Application.StartupPath + "\\DSLite.exe";

        /// <summary>
        /// Used to hold the ReadFVU file path
        /// </summary>
        private string strReadFVUConsolPath = System.Windows.Forms.Application.StartupPath + "\\ReadFVUConsol.exe";

        /// <summary>
        /// Used to hold the last file detail 
        /// </summary>
        private string strLastFilePath = System.Windows.Forms.Application.StartupPath + "\\LastFile.txt";
        /// <summary>
        /// Starts empty, and unlike strLastFilePath above it has no folder prefix.
        /// </summary>
        private string strLastFile = "";
        /// <summary>
        /// Built the same way as the paths above: the startup folder joined with a file name, fixed
        /// when the form is created.
        /// </summary>
        private string strTANValues = System.Windows.Forms.Application.StartupPath + "\\TANValuesFile.txt";

        /// <summary>
        /// Download addresses are stored as plain strings, with a separate address for the
        /// correction upgrade.
        /// </summary>
        private string strUpgradeURL = "http://www.vendor.example//Downloads//eTDSUpgrade2122.exe";

        private string strUpgradeURLCorrection = "http://www.vendor.example//Downloads//ExcelCorrection.exe";

        /// <summary>
        /// Program.strFinYear is read once during field initialization, so the address keeps the
        /// year value that was current at that moment, and a later change to Program.strFinYear
        /// does not update it. If it held "2122", the address would end in DNFUpgrade2122.exe.
        /// </summary>
        private string strUpgradeURLDNF = "http://www.vendor.example//Downloads//DNFUpgrade" + Program.strFinYear + ".exe";
        /// <summary>
        /// Only a path string for an Upgrade folder under the startup folder; creating the string
        /// does not create the folder.
        /// </summary>
        private string strUpgradePath = System.Windows.Forms.Application.StartupPath + "\\Upgrade";
        private string strePaymentApplication = System.Windows.Forms.Application.StartupPath + "\\ePayment.exe";
        /// <summary>
        /// The verbatim literal starts with one backslash, which joins the startup folder the same
        /// way "\\" does in the regular literals above.
        /// </summary>
        private string strTempCSIFile = System.Windows.Forms.Application.StartupPath + @"\Temp_CsiDownload.htm";
        private string strOltasChallanLink = "https://tin.tin.nsdl.com/oltas/index.html";
        /// <summary>
        /// The eTds release notes sit directly in the startup folder, and the correction notes sit
        /// in its Correction subfolder.
        /// </summary>
        private string streTdsReleasenote = System.Windows.Forms.Application.StartupPath + @"\eTdsReleaseNotes.pdf";
        private string strCorrectionReleasenote = System.Windows.Forms.Application.StartupPath + @"\Correction\CorrectionReleaseNotes.pdf";
        /// <summary>
        /// The three DNF paths point at one fixed absolute folder that depends neither on the
        /// startup folder nor on strApplicationPath.
        /// </summary>
        private string strDNFReleasenote = @"C:\eTdsDNF2122\DNFReleaseNotes.pdf";
        private string strDNFApplication = @"C:\eTdsDNF2122\eTdsDNF2122.exe";
        private string strDNFActivationKey = @"C:\eTdsDNF2122\activation.dll";

        /// <summary>
        /// Both start null and hold nothing until code assigns them.
        /// </summary>
        private string strPdfPath;
        private string strDestFolderPath;

        /// <summary>
        /// Declared but not created, unlike dsConfig and dsEmail, so it stays null until code
        /// assigns a DataSet.
        /// </summary>
        private System.Data.DataSet dsChallanPrint;

        /// <summary>
        /// With no access modifier the field is private, which is the C# default for class members.
        /// The browser object is created together with the form.
        /// </summary>
        System.Windows.Forms.WebBrowser wb = new System.Windows.Forms.WebBrowser();

        /// <summary>
        /// Used to hold the Demo Company Name
        /// </summary>
        private string strDemoCompanyName = "Demo Company Corporation";

        /// <summary>
        /// Used to hold the Demo Company TAN
        /// </summary>
        private string strDemoCompanyTAN = "BLRT05604E";

        /// <summary>
        /// Used to hold the Demo TextFilePath
        /// </summary>
        private string strDemoTextFilePath = System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Used to hold the Demo form No
        /// </summary>
        private string strDemoFormNo = "26Q";

        /// <summary>
        /// Used to hold the Demo Fin Year
        /// </summary>
        private string strDemoFinYear = "2014-15";

        /// <summary>
        /// The demo quarter and system file name complete the demo settings. The file name has no
        /// folder, while the demo control sheet and CSI paths are full paths under the startup
        /// folder.
        /// </summary>
        private string strDemoCompanyQuarter = "Q3";
        private string strDemoSysFileName = "DemoFVU.sys";

        /// <summary>
        /// Used to hold the Control Sheet Name
        /// </summary>
        private string strDemoControlSheetName = System.Windows.Forms.Application.StartupPath + "\\DemoCS.sys";
        /// <summary>
        /// The demo CSI file sits beside the demo control sheet in the startup folder, and both
        /// paths are fixed when the form is created.
        /// </summary>
        private string strDemoCSIFile = System.Windows.Forms.Application.StartupPath + "\\DemoCSI.sys";



        #endregion

        #region "Private Variables"
        /// <summary>
        /// SecureBlackbox objects used for PDF work: a PDF document, a public-key security handler,
        /// an in-memory certificate storage, a certificate, the Windows certificate store, and
        /// HTTPS and timestamp clients. One of each is created per form during field
        /// initialization.
        /// </summary>
        private SBPDF.TElPDFDocument Document = new SBPDF.TElPDFDocument();
        private SBPDFSecurity.TElPDFPublicKeySecurityHandler PublicKeyHandler = new SBPDFSecurity.TElPDFPublicKeySecurityHandler();
        private SBCustomCertStorage.TElMemoryCertStorage CertStorage = new SBCustomCertStorage.TElMemoryCertStorage();
        /// <summary>
        /// The signature and timestamp-info objects start null and have to be assigned before any
        /// member on them is used.
        /// </summary>
        private SBPDF.TElPDFSignature Sig;
        private SBTSPClient.TElClientTSPInfo sigInfo;
        private SBX509.TElX509Certificate Cert = new SBX509.TElX509Certificate();
        private SBWinCertStorage.TElWinCertStorage SystemStore = new SBWinCertStorage.TElWinCertStorage();
        private SBHTTPSClient.TElHTTPSClient HTTPClient = new SBHTTPSClient.TElHTTPSClient();
        private SBHTTPTSPClient.TElHTTPTSPClient TSPClient = new SBHTTPTSPClient.TElHTTPTSPClient();
        /// <summary>
        /// An empty DataSet created per form, which holds no tables until it is filled.
        /// </summary>
        private DataSet dsEmail = new DataSet();
        /// <summary>
        /// The activation object starts null, while the return status object below is created at
        /// once.
        /// </summary>
        private eTDSWizard2122.ProductSurrender.productactivation.productactivation oproductactivation;
        private eTDSWizard2122.Common.ReturnStatus oReturnStatus = new eTDSWizard2122.Common.ReturnStatus();
        /// <summary>
        /// Created as a field initializer, so it already exists when the constructor body reads its
        /// strProductCode to fill the registration key box.
        /// </summary>
        private eTDSWizard2021.frmLicense ofrmLicense = new eTDSWizard2021.frmLicense();
        /// <summary>
        /// Both JSON objects start null and must be assigned before use.
        /// </summary>
        private eTDSWizard2122.Common.Json oJson;
        private eTDSWizard2122.Common.JsonResult oJsonResult;
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// The standard designer container field; it starts null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer-declared controls follow, with mixed access levels. Private controls can be
        /// reached only from this class, internal ones from anywhere in the assembly, and public
        /// buttons from other assemblies as well.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// tabControl1 is the tab strip that holds the feature pages declared after it; the
        /// constructor takes two pages out of it.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbCreateeTds;
        private System.Windows.Forms.TabPage tbReadFiles;
        private System.Windows.Forms.TabPage tbPrint;
        private System.Windows.Forms.TabPage tbCorrection;
        private System.Windows.Forms.TabPage tbParameters;
        private System.Windows.Forms.TabPage tbUpgrade;
        private System.Windows.Forms.TabPage tbUsefulTool;
        private System.Windows.Forms.TabPage tbSupport;
        private System.Windows.Forms.TabPage tbLicense;
        internal System.Windows.Forms.GroupBox GroupBox7;
        internal System.Windows.Forms.GroupBox grpCreateXML;
        public System.Windows.Forms.Button btnCreateeTds;
        public System.Windows.Forms.Button btnBrowseExcel;
        internal System.Windows.Forms.TextBox txtExcelFilePath;
        internal System.Windows.Forms.Label lblExcelPath;
        internal System.Windows.Forms.GroupBox grpDesc;
        private System.Windows.Forms.LinkLabel lnkFindeTds;
        private System.Windows.Forms.LinkLabel lnkOpen27A;
        private System.Windows.Forms.LinkLabel lnkOpenControlSheet;
        internal System.Windows.Forms.Label lblSelectCSI;
        public System.Windows.Forms.Button btnValidateeTds;
        internal System.Windows.Forms.TextBox txtCSIFile;
        internal System.Windows.Forms.GroupBox groupBox3;
        internal System.Windows.Forms.GroupBox GroupBox9;
        internal System.Windows.Forms.Label lblFormDesc;
        internal System.Windows.Forms.TextBox txtAY;
        internal System.Windows.Forms.Label lblAssessmentYear;
        internal System.Windows.Forms.ComboBox cmbQuarter;
        internal System.Windows.Forms.Label lblQuarter;
        internal System.Windows.Forms.ComboBox cmbFormNo;
        internal System.Windows.Forms.Label lblFormNo;
        internal System.Windows.Forms.Label lblAY;
        internal System.Windows.Forms.ComboBox cmbFY;
        internal System.Windows.Forms.Label lblFVUVersion;
        public System.Windows.Forms.Button btnBrowseCSI;
        public System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TabPage tabPage12;
        private System.Windows.Forms.TabPage tabPage13;
        private System.Windows.Forms.TabPage tabPage14;
        private System.Windows.Forms.TabPage tabPage15;
        private System.Windows.Forms.RadioButton optReadJusti;
        private System.Windows.Forms.RadioButton optReadCorrection;
        private System.Windows.Forms.RadioButton optReadFVU;
        internal System.Windows.Forms.GroupBox grpReadFVU;
        public System.Windows.Forms.Button btnReadFile;
        public System.Windows.Forms.Button btnBrowseFVU;
        internal System.Windows.Forms.TextBox txtPath;
        internal System.Windows.Forms.Label label11;
        private System.Windows.Forms.LinkLabel lnkLaunchTemplate;
        private System.Windows.Forms.LinkLabel lnkLaunchSample;
        internal System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar progressBar1;
        public System.Windows.Forms.Button btnDNF;
        internal System.Windows.Forms.Label lblDNF;
        private System.Windows.Forms.Panel pnleTds;
        private System.Windows.Forms.Panel pnlcontrol;
        private System.Windows.Forms.Panel pnlForm27A;
        private System.Windows.Forms.Panel pnlResponse;
        private System.Windows.Forms.LinkLabel lnkOpenErrorFile;
        private System.Windows.Forms.LinkLabel lnkLaunchNILSample;
        public System.Windows.Forms.Button btnDownloadCSI;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl3;
        private System.Windows.Forms.TabPage tbPaperPrint;
        internal System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton optForm1612BA;
        private System.Windows.Forms.RadioButton optTDSStatement;
        private System.Windows.Forms.RadioButton optChallan;
        private System.Windows.Forms.RadioButton optPaperReturnAnnexure;
        private System.Windows.Forms.RadioButton optForm27D;
        private System.Windows.Forms.RadioButton optPaperReturn;
        internal System.Windows.Forms.GroupBox groupBox5;
        internal System.Windows.Forms.TextBox txtAY1;
        internal System.Windows.Forms.Label label12;
        internal System.Windows.Forms.ComboBox cmbQuarter1;
        internal System.Windows.Forms.Label label13;
        internal System.Windows.Forms.ComboBox cmbFormNo1;
        internal System.Windows.Forms.Label label14;
        internal System.Windows.Forms.Label label15;
        internal System.Windows.Forms.ComboBox cmbFY1;
        internal System.Windows.Forms.GroupBox groupBox8;
        public System.Windows.Forms.Button btnPaperReturn;
        public System.Windows.Forms.Button btnBrwsExcelPrint;
        internal System.Windows.Forms.TextBox txtExcelPathPrint;
        internal System.Windows.Forms.Label label16;
        private System.Windows.Forms.TabPage tbTracesPrint;
        internal System.Windows.Forms.GroupBox groupBox10;
        internal System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.RadioButton optTraces16;
        private System.Windows.Forms.RadioButton optTraces16A;
        private System.Windows.Forms.RadioButton optTraces27D;
        internal System.Windows.Forms.GroupBox groupBox12;
        public System.Windows.Forms.Button btnExportReport;
        public System.Windows.Forms.Button btnBrowseTracesExcel;
        internal System.Windows.Forms.TextBox txtTracesExcelFile;
        internal System.Windows.Forms.Label lblSelectTracesExcel;
        internal System.Windows.Forms.Label label8;
        public System.Windows.Forms.Button btnBrowseZIP;
        internal System.Windows.Forms.ComboBox cmbFYTraces;
        internal System.Windows.Forms.TextBox txtZIPFile;
        internal System.Windows.Forms.Label label17;
        internal System.Windows.Forms.GroupBox groupBox13;
        internal System.Windows.Forms.Label label23;
        internal System.Windows.Forms.Label label22;
        internal System.Windows.Forms.Label label21;
        internal System.Windows.Forms.Label label20;
        internal System.Windows.Forms.Label label19;
        internal System.Windows.Forms.Label label18;
        private System.Windows.Forms.LinkLabel lnkJavaDwnld;
        internal System.Windows.Forms.Label label7;
        internal System.Windows.Forms.Label label6;
        public System.Windows.Forms.Button btnCheckJava;
        private System.Windows.Forms.CheckBox chkFirstPage;
        internal System.Windows.Forms.TextBox txtTAN;
        internal System.Windows.Forms.Label label2;
        private System.Windows.Forms.WebBrowser wbTDSRateChart;
        private System.Windows.Forms.TabPage tabPage18;
        private System.Windows.Forms.WebBrowser wbTCSRateChart;
        private System.Windows.Forms.WebBrowser wbFilingDates;
        private System.Windows.Forms.WebBrowser wbFilingFees;
        public System.Windows.Forms.Button btnCorrectionLaunch;
        public System.Windows.Forms.Button btnReadCorrection;
        internal System.Windows.Forms.GroupBox grpReadCorrection;
        private System.Windows.Forms.TabPage tbLog;
        internal System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.DataGridView dgLogs;
        private System.Windows.Forms.WebBrowser wbIncomeCalc;
        private System.Windows.Forms.WebBrowser wbTDSCalc;
        private System.Windows.Forms.WebBrowser wbUsefulLinks;
        private System.Windows.Forms.WebBrowser wbSupports;
        internal System.Windows.Forms.Label lblSection;
        internal System.Windows.Forms.ComboBox cmbTracesQuarter;
        internal System.Windows.Forms.Label lblTracesQtr;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        internal System.Windows.Forms.GroupBox grpReadJusti;
        internal System.Windows.Forms.Label label41;
        internal System.Windows.Forms.Label label40;
        internal System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.GroupBox groupBox17;
        internal System.Windows.Forms.GroupBox groupBox19;
        internal System.Windows.Forms.GroupBox grpLicDetails;
        internal System.Windows.Forms.TextBox txtSerialNo;
        internal System.Windows.Forms.Label label48;
        internal System.Windows.Forms.TextBox txtProductCode;
        internal System.Windows.Forms.Label label47;
        internal System.Windows.Forms.TextBox txtProductKey;
        internal System.Windows.Forms.Label label46;
        internal System.Windows.Forms.TextBox txtRegKey;
        internal System.Windows.Forms.Label label43;
        internal System.Windows.Forms.TextBox txtRegEmail;
        internal System.Windows.Forms.TextBox txtDealerCode;
        internal System.Windows.Forms.TextBox txtCustCode;
        internal System.Windows.Forms.Label label42;
        internal System.Windows.Forms.Label label44;
        internal System.Windows.Forms.Label label45;
        private System.Windows.Forms.LinkLabel lnkCustLogin;
        internal System.Windows.Forms.GroupBox groupBox20;
        internal System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.LinkLabel lblDownloadUpgrade;
        internal System.Windows.Forms.Label label57;
        internal System.Windows.Forms.Label label56;
        internal System.Windows.Forms.Label label55;
        internal System.Windows.Forms.Label label54;
        internal System.Windows.Forms.Label label49;
        internal System.Windows.Forms.GroupBox groupBox22;
        private System.Windows.Forms.LinkLabel lnkeTdsReleasenote;
        internal System.Windows.Forms.Label label52;
        public System.Windows.Forms.Button btnDownloadeTds;
        internal System.Windows.Forms.Label label50;
        internal System.Windows.Forms.GroupBox groupBox23;
        private System.Windows.Forms.LinkLabel lnkCorrectionReleaseNote;
        internal System.Windows.Forms.Label label51;
        public System.Windows.Forms.Button btnDownloadCorrection;
        internal System.Windows.Forms.Label label53;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.WebBrowser wbBlog;
        internal System.Windows.Forms.GroupBox groupBox24;
        internal System.Windows.Forms.GroupBox groupBox26;
        internal System.Windows.Forms.Label label62;
        internal System.Windows.Forms.Label label61;
        internal System.Windows.Forms.Label label58;
        public System.Windows.Forms.Button btnParameterUpdate;
        /// <summary>
        /// Despite its txt prefix this field is a Button, not a TextBox; the backup path itself is
        /// held in txtAutoBackUpPath.
        /// </summary>
        public System.Windows.Forms.Button txtAutoBackUpBrowse;
        internal System.Windows.Forms.TextBox txtAutoBackUpPath;
        internal System.Windows.Forms.Label label59;
        internal System.Windows.Forms.GroupBox groupBox27;
        internal System.Windows.Forms.Label label60;
        private System.Windows.Forms.DateTimePicker dtpSubmittedDate;
        internal System.Windows.Forms.Label label66;
        internal System.Windows.Forms.Label label65;
        internal System.Windows.Forms.Label label64;
        internal System.Windows.Forms.Label label63;
        private System.Windows.Forms.CheckBox chkLateFees;
        private System.Windows.Forms.CheckBox chkListPanTRACES;
        private System.Windows.Forms.CheckBox chkVerifyPanITD;
        internal System.Windows.Forms.Label lblTotatLogCount;
        internal System.Windows.Forms.Label label67;
        internal System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Label label74;
        internal System.Windows.Forms.Label label73;
        internal System.Windows.Forms.Label label72;
        internal System.Windows.Forms.Label label69;
        internal System.Windows.Forms.Label label75;
        internal System.Windows.Forms.GroupBox grpLicNotFound;
        public System.Windows.Forms.Button btnGetLICDetails;
        internal System.Windows.Forms.TextBox txtGetLICProductKey;
        internal System.Windows.Forms.Label label78;
        internal System.Windows.Forms.Label lbleTdsOldVersionAlert;
        internal System.Windows.Forms.Label lblLatestVersion;
        internal System.Windows.Forms.Label lblExistingVersion;
        internal System.Windows.Forms.Label lblCorrectionOldVersionAlert;
        internal System.Windows.Forms.Label lblLatestVersionCorrection;
        internal System.Windows.Forms.Label lblExistingVersionCorrection;
        internal System.Windows.Forms.GroupBox grpChallanParameter;
        public System.Windows.Forms.Button btnePayment;
        public System.Windows.Forms.Button btnChallanPrint;
        private System.Windows.Forms.DateTimePicker dtpChallanPrintDate;
        internal System.Windows.Forms.Label label80;
        private System.Windows.Forms.DateTimePicker dtpChequeDate;
        internal System.Windows.Forms.Label label76;
        internal System.Windows.Forms.TextBox txtBankName;
        internal System.Windows.Forms.Label label9;
        private System.Windows.Forms.RadioButton optCompanies;
        private System.Windows.Forms.RadioButton optOtherCompanies;
        internal System.Windows.Forms.ComboBox cmbTDSCode;
        internal System.Windows.Forms.Label label77;
        internal System.Windows.Forms.Label label79;
        internal System.Windows.Forms.ComboBox cmbChallanNo;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.Label label89;
        private System.Windows.Forms.Label label90;
        private System.Windows.Forms.Label label91;
        private System.Windows.Forms.Label label92;
        internal System.Windows.Forms.Label lblCustomerCode;
        internal System.Windows.Forms.Label lblBottomEmail;
        internal System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.LinkLabel lblOltas;
        private System.Windows.Forms.Label label82;
        internal System.Windows.Forms.Label label68;
        internal System.Windows.Forms.Label lblWeb;
        private System.Windows.Forms.PictureBox pbWeb;
        internal System.Windows.Forms.Label label86;
        internal System.Windows.Forms.Label label84;
        internal System.Windows.Forms.Label label83;
        internal System.Windows.Forms.Label label85;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.DateTimePicker dtpPrintDate;
        internal System.Windows.Forms.Label lblPrintDate;
        private System.Windows.Forms.DateTimePicker dtpPrintDateTraces;
        internal System.Windows.Forms.Label lblPrintDateTraces;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.CheckBox chkFastForward;
        public System.Windows.Forms.Button btnReadJustification;
        /// <summary>
        /// The constructor removes this page from tabControl1, so it stays hidden unless code adds
        /// it back. The field still refers to the page object.
        /// </summary>
        private System.Windows.Forms.TabPage tb15G15H;
        private System.Windows.Forms.GroupBox groupBox25;
        private System.Windows.Forms.Label label88;
        private System.Windows.Forms.Label label93;
        private System.Windows.Forms.Label label94;
        private System.Windows.Forms.Label label95;
        private System.Windows.Forms.CheckBox chkeTdsDNFSettingPopup;
        private System.Windows.Forms.CheckBox chk197CertValidation;
        private System.Windows.Forms.TabPage tbDigitalSign;
        internal System.Windows.Forms.GroupBox groupBox28;
        public System.Windows.Forms.Button btnBrowseDigitalSignature;
        internal System.Windows.Forms.TextBox txtUnsignedPDFfolder;
        internal System.Windows.Forms.Label label100;
        internal System.Windows.Forms.Label label101;
        internal System.Windows.Forms.ComboBox cmbSelectCertificate;
        internal System.Windows.Forms.Label label102;
        private System.Windows.Forms.RadioButton optAllPages;
        private System.Windows.Forms.RadioButton obtFirstPage;
        public System.Windows.Forms.Button btnSavedSignedPDFfolder;
        internal System.Windows.Forms.TextBox txtSavedSignedPDFfolder;
        internal System.Windows.Forms.Label label103;
        public System.Windows.Forms.Button btnSign;
        internal System.Windows.Forms.GroupBox groupBox29;
        public System.Windows.Forms.Button btneMail;
        public System.Windows.Forms.Button btneMailList;
        internal System.Windows.Forms.TextBox txteMailList;
        internal System.Windows.Forms.Label label104;
        internal System.Windows.Forms.Label label105;
        internal System.Windows.Forms.Label label106;
        public System.Windows.Forms.Button btnSignedPDFFolder;
        internal System.Windows.Forms.TextBox txtSignedPDFFolder;
        internal System.Windows.Forms.Label label107;
        internal System.Windows.Forms.TextBox txtMessage;
        internal System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.Label label108;
        private System.Windows.Forms.LinkLabel linkLabel3;
        public System.Windows.Forms.Button btnSendToOutlook;
        private System.Windows.Forms.TabPage tbSMTPDetails;
        internal System.Windows.Forms.GroupBox groupBox30;
        internal System.Windows.Forms.TextBox txtCCTo;
        internal System.Windows.Forms.TextBox txtSenderName;
        public System.Windows.Forms.Button btnTestMail;
        public System.Windows.Forms.Button btnSaveSMTP;
        internal System.Windows.Forms.TextBox txtSenderMailID;
        internal System.Windows.Forms.Label label109;
        internal System.Windows.Forms.Label label110;
        internal System.Windows.Forms.Label label111;
        internal System.Windows.Forms.TextBox txtSMTPServer;
        internal System.Windows.Forms.Label label112;
        internal System.Windows.Forms.TextBox txtPortNumber;
        internal System.Windows.Forms.Label label115;
        internal System.Windows.Forms.TextBox txtPasswordSMTP;
        internal System.Windows.Forms.Label label114;
        internal System.Windows.Forms.TextBox txtUserName;
        internal System.Windows.Forms.Label label113;
        private System.Windows.Forms.CheckBox chkSSL;
        internal System.Windows.Forms.Label label116;
        internal System.Windows.Forms.Label label122;
        internal System.Windows.Forms.Label label121;
        internal System.Windows.Forms.Label label120;
        internal System.Windows.Forms.Label label119;
        internal System.Windows.Forms.Label label118;
        internal System.Windows.Forms.Label label117;
        internal System.Windows.Forms.ComboBox cmbSignatureAt;
        internal System.Windows.Forms.Label label124;
        internal System.Windows.Forms.TextBox txtVertical;
        internal System.Windows.Forms.TextBox txtHorizontal;
        internal System.Windows.Forms.Label label126;
        internal System.Windows.Forms.Label label125;
        private System.Windows.Forms.RadioButton optReadFVU1;
        private System.Windows.Forms.ProgressBar pbDigitalSigner;
        private System.Windows.Forms.ProgressBar pgSignDoc;
        private System.Windows.Forms.RadioButton optSlip;
        internal System.Windows.Forms.GroupBox groupBox32;
        internal System.Windows.Forms.ComboBox cmbEstMonth;
        internal System.Windows.Forms.Label label145;
        internal System.Windows.Forms.ComboBox cmbEstQuarter1;
        internal System.Windows.Forms.ComboBox cmbEstFormNo1;
        internal System.Windows.Forms.Label label146;
        internal System.Windows.Forms.TextBox txtEstAY;
        internal System.Windows.Forms.ComboBox cmbEstFY;
        private System.Windows.Forms.DateTimePicker dtpExportDate;
        internal System.Windows.Forms.Label label147;
        public System.Windows.Forms.Button btnExport;
        public System.Windows.Forms.Button btnBrowseExport;
        internal System.Windows.Forms.TextBox txtEstimationSlip;
        internal System.Windows.Forms.Label label148;
        internal System.Windows.Forms.Label label149;
        internal System.Windows.Forms.CheckBox chkNetConnetion;
        private System.Windows.Forms.PictureBox picNilReturn;
        private System.Windows.Forms.Label lblFAQ;
        private System.Windows.Forms.PictureBox picFAQ;
        private System.Windows.Forms.CheckBox chkSignSingle;
        public System.Windows.Forms.Button btnTracesLogIn;
        private System.Windows.Forms.RadioButton obtLastPage;
        private System.Windows.Forms.TabPage tabSupport;
        private System.Windows.Forms.WebBrowser webBrowser1;
        public System.Windows.Forms.Button btnSupport;
        private System.Windows.Forms.PictureBox pbBottomEmail;
        private System.Windows.Forms.PictureBox pbRequestCallBack;
        private System.Windows.Forms.PictureBox pbContactUs;
        public System.Windows.Forms.Button btn15GH;
        private System.Windows.Forms.LinkLabel lnkForm16With12BATemplate;
        public System.Windows.Forms.Button btnBrowseZIPB;
        internal System.Windows.Forms.TextBox txtZIPFileB;
        internal System.Windows.Forms.Label lblTraceZipFileB;
        private System.Windows.Forms.CheckBox chkgenerateonly12BA;
        private System.Windows.Forms.GroupBox grpNewFeatures;
        private System.Windows.Forms.WebBrowser webBrowser2;
        public System.Windows.Forms.Button btnFeatureClose;
        private System.Windows.Forms.CheckBox chkNewFeatures;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Like tb15G15H, this page is removed from tabControl1 in the constructor and is not shown
        /// unless it is added back.
        /// </summary>
        private System.Windows.Forms.TabPage tabFVU;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        public System.Windows.Forms.Button btnUploadFVUFile;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.LinkLabel linkLabel4;
        private System.Windows.Forms.LinkLabel linkLabel5;
        public System.Windows.Forms.Button btnsurrender;
        private System.Windows.Forms.GroupBox grpOnline;
        private System.Windows.Forms.TextBox txtRegKeyOnline;
        public System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.TextBox txtprokey;
        private System.Windows.Forms.Label lblRegKey;
        private System.Windows.Forms.Label label87;
        private System.Windows.Forms.GroupBox grpsurrender;
        private System.Windows.Forms.Label label97;
        internal System.Windows.Forms.Label label71;
        internal System.Windows.Forms.Label label98;
        internal System.Windows.Forms.Label label70;
        internal System.Windows.Forms.Label label96;
        internal System.Windows.Forms.TextBox txtfinyrdate;
        internal System.Windows.Forms.Label label99;
        public System.Windows.Forms.Button btnDownloadCsiIT;
        internal System.Windows.Forms.Label cmslcust;
        private System.Windows.Forms.Label lblFVUNote;
        internal System.Windows.Forms.Label lblChatbot;

        /// <summary>
        /// When this body starts, every field initializer has already run, so the paths, helper
        /// objects, certificate stores and ofrmLicense exist. The body then prepares the controls
        /// and the PDF library in a fixed order.
        /// </summary>
        public frmMainForm()
        {
            #region "Form Constructor"
            // An exception in any step skips every step after it, and the empty catch lets
            // construction finish so the form can still be shown.
            try
            {


                // Creates the designer controls. It has to run first because the lines below use
                // tabControl1, the two pages and txtRegKeyOnline, which are null before this call.
                InitializeComponent();

                // Removing a page from TabPages detaches it from the strip without disposing it,
                // so both pages remain usable objects.
                tabControl1.TabPages.Remove(tb15G15H);
                tabControl1.TabPages.Remove(tabFVU);

                // Sets the library license key and then initializes the PDF and PDF-security
                // units, in that order, before the certificate refresh that follows.
                SBUtils.Unit.SetLicenseKey("YOUR_SECUREBLACKBOX_LICENSE_KEY");
                SBPDF.Unit.Initialize();
                SBPDFSecurity.Unit.Initialize();

                //Get Windows store certificates
                RefreshSystemCertificates();

                System.Collections.ArrayList c = new System.Collections.ArrayList();

                // Looks up the registration key for the license form's product code and puts it in
                // txtRegKeyOnline. If the lookup throws, the catch below swallows the exception
                // and the box keeps the text the designer gave it.
                txtRegKeyOnline.Text = SoftLicensingService.Activation.GetRegistrationKey(ofrmLicense.strProductCode);

            }
            catch
            {
            }
            #endregion


        }


        /// <summary>
        /// Click handler for the Close button.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Application.Exit closes every open form of the application and ends its message
            // loops, not only this window; each form is given its closing events during the
            // shutdown.
            System.Windows.Forms.Application.Exit();
        }

        #endregion


    }

}
