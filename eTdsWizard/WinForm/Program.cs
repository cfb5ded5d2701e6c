using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace eTDSWizard.WinForm
{
    /// <summary>
    /// Start class of eTdsWizard: one instance per session, the version and licence state in the
    /// statics that frmMainForm reads, then the main window.
    /// </summary>
    public static class Program
    {
        public static string strMessageboxHeading = "eTdsWizard";
        static System.Threading.Mutex mutex = null;

        #region "Version"
        public static string strApplicationVersion = string.Empty;
        public static string strReleaseDate = "";
        /// <summary>
        /// Latest versions known. No version service is asked, so the latest known is the one
        /// installed, and the running programs count as valid.
        /// </summary>
        public static string streTdsWebVersion = string.Empty;
        public static string strCorrectionVersion = string.Empty;
        public static string strCorrectionWebVersion = string.Empty;
        public static bool blnIsValidVersion = true;
        public static bool blnIsDNFValidVersion = true;
        public static bool blnIsCorrectionValidVersion = true;
        /// <summary>
        /// No connection check is made at start-up; the blog page is loaded only when this is true.
        /// </summary>
        public static bool blnIsInternetConnected;
        #endregion

        #region "Financial year"
        /// <summary>
        /// The newest financial year this build handles, as yyYY and as yyyy-yyyy.
        /// </summary>
        public static string strFinYear = "2324";
        public static string strFinancialYear = "2023-2024";
        /// <summary>
        /// Ceiling of the financial years offered (yyYY, e.g. 2324), from strFinYear.
        /// </summary>
        public static int finyear = int.Parse(strFinYear);
        /// <summary>
        /// Licence expiry date; empty while no licence is in force.
        /// </summary>
        public static string validupto = "";
        #endregion

        #region "Licence"
        /// <summary>
        /// True unless the licence check in Main finds a valid licence.
        /// </summary>
        public static bool blnIsDemoVersion = true;
        public static string strCustomerCode = "";
        public static string cmsl_custcode = "";
        /// <summary>
        /// Product codes compared by the form. The current product's code comes only from a valid
        /// licence; the others are fixed names of the product tiers, so an empty current code
        /// never matches one.
        /// </summary>
        public static string streTds1LacProductCode = "ETDS1LAC";
        public static string strMasterComboPCode = "ETDSMASTERCOMBO";
        public static string strComboProductCode = "ETDSCOMBO";
        public static string strCurrentApplicationProductCode = "";
        #endregion

        #region "Paths"
        public static string strLICDetailXMLFile = Path.Combine(Application.StartupPath, "LICDetails.xml");
        public static string streTDSActivationKey = Path.Combine(Application.StartupPath, "activation.dll");
        public static string strDNFApplicationPath = Path.Combine(Application.StartupPath, "eTdsDNF");
        public static string strDNFActivationKey = Path.Combine(strDNFApplicationPath, "activation.dll");
        public static string strDNFLICDetailXMLFile = Path.Combine(strDNFApplicationPath, "LICDetails.xml");
        /// <summary>
        /// Folder of javaw handed to CreateeTDSFile; empty, so the validator looks in its own Java folders.
        /// </summary>
        public static string strGetJavapath = "";
        public static string strTeamViewer = Path.Combine(Application.StartupPath, "TeamViewer.exe");
        public static string strShowMyPC = Path.Combine(Application.StartupPath, "ShowMyPC.exe");
        public static string strTReTdsEmailId = @"etds@vendor.example";
        public static string strQuaviLioSite = @"www.vendor.example";
        public static string strCustomerLoginLink = @"http://www.vendor.example";
        #endregion

        /// <summary>
        /// Set by the Fast Forward check box: refill the last selections.
        /// </summary>
        public static bool blnFastForward = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool blnIsFirstInstance;
            // Kept in a static field so the named mutex lives as long as the process.
            mutex = new System.Threading.Mutex(true, "eTdsWizard", out blnIsFirstInstance);
            if (!blnIsFirstInstance)
            {
                MessageBox.Show("eTdsWizard is already running!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An exception that leaves a handler shows its message and the program goes on, as with
            // .NET's standard error dialog (Mono ends the program where no handler is set).
            Application.ThreadException += (sender, e) => ShowException(e.Exception);

            // Version of this program and its release date, as eTdsCorrection reads them.
            System.Reflection.Assembly thisAssembly = typeof(Program).Assembly;
            strApplicationVersion = FormatVersion(thisAssembly.GetName().Version);
            if (Attribute.IsDefined(thisAssembly, typeof(System.Reflection.AssemblyFileVersionAttribute)))
            {
                System.Reflection.AssemblyDescriptionAttribute objAssemblyReleaseDate = (System.Reflection.AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(thisAssembly, typeof(System.Reflection.AssemblyDescriptionAttribute));
                if (objAssemblyReleaseDate != null) strReleaseDate = objAssemblyReleaseDate.Description;
            }
            streTdsWebVersion = strApplicationVersion;

            // Version of the correction utility installed beside the wizard.
            try
            {
                string strCorrectionExe = Path.Combine(Application.StartupPath, "eTdsCorrection.exe");
                if (File.Exists(strCorrectionExe))
                    strCorrectionVersion = FormatVersion(System.Reflection.AssemblyName.GetAssemblyName(strCorrectionExe).Version);
            }
            catch (Exception err)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(err.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            strCorrectionWebVersion = strCorrectionVersion;

            CheckLicense();

            Application.Run(new frmMainForm());
        }

        /// <summary>
        /// Shows the message of an exception that a handler or the licence re-check did not catch.
        /// </summary>
        internal static void ShowException(Exception ex)
        {
            MessageBox.Show(ex.Message, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Major.MinorRevision, as eTdsCorrection shows its version.
        /// </summary>
        private static string FormatVersion(Version version)
        {
            return version.Major.ToString() + "." + version.Minor.ToString() + version.Revision.ToString();
        }

        /// <summary>
        /// The licence is in force only when the licence file holds a product key that the
        /// licensing library accepts and the registration key of this machine. Anything else,
        /// including any error, leaves the program in demo mode.
        /// </summary>
        private static void CheckLicense()
        {
            blnIsDemoVersion = true;
            try
            {
                if (File.Exists(strLICDetailXMLFile))
                {
                    using (DataSet ds = new DataSet())
                    {
                        ds.ReadXml(strLICDetailXMLFile);
                        DataRow dr = ds.Tables[0].Rows[0];
                        string strProductKey = dr["ProductKey"].ToString();
                        string strProductCode = dr["ProductCode"].ToString();
                        string strRegKey = dr["RegKey"].ToString();
                        string strMachineRegKey = SoftLicensingService.Activation.GetRegistrationKey(strProductCode);

                        if (eTDSWizard2021.frmLicense.IsValidKey(strProductKey) && strRegKey != "" && strRegKey == strMachineRegKey)
                        {
                            blnIsDemoVersion = false;
                            strCustomerCode = dr["CustomerCode"].ToString();
                            strCurrentApplicationProductCode = strProductCode;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                blnIsDemoVersion = true;
                eTdsWizard.ErrorTracing.Logger.WriteLog(err.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            if (blnIsDemoVersion)
            {
                strCustomerCode = "";
                strCurrentApplicationProductCode = "";
            }
        }

        public static void OpenOutLook()
        {
            try
            {
                Process.Start(string.Format("mailto:{0}", strTReTdsEmailId));
            }
            catch (Exception err)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(err.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                MessageBox.Show(err.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void CallApplication(string strApplication)
        {
            try
            {
                if (System.IO.File.Exists(strApplication))
                {
                    Process.Start(strApplication);
                }
                else
                {
                    MessageBox.Show(strApplication + " application is missing", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception err)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(err.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                MessageBox.Show(err.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void OpenWebLink()
        {
            Process.Start(strQuaviLioSite);
        }
    }
}
