/*
 * Starts the correction utility as a single instance, and holds shared static settings and launch
 * helpers. Main takes a named mutex, so a second copy only shows a message. It then requires a
 * command-line argument, read as the demo flag, before reading version and release-date details
 * from the assembly and running the Correction form. The remaining methods use Process.Start to
 * open a mail client, a local program or the website.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace eTDSCorrection
{
    static class Program
    {
        public static bool blnIsDemoVersion = false;
        public static bool blnIsInternetConnected;
        public static string strMessageboxHeading = "eTdsCorrection";
        /// <summary>
        /// The static field keeps the named mutex referenced for as long as the program runs.
        /// </summary>
        static System.Threading.Mutex mutex = null;
        public static string strApplicationVersion = string.Empty;
        public static string strCorrectionWebVersion=string.Empty;
        public static string strReleaseDate = "";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
           
            bool blnIsFirstInstance;
             // Passing true asks to own the mutex at once; blnIsFirstInstance comes back false
             // when another process already created one with this name.
             mutex = new System.Threading.Mutex(true, "eTdsCorrection", out blnIsFirstInstance);
            if (!blnIsFirstInstance)
            { 
                MessageBox.Show("eTdsCorrection is already running!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                if (arg.Length > 0)
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any letter case, so any
                    // other first argument throws a FormatException here.
                    blnIsDemoVersion = Convert.ToBoolean(arg[0]);
                    // Update UTilty Details
                    strApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString() ;

                    Type thisExe = typeof(Program);
                    System.Reflection.Assembly thisAssembly = thisExe.Assembly;
                    string AppName = thisAssembly.GetName().Name;  // assembly name
                    bool Inspectable = Attribute.IsDefined(thisAssembly, typeof(System.Reflection.AssemblyFileVersionAttribute));

                    // The description is read only when a file-version attribute is present;
                    // otherwise strReleaseDate keeps its empty default.
                    if (Inspectable)
                    {
                        System.Reflection.AssemblyDescriptionAttribute objAssemblyReleaseDate = (System.Reflection.AssemblyDescriptionAttribute)System.Attribute.GetCustomAttribute(thisAssembly, typeof(System.Reflection.AssemblyDescriptionAttribute));
                        if (objAssemblyReleaseDate != null) strReleaseDate = objAssemblyReleaseDate.Description;
                    }
                    Application.Run(new Correction());
                }
                else
                {
                    MessageBox.Show("Please run Correction utility from eTdsWizard...!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Application.Exit();
                }
            }
        }

        public static bool blnIsValidVersion = false;

       
       

        public static void OpenOutLook()
        {
            try
            {
                // The mailto URI makes the shell open the default mail handler, addressed to
                // strTReTdsEmailId.
                Process.Start(string.Format("mailto:{0}", strTReTdsEmailId));
            }
            catch (Exception err)
            {
                // The log entry joins the error text, the declaring type's full name and the
                // method name, e.g. "... eTDSCorrection.Program OpenOutLook()".
                eTdsWizard.ErrorTracing.Logger.WriteLog(err.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                MessageBox.Show(err.Message, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static string strTReTdsEmailId = @"etds@vendor.example";
        /// <summary>
        /// Set once when the class initialises, this points at ShowMyPC.exe in the executable's
        /// folder.
        /// </summary>
        public static string strShowMyPC = Application.StartupPath + "\\ShowMyPC.exe";
        public static void CallApplication(string strApplication)
        {
            try
            {
                // Checking the file first turns a missing program into a plain message; errors
                // raised by the launch itself still reach the catch.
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
        public static string strQuaviLioSite = @"www.vendor.example";
        public static void OpenWebLink()
        {
            // Nothing catches failures here, so an exception from Process.Start reaches the
            // caller.
            Process.Start(strQuaviLioSite);
        }
    }
}
