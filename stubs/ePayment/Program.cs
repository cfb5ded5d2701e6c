// Stand-in for ePayment.exe, the online TDS payment (challan ITNS 281) program that the wizard
// starts from the Challan print tab (frmMainForm.LicenceAndUpgrades.cs btnePayment_Click) with one argument
// string of 15 fields joined by "~": type of payment (0020/0021), TDS code, assessment year, TAN,
// name, address lines 1-5, state, PIN, cheque drawn on, e-mail, mobile.
// The stand-in goes to no bank or website: it writes the fields it got, one "name: value" line
// each, to ePayment_<TAN>_<yyyyMMddHHmmss>.txt beside itself and exits.
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace ePayment
{
    internal static class Program
    {
        private static readonly string[] FieldNames =
        {
            "TypeOfPayment", "TDSCode", "AssessmentYear", "TAN", "NameOfDeductor",
            "AddressLine1", "AddressLine2", "AddressLine3", "AddressLine4", "AddressLine5",
            "State", "PINCode", "ChequeDrawnOn", "EmailId", "MobileNo"
        };

        private static int Main(string[] args)
        {
            try
            {
                // The caller does not quote its argument string, so fields with spaces arrive split.
                string[] fields = string.Join(" ", args).Split('~');
                var text = new StringBuilder();
                for (int i = 0; i < Math.Max(fields.Length, FieldNames.Length); i++)
                    text.AppendLine((i < FieldNames.Length ? FieldNames[i] : "Extra" + (i + 1)) + ": " + (i < fields.Length ? fields[i].Trim() : ""));

                string tan = fields.Length > 3 && fields[3].Trim() != "" ? fields[3].Trim() : "NOTAN";
                foreach (char c in Path.GetInvalidFileNameChars())
                    tan = tan.Replace(c, '_');
                // Started as "<app>\ePayment.exe" on Linux, Mono's base folder is not the program's
                // own; the folder is taken from the file's path instead.
                string location = Assembly.GetExecutingAssembly().Location;
                if (Path.DirectorySeparatorChar != '\\')
                    location = location.Replace('\\', Path.DirectorySeparatorChar);
                string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(location)),
                                           "ePayment_" + tan + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt");
                File.WriteAllText(file, text.ToString());
                return fields.Length == FieldNames.Length ? 0 : 1;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ePayment: " + ex.Message);
                return 1;
            }
        }
    }
}
