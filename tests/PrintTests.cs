/*
 * Runs the Print Forms tab of the main window through its click handlers and checks the PDFs it
 * writes, reading their text with pdftotext. Paper-form tests choose an option, year, form and
 * quarter, point the tab at a copy of a sample workbook, can change a sheet with ClosedXML, and
 * then click Print. TRACES tests build a small caret-separated zip and export it. Fresh deletes
 * each expected output before the run, so a file that exists afterwards was written by that run,
 * and the handler messages serve as the failure text. One test calls the Print and ToGetExcelData
 * classes directly instead of going through the window.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ClosedXML.Excel;
using eTDSWizard.GetExcelData;
using Xunit;

// The Print Forms tab driven through its handlers: each report family from its workbook (or the
// TRACES zip) to a PDF that holds the deductor's values.
public class PrintTests
{
    /// <summary>
    /// Every report path below is built under this application path, which is shared with the
    /// Create eTDS tests.
    /// </summary>
    static readonly string AppPath = CreateEtdsTests.AppPath;

    // Text of a PDF (pdftotext from poppler-utils).
    static string PdfText(string pdf)
    {
        // Checking first makes a missing PDF fail with its path, not with a pdftotext error.
        Assert.True(File.Exists(pdf), pdf + " was not written");
        // -layout keeps each label on the same line as its value, which Values relies on, and "-"
        // sends the text to standard output.
        var start = new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
        using (Process p = Process.Start(start))
        {
            // Standard output is read to the end before WaitForExit, so a full pipe cannot stall
            // pdftotext.
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }
    }

    static string Fresh(params string[] parts)
    {
        string file = Path.Combine(new[] { AppPath }.Concat(parts).ToArray());
        // Deleting first makes an existing file proof of this run's output; File.Delete does
        // nothing when the file is absent.
        File.Delete(file);
        return file;
    }

    // Paper Forms: option, year, form and quarter as a user picks them, then "Print".
    static Form PaperForm(string option, string workbook, string formNo = null, string quarter = null)
    {
        // The caller owns the returned window and disposes it with using.
        var form = Ui.OpenMainWindow(demo: false);
        Ui.Get<RadioButton>(form, option).Checked = true;
        Ui.Select(Ui.Get<ComboBox>(form, "cmbFY1"), "2021-22");
        // Form 16 printing passes no form number, so the form and quarter boxes are left as they
        // are.
        if (formNo != null)
        {
            Ui.Select(Ui.Get<ComboBox>(form, "cmbFormNo1"), formNo);
            Ui.Select(Ui.Get<ComboBox>(form, "cmbQuarter1"), quarter);
        }
        // A copy is printed, so Edit can change sheets without touching the shared sample.
        Ui.Get<TextBox>(form, "txtExcelPathPrint").Text = CreateEtdsTests.CopyWorkbook(workbook);
        return form;
    }

    // A sheet of the workbook that the Print tab names, changed before "Print".
    static void Edit(Form form, string sheet, Action<IXLWorksheet> edit)
    {
        // The workbook path is taken from the textbox, so edits land on the copy that Print will
        // read, and Save writes them back before the click.
        using (var wb = new XLWorkbook(Ui.Get<TextBox>(form, "txtExcelPathPrint").Text))
        {
            edit(wb.Worksheet(sheet));
            wb.Save();
        }
    }

    // The values printed after a label, in the order of the records.
    static string[] Values(string text, string label)
    {
        // The label must be followed directly by a colon, so "Total tax deposited" does not match
        // lines labelled "Total tax deposited (challan)". '.' stops at the line end, so each match
        // is one value; for example, "Total tax deposited:   12480.00" gives "12480.00".
        return Regex.Matches(text, Regex.Escape(label) + @":\s+(.+)").Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToArray();
    }

    [Fact]
    public void PaperReturn26QPrintsTheReturnOfTheWorkbook()
    {
        string pdf = Fresh("Reports", "Form26Q", "Form26QData.pdf");
        using (var form = PaperForm("optPaperReturn", "Form26Q_Sample.xlsx", "26Q", "Q3"))
        {
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        string text = PdfText(pdf);
        // Form title, deductor name, TAN and the quarter's closing month all come from the
        // workbook.
        Assert.Contains("FORM No. 26Q", text);
        Assert.Contains("Acme Industries Private Limited", text);
        Assert.Contains("MUMA12345B", text);
        Assert.Contains("December-2021", text);

        // The annexure prints each deductee with its challan's total (tax 15000 and interest 1), not its own amount.
        string annexure = Fresh("Reports", "Form26Q", "Form26QAnnexData.pdf");
        using (var form = PaperForm("optPaperReturnAnnexure", "Form26Q_Sample.xlsx", "26Q", "Q3"))
        {
            // Sets the first challan's interest to 1, which moves its total to 15001.
            Edit(form, "Challan", sheet => sheet.Cell("E2").Value = 1);
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(annexure), string.Join(" | ", messages));
        }
        // The first two deductees share challan 1 and each show 15001.00, while the third shows
        // its own challan's 6000.00.
        Assert.Equal(new[] { "15001.00", "15001.00", "6000.00" }, Values(PdfText(annexure), "Total tax deposited (challan)"));
    }

    [Fact]
    public void PaperReturn24QPrintsTheSalaryReturn()
    {
        string pdf = Fresh("Reports", "Form24Q", "Form24QData.pdf");
        using (var form = PaperForm("optPaperReturn", "Form24Q_Sample.xlsx", "24Q", "Q4"))
        {
            // Interest of 5 on the second challan gives 3000 + 120 + 5 = 3125.
            Edit(form, "Challan", sheet => sheet.Cell("E3").Value = 5);
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        string text = PdfText(pdf);
        Assert.Contains("FORM No. 24Q", text);
        Assert.Contains("Acme Industries Private Limited", text);
        Assert.Contains("March-2022", text);
        // All period lines show the same end date, so Distinct leaves one value.
        Assert.Equal(new[] { "31/03/2022" }, Values(text, "Period to").Distinct());
        // The challans' totals (12000 + 480 cess; 3000 + 120 cess + 5 interest) on each deductee's line and summed once each.
        Assert.Equal(new[] { "12480.00", "12480.00", "3125.00" }, Values(text, "Total tax deposited"));
        // Each challan counts once: 12480 + 3125 = 15605. Adding the three deductee lines instead
        // would give 28085.
        Assert.Equal(new[] { "15605" }, Values(text, "Grand total deposited"));
    }

    [Fact]
    public void Annexure24QPrintsTheEmployeesChapterVIADeductions()
    {
        string pdf = Fresh("Reports", "Form24Q", "Form24QAnnexData.pdf");
        using (var form = PaperForm("optPaperReturnAnnexure", "Form24Q_Sample.xlsx", "24Q", "Q4"))
        {
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        string text = PdfText(pdf);
        Assert.Contains("Annexure II", text);
        Assert.Contains("Suresh Patel", text);
        // The Chapter VI-A rows of the salary sheet, per employee: 80C alone, the others summed.
        Assert.Matches(@"section 80C:\s+150000\.00", text);
        Assert.Matches(@"Other Chapter VI-A deductions:\s+25000\.00", text);
    }

    [Fact]
    public void Form16With12BAPrintsOneCertificatePerEmployee()
    {
        // The certificates go into a folder named after the TAN and the year.
        string folder = Path.Combine(AppPath, "Form16_MUMA12345B_2021-22");
        string pdf = Fresh("Form16_MUMA12345B_2021-22", "ABCPS1234K.pdf");
        using (var form = PaperForm("optForm1612BA", "Form16_12BA_Sample.xlsx"))
        {
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        // Three PDFs are written, one for each employee in the sample, each named after the
        // employee's PAN.
        Assert.Equal(3, Directory.GetFiles(folder, "*.pdf").Length);
        string text = PdfText(pdf);
        Assert.Contains("Suresh Patel", text);
        Assert.Contains("Acme Industries Private Limited", text);
        Assert.Contains("MUMA12345B", text);
        Assert.Contains("116480.00", text);
    }

    // The TDS estimation slips from the Form 16 workbook: one per employee, also when two employees have no PAN.
    [Fact]
    public void EstimationSlipsPrintEveryEmployeeWhenTwoShareAPlaceholderPan()
    {
        string folder = Path.Combine(AppPath, "TDSEstimationSlip_MUMA12345B_2021-22");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Select(Ui.Get<ComboBox>(form, "cmbEstFY"), "2021-22");
            Ui.Select(Ui.Get<ComboBox>(form, "cmbEstMonth"), "January");
            string workbook = CreateEtdsTests.CopyWorkbook("Form16_12BA_Sample.xlsx");
            using (var wb = new XLWorkbook(workbook))
            {
                // Both PANs are replaced in column B of both sheets, so each employee still lines
                // up across the two sheets. ToList collects the cells before any are changed.
                foreach (var cell in new[] { "PartA", "Salary" }.SelectMany(sheet => wb.Worksheet(sheet).Column("B").CellsUsed()).Where(c => c.GetString() == "BCDPM4321R" || c.GetString() == "CDEPR5678T").ToList())
                    cell.Value = "PANNOTAVBL";
                wb.Save();
            }
            Ui.Get<TextBox>(form, "txtEstimationSlip").Text = workbook;
            var messages = Ui.Click(form, "btnExport_Click");
            Assert.Contains(messages, m => m.Contains("Successfully Exported"));
        }
        // Three files still result: the two employees with the same placeholder do not overwrite
        // each other.
        Assert.Equal(3, Directory.GetFiles(folder, "*.pdf").Length);
    }

    [Fact]
    public void TcsStatementPrintsForm27DFromThe27EQWorkbook()
    {
        string pdf = Fresh("Reports", "Form27D", "Form27D.pdf");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Get<RadioButton>(form, "optForm27D").Checked = true;
            Ui.Select(Ui.Get<ComboBox>(form, "cmbFY1"), "2021-22");
            // Choosing Form 27D selects form 27EQ without the user picking it.
            Assert.Equal("27EQ", Ui.Get<ComboBox>(form, "cmbFormNo1").Text);
            Ui.Select(Ui.Get<ComboBox>(form, "cmbQuarter1"), "Q3");
            Ui.Get<TextBox>(form, "txtExcelPathPrint").Text = CreateEtdsTests.CopyWorkbook("Form27EQ_Sample.xlsx");
            // A fourth collectee like the third, both under one certificate number; the first two have none.
            Edit(form, "Collectee", sheet =>
            {
                // Row 4 (columns A to S) is copied to row 5, and the new row gets serial number 4.
                sheet.Range("A4:S4").CopyTo(sheet.Cell("A5"));
                sheet.Cell("A5").Value = 4;
                // Rows 4 and 5 now carry one certificate number, so both pages show that
                // certificate's amount.
                sheet.Cell("R4").Value = sheet.Cell("R5").Value = "AB1234567C";
            });
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        string text = PdfText(pdf);
        Assert.Contains("FORM No. 27D", text);
        Assert.Contains("MUMA12345B", text);
        // Each certificate page carries the amount of its certificate: a collectee's own, or its certificate number's.
        Assert.Equal(new[] { "One Thousand", "Two Thousand", "Twenty Four Thousand", "Twenty Four Thousand" }, Values(text, "Total tax deposited (in words)"));
    }

    [Fact]
    public void ChallanPrintsTheChosenChallanAsItns281()
    {
        string pdf = Fresh("Reports", "Form281", "Form281.pdf");
        using (var form = PaperForm("optChallan", "Form26Q_Sample.xlsx", "26Q", "Q3"))
        {
            // Print under the Challan option only validates the workbook, and it must run before a
            // challan number can be chosen.
            var messages = Ui.Click(form, "btnPaperReturn_Click");
            Assert.Contains(messages, m => m.Contains("Successfully validated."));
            Ui.Select(Ui.Get<ComboBox>(form, "cmbChallanNo"), "2");
            Ui.Select(Ui.Get<ComboBox>(form, "cmbTDSCode"), "94C");
            Ui.Get<RadioButton>(form, "optCompanies").Checked = true;
            // The challan number, section code and company option chosen above are the values
            // btnChallanPrint_Click prints.
            messages = Ui.Click(form, "btnChallanPrint_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
        }
        string text = PdfText(pdf);
        Assert.Contains("ITNS 281", text);
        Assert.Contains("MUMA12345B", text);
        Assert.Contains("Acme Industries Private Limited", text);
        Assert.Contains("94C", text);
    }

    // A Form 16A (or Form 16) download from TRACES: a zip with the caret-separated certificate text.
    static string TracesZip(string formNo = "16A", string pan = "AAAPL1234C", string name = "Lalit Traders")
    {
        // Each call uses its own temporary folder, so zips from different tests never collide.
        string folder = Path.Combine(Path.GetTempPath(), "etds_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "in"));
        // Filling every slot with an empty string makes the joins give exactly 32 carets in the FH
        // line and 31 in the SP line.
        var fh = new string[33];
        for (int i = 0; i < fh.Length; i++) fh[i] = "";
        fh[0] = "FH"; fh[2] = formNo; fh[3] = "Acme Industries Private Limited"; fh[13] = "AAACA1234A"; fh[14] = "MUMA12345B";
        fh[15] = "2022"; fh[26] = "20211001"; fh[27] = "20211231"; fh[28] = "20220115";
        var sp = new string[32];
        for (int i = 0; i < sp.Length; i++) sp[i] = "";
        // Field 30 joins the PAN in the output name, which is why the expected PDFs are named
        // PAN_ABCDEFG.pdf.
        sp[0] = "SP"; sp[1] = pan; sp[2] = name; sp[30] = "ABCDEFG";
        File.WriteAllText(Path.Combine(folder, "in", "MUMA12345B_" + formNo + ".txt"), string.Join("^", fh) + "\n" + string.Join("^", sp) + "\n");
        string zip = Path.Combine(folder, "MUMA12345B_" + formNo + ".zip");
        // Only the text file is zipped, placed at the archive root; the zip is written outside
        // "in" so it is not added to itself.
        ZipFile.CreateFromDirectory(Path.Combine(folder, "in"), zip);
        return zip;
    }

    // pdftk, which merges the PDFs, runs on after Print returns: the text once the PDF is whole.
    static string Merged(string pdf)
    {
        // Waits up to 100 × 200 ms, about twenty seconds, until the file exists and ends with the
        // PDF end-of-file marker, so a half-written merge is not read.
        for (int i = 0; i < 100 && !(File.Exists(pdf) && File.ReadAllText(pdf).TrimEnd().EndsWith("%%EOF")); i++)
            System.Threading.Thread.Sleep(200);
        return PdfText(pdf);
    }

    [Fact]
    public void Traces16AExportConvertsTheZipIntoCertificatesWithTheirFirstPage()
    {
        // Two outputs are expected, each certificate alone and the final one with the first page
        // added, and both are deleted first.
        string pdf = Fresh("MUMA12345B_2021-2022", "Q3", "MUMA12345B_2021-2022_16A", "AAAPL1234C_ABCDEFG.pdf");
        string final = Fresh("MUMA12345B_2021-2022", "Q3", "MUMA12345B_2021-2022_Final16A", "AAAPL1234C_ABCDEFG.pdf");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Get<RadioButton>(form, "optTraces16A").Checked = true;
            Ui.Get<CheckBox>(form, "chkFirstPage").Checked = true;
            Ui.Select(Ui.Get<ComboBox>(form, "cmbFYTraces"), "2021-2022");
            Ui.Select(Ui.Get<ComboBox>(form, "cmbTracesQuarter"), "Q3");
            Ui.Get<TextBox>(form, "txtTAN").Text = "MUMA12345B";
            Ui.Get<TextBox>(form, "txtZIPFile").Text = TracesZip();
            var messages = Ui.Click(form, "btnExportReport_Click");
            Assert.True(File.Exists(pdf), string.Join(" | ", messages));
            Assert.Contains(messages, m => m.Contains("Successfully Exported"));
        }
        string text = PdfText(pdf);
        Assert.Contains("Acme Industries Private Limited", text);
        Assert.Contains("Lalit Traders", text);
        text = Merged(final);
        // pdftotext ends each page with a form feed, so two form feeds mean the final PDF has two
        // pages.
        Assert.Equal(2, text.Split('\f').Length - 1);
        Assert.Contains("Lalit Traders", text);
    }

    [Fact]
    public void TracesForm16JoinsPartAWithPartBAnd12BAFromTheWorkbook()
    {
        string final = Fresh("MUMA12345B_2021-2022", "MUMA12345B_2021-2022_Form16", "ABCPS1234K_ABCDEFG.pdf");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Get<RadioButton>(form, "optTraces16").Checked = true;
            Ui.Select(Ui.Get<ComboBox>(form, "cmbFYTraces"), "2021-2022");
            Ui.Get<TextBox>(form, "txtTAN").Text = "MUMA12345B";
            Ui.Get<TextBox>(form, "txtZIPFile").Text = TracesZip("16", "ABCPS1234K", "Suresh Patel");
            // Part B and 12BA come from this workbook, while Part A comes from the zip.
            Ui.Get<TextBox>(form, "txtTracesExcelFile").Text = CreateEtdsTests.CopyWorkbook("Form16_12BA_Sample.xlsx");
            var messages = Ui.Click(form, "btnExportReport_Click");
            Assert.Contains(messages, m => m.Contains("Successfully Exported"));
        }
        string text = Merged(final);
        Assert.Contains("FORM No. 12BA", text);
        Assert.Contains("Suresh Patel", text);
        Assert.Contains("116480.00", text);
    }

    // Print's report methods called as a program would: each says whether it made its report.
    [Fact]
    public void ReportMethodsTellTheirCallerTheReportWasMade()
    {
        // The Print object is used directly, with the same application path as the window.
        var print = new eTDSWizard.PrintModule.Print(AppPath);
        string pdf = Fresh("Reports", "Form27Q", "Form27QAnnexData.pdf");
        Assert.True(print.GeneratingForm27QReport(CreateEtdsTests.CopyWorkbook("Form27Q_Sample.xlsx"), "27Q", "eTdsWizard", "2021-22", "Q3", true, "N"));
        Assert.Contains("Annexure", PdfText(pdf));
        // The same Print converts a TRACES download after reading that workbook.
        string error;
        // The out error string is the assertion message, so a failed conversion reports its own
        // reason.
        Assert.True(print.GeneratingTracesForm16A(TracesZip(), "MUMA12345B", "2021-2022", false, "N", "TRACES-PDF-CONVERTERV1.4L.jar", "pdftk.exe", "Q3", out error), error);

        Hashtable references;
        // ReadWorkbook supplies the 24Q dataset that the report method takes in place of a
        // workbook path.
        Assert.True(print.GeneratingForm24QReport(CreateEtdsTests.ReadWorkbook("24Q", "Q4", CreateEtdsTests.CopyWorkbook("Form24Q_Sample.xlsx"), out references), "", "24Q", "eTdsWizard", "2021-22", "Q4", false, "N"));

        bool protectedWorkbook = false;
        DataSet ds;
        // The workbook is read into the Form 16A schema first; the by-ref flag reports whether the
        // workbook was protected.
        Assert.True(new ToGetExcelData().PutExcelDataIntoReqDatasetSchema("PrintModuleForm16A", "2021-22", "Form16A26Q", "Q3", CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx"), out ds, out references, out error, ref protectedWorkbook), error);
        Assert.True(print.Form16A26Q(ds, "", "Form16A26Q", "PrintModuleForm16A", "2021-22", "Q3", "N"));
    }

    [Fact]
    public void CheckJavaFindsTheJavaOfTheTracesConverters()
    {
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            var messages = Ui.Click(form, "btnCheckJava_Click");
            Assert.Contains(messages, m => m.Contains("Java is installed"));
        }
    }

    [Fact]
    public void PrintWithoutAWorkbookAsksForIt()
    {
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Get<RadioButton>(form, "optPaperReturn").Checked = true;
            // Print with no workbook chosen stops at a prompt for the Excel file.
            Assert.Contains(Ui.Click(form, "btnPaperReturn_Click"), m => m.Contains("Select Excel File"));
        }
    }
}
