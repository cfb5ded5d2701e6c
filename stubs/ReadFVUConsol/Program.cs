// Stand-in for ReadFVUConsol.exe, the "Read Consolidated Utility" that the Read Files tab starts
// (frmMainForm.Parameters.cs btnReadJustification_Click; the path is frmMainForm.cs strReadFVUConsolPath)
// with no arguments, to turn a consolidated .tds file downloaded from TRACES into the form's Excel
// template. The file is read with the wizard's own reader under the product "ReadConso"
// (ReadFile.ReadTextFile_optimize, MasterConfig rows of that product) into ReadFVU beside this
// program. The file is the first argument, or is chosen in a file dialog when there is none; the
// result is printed, and after the dialog also shown in a message box.
// The wizard starts it as "<program folder>\ReadFVUConsol.exe"; under Mono that name makes the
// parent folder the application base, so the program folder and the wizard's assemblies are
// found from this file's own location.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ReadFVUConsol
{
    internal static class Program
    {
        private static readonly string strAppPath = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));

        [STAThread]
        private static int Main(string[] args)
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string strFile = Path.Combine(strAppPath, new AssemblyName(e.Name).Name);
                return File.Exists(strFile + ".dll") ? Assembly.LoadFrom(strFile + ".dll") : File.Exists(strFile + ".exe") ? Assembly.LoadFrom(strFile + ".exe") : null;
            };
            string strFileName = args.Length > 0 ? args[0] : null;
            if (strFileName == null)
            {
                using (OpenFileDialog oFile = new OpenFileDialog { Filter = "TDS File (*.tds)|*.tds|Text File (*.txt)|*.txt" })
                {
                    if (oFile.ShowDialog() != DialogResult.OK)
                        return 1;
                    strFileName = oFile.FileName;
                }
            }
            string strMessage;
            bool blnResult = Read(strFileName, out strMessage);
            Console.WriteLine(strMessage);
            if (args.Length == 0)
                MessageBox.Show(strMessage, "Read Consolidated Utility", MessageBoxButtons.OK, blnResult ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            return blnResult ? 0 : 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Read(string strFileName, out string strMessage)
        {
            string strOutputPath = Path.Combine(strAppPath, "ReadFVU");
            string strOutputFile;
            bool blnResult = new eTDSWizard.ReadFiles.ReadFile().ReadTextFile_optimize("ReadConso", strAppPath, strFileName, "MasterConfig.xml", strOutputPath, false, out strOutputFile, out strMessage, false);
            if (blnResult)
                strMessage = "Excel file created: " + Path.Combine(strOutputPath, strOutputFile);
            return blnResult;
        }
    }
}
