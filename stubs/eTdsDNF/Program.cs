// Stand-in for eTdsDNF2122.exe, the default notice forecaster that the wizard starts from "Scan
// eTds File" (frmMainForm.LicenceAndUpgrades.cs btnDNF_Click -> ScanDNF in frmMainForm.Parameters.cs) with
//   "<eTDS text file>" "<CSI file>" "<date of submission>"
// and waits for. It scans the text file (caret-separated NSDL layout) for what a default notice
// would raise, as far as the file itself shows it:
//   - records per type; per challan, tax deducted (deductee records) against tax deposited (challan);
//   - short deduction: tax deducted below amount paid x rate, where the rate is given;
//   - late deduction (1% a month) and late payment (1.5% a month after the 7th of the next month,
//     30 April for March);
//   - late filing fee u/s 234E (200 a day after the quarter's due date, up to the tax deducted),
//     from the date of submission.
// The report goes to Default-Notice-Forecaster.sys beside this program (the name the wizard clears
// before a scan) and to the console. Nothing is sent anywhere. The CSI file is only named in the
// report.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace eTdsDNF
{
    internal static class Program
    {
        // Field positions (1-based) of the NSDL eTDS file format.
        private const int BH_FORM = 5, BH_TAN = 13, BH_FY = 17, BH_PERIOD = 18,
            CD_NO = 4, CD_DATE = 18, CD_TAX = 22, CD_SC = 23, CD_CESS = 24,
            DD_NO = 5, DD_PAN = 10, DD_TOTAL_TDS = 17, DD_AMOUNT_PAID = 22, DD_DATE_PAID = 23,
            DD_DATE_DEDUCTED = 24, DD_RATE = 26, DD_SECTION = 33;

        private static int Main(string[] args)
        {
            try
            {
                if (args.Length < 1) throw new ArgumentException("usage: eTdsDNF2122 <text file> [<csi file>] [<date of submission>]");
                string text = LocalPath(args[0]);
                DateTime submitted;
                // The date comes as the wizard's culture writes it; day-first (Indian) dates are tried too.
                if (args.Length < 3 || !(DateTime.TryParse(args[2], out submitted) || DateTime.TryParse(args[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out submitted)
                    || DateTime.TryParse(args[2], new CultureInfo("en-GB"), DateTimeStyles.None, out submitted)))
                    submitted = DateTime.Today;
                string report = Scan(text, args.Length > 1 ? args[1] : "", submitted.Date);
                File.WriteAllText(Path.Combine(OwnFolder(), "Default-Notice-Forecaster.sys"), report);
                Console.Write(report);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("eTdsDNF: " + ex.Message);
                return 1;
            }
        }

        private static string Scan(string textFile, string csi, DateTime submitted)
        {
            var counts = new SortedDictionary<string, int>();
            var findings = new List<string>();
            string form = "", tan = "", fy = "", period = "", challanNo = "";
            decimal challanTax = 0, challanDeducted = 0, totalDeducted = 0, interest = 0;
            DateTime challanDate = DateTime.MinValue;
            bool inChallan = false;
            Action closeChallan = () =>
            {
                if (inChallan && challanDeducted > challanTax)
                    findings.Add(string.Format("Challan {0}: tax deducted {1:0.00} but deposited {2:0.00}, short payment {3:0.00}", challanNo, challanDeducted, challanTax, challanDeducted - challanTax));
            };
            foreach (string line in File.ReadLines(textFile))
            {
                string[] r = line.Split('^');
                if (r.Length < 2) continue;
                string type = r[1].Trim();
                counts[type] = counts.TryGetValue(type, out int c) ? c + 1 : 1;
                if (type == "BH" && form == "")
                {
                    form = Field(r, BH_FORM); tan = Field(r, BH_TAN); fy = Field(r, BH_FY); period = Field(r, BH_PERIOD);
                }
                else if (type == "CD")
                {
                    closeChallan();
                    inChallan = true;
                    challanNo = Field(r, CD_NO);
                    challanTax = Amount(r, CD_TAX) + Amount(r, CD_SC) + Amount(r, CD_CESS);
                    challanDeducted = 0;
                    challanDate = Date(r, CD_DATE) ?? DateTime.MinValue;
                }
                else if (type == "DD" && inChallan)
                {
                    decimal tds = Amount(r, DD_TOTAL_TDS), paid = Amount(r, DD_AMOUNT_PAID), rate = Amount(r, DD_RATE);
                    challanDeducted += tds;
                    totalDeducted += tds;
                    string who = string.Format("Challan {0} deductee {1} ({2}, {3})", challanNo, Field(r, DD_NO), Field(r, DD_PAN), Field(r, DD_SECTION));
                    decimal due = Math.Round(paid * rate / 100, 0);
                    if (rate > 0 && due - tds >= 1)
                        findings.Add(string.Format("{0}: short deduction {1:0.00} (rate {2} on {3:0.00} is {4:0.00}, deducted {5:0.00})", who, due - tds, rate, paid, due, tds));
                    DateTime? datePaid = Date(r, DD_DATE_PAID), dateDeducted = Date(r, DD_DATE_DEDUCTED);
                    if (datePaid.HasValue && dateDeducted.HasValue && dateDeducted > datePaid)
                    {
                        int months = Months(datePaid.Value, dateDeducted.Value);
                        decimal amount = Math.Round(tds * months / 100, 0);
                        interest += amount;
                        findings.Add(string.Format("{0}: late deduction, {1} month(s), interest {2:0.00}", who, months, amount));
                    }
                    if (dateDeducted.HasValue && challanDate != DateTime.MinValue)
                    {
                        DateTime d = dateDeducted.Value;
                        DateTime dueDate = d.Month == 3 ? new DateTime(d.Year, 4, 30) : new DateTime(d.Year, d.Month, 7).AddMonths(1);
                        if (challanDate > dueDate)
                        {
                            int months = Months(d, challanDate);
                            decimal amount = Math.Round(tds * months * 1.5m / 100, 0);
                            interest += amount;
                            findings.Add(string.Format("{0}: late payment (deducted {1:dd/MM/yyyy}, deposited {2:dd/MM/yyyy}), {3} month(s), interest {4:0.00}", who, d, challanDate, months, amount));
                        }
                    }
                }
            }
            closeChallan();

            decimal fee = 0;
            DateTime? filingDue = QuarterDueDate(fy, period);
            if (filingDue.HasValue && submitted > filingDue.Value)
            {
                int days = (submitted - filingDue.Value).Days;
                fee = Math.Min(200m * days, totalDeducted);
                findings.Add(string.Format("Late filing: due {0:dd/MM/yyyy}, submitted {1:dd/MM/yyyy}, {2} day(s), fee u/s 234E {3:0.00}", filingDue.Value, submitted, days, fee));
            }

            var s = new StringBuilder();
            s.AppendLine("Default notice forecast (eTdsDNF stand-in)");
            s.AppendLine("File: " + textFile);
            s.AppendLine("CSI file: " + (csi == "" ? "(none)" : csi));
            s.AppendLine(string.Format("TAN {0}, form {1}, financial year {2}, quarter {3}, date of submission {4:dd/MM/yyyy}", tan, form, fy, period, submitted));
            s.Append("Records:");
            foreach (var kv in counts) s.Append(" " + kv.Key + "=" + kv.Value);
            s.AppendLine();
            s.AppendLine(string.Format("Tax deducted {0:0.00}; interest {1:0.00}; late filing fee {2:0.00}", totalDeducted, interest, fee));
            s.AppendLine(findings.Count == 0 ? "No default found." : findings.Count + " default(s):");
            foreach (string f in findings) s.AppendLine("  " + f);
            return s.ToString();
        }

        /// <summary>Due date of the statement: 31 July, 31 October, 31 January, 31 May.</summary>
        private static DateTime? QuarterDueDate(string fy, string period)
        {
            if (fy.Length < 4 || !int.TryParse(fy.Substring(0, 4), out int y)) return null;
            switch (period.ToUpperInvariant())
            {
                case "Q1": return new DateTime(y, 7, 31);
                case "Q2": return new DateTime(y, 10, 31);
                case "Q3": return new DateTime(y + 1, 1, 31);
                case "Q4": return new DateTime(y + 1, 5, 31);
                default: return null;
            }
        }

        /// <summary>Months or part of a month from one date to the other, counting both months.</summary>
        private static int Months(DateTime from, DateTime to)
        {
            return (to.Year - from.Year) * 12 + to.Month - from.Month + 1;
        }

        private static string Field(string[] r, int pos)
        {
            return pos - 1 < r.Length ? r[pos - 1].Trim() : "";
        }

        private static decimal Amount(string[] r, int pos)
        {
            return decimal.TryParse(Field(r, pos), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : 0;
        }

        private static DateTime? Date(string[] r, int pos)
        {
            return DateTime.TryParseExact(Field(r, pos), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : (DateTime?)null;
        }

        /// <summary>A path in Windows form is read with "/" for "\" when it is not found as given.</summary>
        private static string LocalPath(string path)
        {
            return File.Exists(path) || Path.DirectorySeparatorChar != '/' ? path : path.Replace('\\', '/');
        }

        /// <summary>The folder of this program (Mono may hand on the path it was started by in Windows form).</summary>
        private static string OwnFolder()
        {
            string location = Assembly.GetExecutingAssembly().Location.Trim();
            if (Path.DirectorySeparatorChar == '/') location = location.Replace('\\', '/');
            return Path.GetDirectoryName(Path.GetFullPath(location));
        }
    }
}
