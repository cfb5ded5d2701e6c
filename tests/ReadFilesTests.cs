/*
 * Checks the Read Files tab: a text return made from a sample workbook is read back into a
 * workbook in the ReadFVU folder beside the program, and that workbook must produce the same
 * return again. CreateTextFile builds the return through the Create eTDS tests. Read deletes the
 * expected output, picks an option and a file, and clicks Read, passing back the messages. The
 * theory data gives each form's sheet and column positions. One test calls
 * ReadFile.ReadTextFile_optimize directly, and the last test checks which option groups are
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

// The Read Files tab: a text file made by the Create eTDS job is read back into a copy of the
// Excel template (ReadFVU beside the program), with the option and the file chosen as a user does.
public class ReadFilesTests
{
    // Makes the return's text file from the form's sample workbook; returns its path.
    static string CreateTextFile(string formNo, string quarter)
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form" + formNo + "_Sample.xlsx");
        CreateEtdsTests.CreateTextFile(formNo, quarter, workbook);
        // The name drops the form number's last letter and adds the quarter: "26Q" with "Q3" gives
        // Form26Q3.txt, "27EQ" gives Form27EQ3.txt, and "24Q" with "Q4" gives Form24Q4.txt.
        return Path.Combine(Path.GetDirectoryName(workbook), "out", "Form" + formNo.Substring(0, formNo.Length - 1) + quarter + ".txt");
    }

    // Reads the file on the Read Files tab; returns the workbook made (deleted first) and the messages.
    static string Read(string option, string textFile, string workbook, out List<string> messages)
    {
        // The output is expected in ReadFVU under the given name, and it is deleted first so its
        // presence afterwards comes from this read.
        string output = Path.Combine(Application.StartupPath, "ReadFVU", workbook);
        File.Delete(output);
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Ui.Get<RadioButton>(form, option).Checked = true;
            Ui.Get<TextBox>(form, "txtPath").Text = textFile;
            messages = Ui.Click(form, "btnReadFile_Click");
        }
        return output;
    }

    /// <summary>
    /// The deductee sheet, PAN column and date column differ by form: 27EQ uses Collectee with the
    /// date one column further on, and 24Q sits one column to the left.
    /// </summary>
    [Theory]
    [InlineData("26Q", "Q3", "Deductee", 5, 9)]
    [InlineData("27Q", "Q3", "Deductee", 5, 9)]
    [InlineData("27EQ", "Q3", "Collectee", 5, 10)]
    [InlineData("24Q", "Q4", "Deductee", 4, 8)]
    public void ReturnReadsBackIntoTheTemplateAndMakesTheSameReturn(string formNo, string quarter, string deducteeSheet, int panColumn, int dateColumn)
    {
        string text = CreateTextFile(formNo, quarter);
        string[][] lines = File.ReadAllLines(text).Select(l => l.Split('^')).ToArray();
        List<string> messages;
        string output = Read("optReadFVU", text, "MUMA12345B_" + formNo + "_" + quarter + "_2021-22.xlsx", out messages);
        Assert.Contains(messages, m => m.Contains("Excel file created successfully"));
        string[] batch = lines[1], challan = lines.First(l => l[1] == "CD"), deductee = lines.First(l => l[1] == "DD");
        using (var wb = new XLWorkbook(output))
        {
            Assert.Equal(batch[12], wb.Worksheet("Deductor").Cell(2, 3).GetString());
            Assert.Equal(batch[18], wb.Worksheet("Deductor").Cell(4, 3).GetString());
            Assert.Equal("19-MAHARASHTRA", wb.Worksheet("Deductor").Cell(11, 3).GetString());
            Assert.Equal(challan[15], wb.Worksheet("Challan").Cell(2, 9).GetString());
            Assert.Equal(challan[11], wb.Worksheet("Challan").Cell(2, 11).GetString());
            // The challan amount is compared as a number, because the text form and the cell's
            // formatting need not match.
            Assert.Equal(double.Parse(challan[21]), wb.Worksheet("Challan").Cell(2, 2).GetDouble());
            Assert.Equal(deductee[9], wb.Worksheet(deducteeSheet).Cell(2, panColumn).GetString());
            Assert.Equal(deductee[12], wb.Worksheet(deducteeSheet).Cell(2, panColumn + 2).GetString());
            // Deductee dates in the text file are ddMMyyyy, and in the sheet they are real dates.
            Assert.Equal(DateTime.ParseExact(deductee[22], "ddMMyyyy", null), wb.Worksheet(deducteeSheet).Cell(2, dateColumn).GetDateTime());
        }
        // The workbook read back makes the same text file again.
        string again = Path.Combine(Path.GetDirectoryName(text), "again", "again.xlsx");
        Directory.CreateDirectory(Path.GetDirectoryName(again));
        File.Copy(output, again);
        // CreateTextFile returns the new return as split lines, and each field must match the
        // original.
        Assert.Equal(lines, CreateEtdsTests.CreateTextFile(formNo, quarter, again));
    }

    [Fact]
    public void SalaryReturn24QQ4ReadsEmployeesWithTheirSection16AndChapterVIALines()
    {
        List<string> messages;
        string output = Read("optReadFVU", CreateTextFile("24Q", "Q4"), "MUMA12345B_24Q_Q4_2021-22.xlsx", out messages);
        Assert.Contains(messages, m => m.Contains("Excel file created successfully"));
        using (var wb = new XLWorkbook(output))
        {
            var deductee = wb.Worksheet("Deductee");
            Assert.Equal("CDEPR5678T", deductee.Cell(4, 4).GetString());
            Assert.Equal(3, deductee.Cell(4, 1).GetDouble());
            var salary = wb.Worksheet("Salary");
            // Rows 2 to 5 are read, and row 5 is empty: the return's three employees fill rows 2
            // to 4 and nothing more.
            Assert.Equal(new[] { "ABCPS1234K", "BCDPM4321R", "CDEPR5678T", "" }, Enumerable.Range(2, 4).Select(r => salary.Cell(r, 2).GetString()));
            Assert.Equal(1200000, salary.Cell(2, 9).GetDouble());
            Assert.Equal(new DateTime(2021, 4, 1), salary.Cell(2, 6).GetDateTime());
            // Section 16: standard deduction (ia) and tax on employment (iii), on each employee's row.
            Assert.Equal(50000, salary.Cell(2, 22).GetDouble());
            Assert.Equal(2500, salary.Cell(2, 24).GetDouble());
            Assert.Equal(2400, salary.Cell(3, 24).GetDouble());
            // The third employee has no standard deduction, so that cell stays empty and does not
            // read as zero.
            Assert.Equal("", salary.Cell(4, 22).GetString());
            // Chapter VI-A: 80C gross and deductible, 80D deductible.
            Assert.Equal(150000, salary.Cell(2, 41).GetDouble());
            Assert.Equal(100000, salary.Cell(3, 42).GetDouble());
            Assert.Equal(25000, salary.Cell(2, 53).GetDouble());
            Assert.Equal(0, salary.Cell(4, 42).GetDouble());
            Assert.Equal("AAAPL1234C", salary.Cell(3, 78).GetString());
        }
    }

    [Fact]
    public void ConsolidatedSalaryReturnFillsThe24QTemplate()
    {
        // The Read Consolidated Utility's read: product ReadConso, whose 24Q branch has its own mapping.
        // The third employee also claims OTHERS and 80TTA, which the reader keeps apart.
        string sample = CreateEtdsTests.CopyWorkbook("Form24Q_Sample.xlsx");
        using (var wb = new XLWorkbook(sample))
        {
            var salary = wb.Worksheet("Salary");
            // The third employee gets 5000 in columns 38 to 40 and 8000 in columns 59 to 61.
            new[] { 38, 39, 40 }.ToList().ForEach(c => salary.Cell(4, c).Value = 5000);
            new[] { 59, 60, 61 }.ToList().ForEach(c => salary.Cell(4, c).Value = 8000);
            salary.Cell(4, 36).Value = 13000;
            // Column 36 is set to 13000, and column 31 is lowered by the same 13000 from column
            // 30, so the row's totals stay consistent.
            salary.Cell(4, 31).Value = salary.Cell(4, 30).GetDouble() - 13000;
            wb.Save();
        }
        CreateEtdsTests.CreateTextFile("24Q", "Q4", sample);
        string folder = Path.Combine(Application.StartupPath, "ReadFVU"), workbook, error, text = Path.Combine(Path.GetDirectoryName(sample), "out", "Form24Q4.txt");
        // The error string is the assertion message, and the name of the created workbook comes
        // back through the out parameter.
        Assert.True(new eTDSWizard.ReadFiles.ReadFile().ReadTextFile_optimize("ReadConso", Application.StartupPath, text, "MasterConfig.xml", folder, false, out workbook, out error, false), error);
        using (var wb = new XLWorkbook(Path.Combine(folder, workbook)))
        {
            Assert.Equal("Acme Industries Private Limited", wb.Worksheet("Deductor").Cell(4, 3).GetString());
            // Column 11 is compared as text, so leading zeros must survive the read.
            Assert.Equal(new[] { "00123", "00456" }, new[] { 2, 3 }.Select(r => wb.Worksheet("Challan").Cell(r, 11).GetString()));
            Assert.Equal("CDEPR5678T", wb.Worksheet("Deductee").Cell(4, 4).GetString());
            Assert.StartsWith("92B", wb.Worksheet("Deductee").Cell(4, 3).GetString());
        }
        // The Salary sheet too: the workbook makes the same return again.
        string again = Path.Combine(Path.GetDirectoryName(text), "again", "again.xlsx");
        Directory.CreateDirectory(Path.GetDirectoryName(again));
        File.Copy(Path.Combine(folder, workbook), again);
        // Every line of the original return must come back field for field.
        Assert.Equal(File.ReadAllLines(text).Select(l => l.Split('^')), CreateEtdsTests.CreateTextFile("24Q", "Q4", again));
    }

    [Fact]
    public void CreateExcelTemplateCopiesTheDeductorOnly()
    {
        // ReadTextFile honours the option; it takes the files whose path names 24Q.
        List<string> messages;
        // optReadFVU1 fills only the deductor details, leaving every other sheet empty.
        string output = Read("optReadFVU1", CreateTextFile("24Q", "Q4"), "MUMA12345B_24Q_Q4_2021-22.xlsx", out messages);
        Assert.Contains(messages, m => m.Contains("Excel file created successfully"));
        using (var wb = new XLWorkbook(output))
        {
            Assert.Equal("MUMA12345B", wb.Worksheet("Deductor").Cell(2, 3).GetString());
            Assert.Equal("Ramesh Kumar", wb.Worksheet("Deductor").Cell(18, 3).GetString());
            Assert.True(wb.Worksheet("Challan").Cell(2, 1).IsEmpty());
            Assert.True(wb.Worksheet("Deductee").Cell(2, 1).IsEmpty());
            Assert.True(wb.Worksheet("Salary").Cell(2, 2).IsEmpty());
        }
    }

    [Fact]
    public void ReadAsksForATextFileWithABatchHeader()
    {
        List<string> messages;
        // An empty path is refused with a prompt for the text file.
        Read("optReadFVU", "", "none.xlsx", out messages);
        Assert.Contains(messages, m => m.Contains("Select text file"));
        string text = Path.Combine(Path.GetTempPath(), "etds_" + Guid.NewGuid().ToString("N") + ".txt");
        // A file with only a file header and no batch header is refused as invalid.
        File.WriteAllText(text, "1^FH^NS1^R^01012022^1^D^MUMA12345B^1^eTdsWizard^^^^^^^^\r\n");
        Read("optReadFVU", text, "none.xlsx", out messages);
        Assert.Contains(messages, m => m.Contains("Select valid text file"));
    }

    [Fact]
    public void OnlyTheChosenOptionsGroupIsEnabled()
    {
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            // Each group's Enabled state is read after its option is checked, so only the chosen
            // option's group must be on.
            Func<string, bool> enabled = name => Ui.Get<GroupBox>(form, name).Enabled;
            Ui.Get<RadioButton>(form, "optReadCorrection").Checked = true;
            Assert.Equal(new[] { false, true, false }, new[] { enabled("grpReadFVU"), enabled("grpReadCorrection"), enabled("grpReadJusti") });
            Ui.Get<RadioButton>(form, "optReadJusti").Checked = true;
            Assert.Equal(new[] { false, false, true }, new[] { enabled("grpReadFVU"), enabled("grpReadCorrection"), enabled("grpReadJusti") });
            Ui.Get<RadioButton>(form, "optReadFVU1").Checked = true;
            Assert.Equal(new[] { true, false, false }, new[] { enabled("grpReadFVU"), enabled("grpReadCorrection"), enabled("grpReadJusti") });
        }
    }
}
