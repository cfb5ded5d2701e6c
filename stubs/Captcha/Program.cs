// Stand-in for Captcha.exe, the program that downloads a TAN's CSI (challan status inquiry) file
// from the OLTAS site. The wizard starts it from "Download CSI" (frmMainForm.CsiAndSigning.cs
// btnDownloadCSI_Click) with one argument of eight fields joined by "~":
//   TAN ~ AO ~ FromDD ~ financial year (yyyy) ~ ToDD ~ ToMM ~ ToYYYY ~ product
// and then looks for <its own folder>\<TAN><ddMMyy>.csi (today's date).
// No site is asked. The challans a bank would have reported are taken from the TAN's own eTDS
// text files kept under this folder (the wizard's return folders <company+FY>\<form>\<quarter>,
// up to three levels down): every challan record (CD) of a batch header (BH) with this TAN and
// financial year, not NIL and not paid by book entry, dated from 1 April of the year to the
// to-date. One line per challan, in the layout the FVU stand-in reads:
//   BSR code ^ challan date (ddMMyyyy) ^ challan serial no ^ minor head ^ amount deposited
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Captcha
{
    internal static class Program
    {
        // Field positions (1-based) of the NSDL eTDS file format.
        private const int BH_TAN = 13, BH_FY = 17, CD_NIL = 6, CD_SERIAL = 12, CD_BSR = 16, CD_DATE = 18,
            CD_DEPOSIT = 27, CD_BOOK_ENTRY = 37, CD_MINOR_HEAD = 40;

        private static int Main(string[] args)
        {
            try
            {
                // The caller does not quote its argument, so a product name with blanks arrives split.
                string[] f = string.Join(" ", args).Split('~');
                if (f.Length < 7) throw new ArgumentException("expected TAN~AO~FromDD~FY~ToDD~ToMM~ToYYYY~product");
                string tan = f[0].Trim().ToUpperInvariant();
                int year = int.Parse(f[3].Trim());
                DateTime from = new DateTime(year, 4, 1);
                DateTime to = new DateTime(int.Parse(f[6].Trim()), int.Parse(f[5].Trim()), int.Parse(f[4].Trim()));
                string folder = OwnFolder();

                var lines = new List<string>();
                var seen = new HashSet<string>();
                foreach (string file in TextFiles(folder, 3))
                {
                    string[] bh = null;
                    foreach (string line in File.ReadLines(file))
                    {
                        string[] r = line.Split('^');
                        string type = Field(r, 2);
                        if (type == "BH") bh = r;
                        if (type != "CD" || bh == null || Field(bh, BH_TAN).ToUpperInvariant() != tan || !Field(bh, BH_FY).StartsWith(year.ToString())) continue;
                        if (Field(r, CD_NIL).ToUpperInvariant() == "Y" || Field(r, CD_BOOK_ENTRY).ToUpperInvariant() == "Y") continue;
                        DateTime date;
                        if (!DateTime.TryParseExact(Field(r, CD_DATE), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) || date < from || date > to) continue;
                        string serial = Field(r, CD_SERIAL).TrimStart('0');
                        if (seen.Add(Field(r, CD_BSR) + "|" + Field(r, CD_DATE) + "|" + serial))
                            lines.Add(string.Join("^", Field(r, CD_BSR), Field(r, CD_DATE), Field(r, CD_SERIAL), Field(r, CD_MINOR_HEAD), Field(r, CD_DEPOSIT)));
                    }
                }
                string csi = Path.Combine(folder, tan + DateTime.Now.ToString("ddMMyy") + ".csi");
                File.WriteAllText(csi, lines.Count == 0 ? "" : string.Join("\r\n", lines) + "\r\n", Encoding.ASCII);
                Console.WriteLine(csi + ": " + lines.Count + " challan(s)");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Captcha: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// The folder of this program. Mono hands on the path it was started by, which may be in
        /// Windows form ("...\Captcha.exe ").
        /// </summary>
        private static string OwnFolder()
        {
            string location = Assembly.GetExecutingAssembly().Location.Trim();
            if (Path.DirectorySeparatorChar == '/') location = location.Replace('\\', '/');
            return Path.GetDirectoryName(Path.GetFullPath(location));
        }

        /// <summary>
        /// The *.txt files of the folder and its sub-folders down to the given depth. Linked folders
        /// and Windows-style names (the start script's links back to the program folder) are left out.
        /// </summary>
        private static IEnumerable<string> TextFiles(string folder, int depth)
        {
            foreach (string file in Directory.GetFiles(folder, "*.txt")) yield return file;
            if (depth == 0) yield break;
            foreach (string dir in Directory.GetDirectories(folder))
            {
                string name = Path.GetFileName(dir);
                if (name.Contains(":") || name.Contains("\\") || (new DirectoryInfo(dir).Attributes & FileAttributes.ReparsePoint) != 0) continue;
                foreach (string file in TextFiles(dir, depth - 1)) yield return file;
            }
        }

        private static string Field(string[] r, int pos)
        {
            return pos - 1 < r.Length ? r[pos - 1].Trim() : "";
        }
    }
}
