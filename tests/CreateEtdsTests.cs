/*
 * Tests the path from a filled workbook to the caret-separated eTDS text file. Each test copies a
 * template workbook into its own temp folder and reads it into a DataSet with ToGetExcelData.
 * DataValidation then checks that DataSet and writes its error messages onto the workbook. For
 * valid data, the test builds the control total and writes the text file with CreateeTDSFile.
 * CreateTextFile runs the whole chain and returns the file's lines split into fields, while other
 * tests stop at reading or validating and reopen the workbook with ClosedXML to inspect its error
 * cells.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using eTDSWizard.GetExcelData;
using eTdsWizard.CreateTextFile;
using Xunit;

// The Create eTDS job: the same calls, in the same order, as frmMainForm.btnCreateeTds_Click.
public class CreateEtdsTests
{
    /// <summary>
    /// Base directory of the test run. Templates are copied from its Templates folder, validation
    /// gets it as its application path, and the correction tests look for their output files under
    /// it.
    /// </summary>
    internal static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;

    internal static string CopyWorkbook(string name)
    {
        // Each call makes a new GUID-named folder, so a test's saved edits and the "out" folder
        // written beside the copy stay apart from other tests and from the template.
        string folder = Path.Combine(Path.GetTempPath(), "etds_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name);
        File.Copy(Path.Combine(AppPath, "Templates", name), path);
        return path;
    }

    internal static DataSet ReadWorkbook(string form, string quarter, string path, out Hashtable references)
    {
        bool protectedWorkbook = false;
        string error;
        DataSet ds;
        // The read error becomes the assertion message, so a failed read reports its reason;
        // protectedWorkbook goes in by ref starting false.
        Assert.True(new ToGetExcelData().PutExcelDataIntoReqDatasetSchema("eTdsWizard", "2021-22", form, quarter, path, out ds, out references, out error, ref protectedWorkbook), error);
        return ds;
    }

    internal static string[][] CreateTextFile(string form, string quarter, string workbook)
    {
        Hashtable references;
        DataSet ds = ReadWorkbook(form, quarter, workbook, out references);
        var validation = new eTdsWizard.DataValidation.DataValidation("eTdsWizard", "2021-22", quarter, form, AppPath);
        DataTable log;
        bool staticErrors;
        string error;
        // Validation must pass before the control total and text file are made. On failure the
        // message is the error followed by each ErrorMessage of the log, when a log came back.
        Assert.True(validation.Validate(ds, workbook, out log, out staticErrors, out error), error + (log == null ? "" : string.Join("; ", log.AsEnumerable().Select(r => r["ErrorMessage"]))));
        string controlSheet;
        // Gives back the path of the control sheet it writes, which is checked after the text file
        // is made.
        validation.CreateControlTotal(ds, references, out controlSheet);
        var createFile = new CreateeTDSFile("eTdsWizard", AppPath, "2021-22", form, quarter, "");
        string folder = Path.Combine(Path.GetDirectoryName(workbook), "out");
        // The form loses its last letter before the quarter is appended, e.g. "26Q" and "Q3" give
        // "Form26Q3.txt" in the "out" folder beside the workbook.
        string file = "Form" + form.Substring(0, form.Length - 1) + quarter + ".txt";
        Assert.True(createFile.CreateFinalTextFile(ds, "^", folder, file, out error), error);
        Assert.True(File.Exists(controlSheet));
        // Splits on the same "^" delimiter passed to CreateFinalTextFile: field 0 is the line
        // number and field 1 the record type.
        return File.ReadAllLines(Path.Combine(folder, file)).Select(l => l.Split('^')).ToArray();
    }

    [Fact]
    public void SampleReturn26QGivesTextFileWithCountsAndTotals()
    {
        var lines = CreateTextFile("26Q", "Q3", CopyWorkbook("Form26Q_Sample.xlsx"));
        Assert.Equal(Enumerable.Range(1, lines.Length).Select(i => i.ToString()), lines.Select(l => l[0]));
        Assert.Equal(new[] { "FH", "BH", "CD", "DD" }, lines.Select(l => l[1]).Distinct());
        var challans = lines.Where(l => l[1] == "CD").ToArray();
        var deductees = lines.Where(l => l[1] == "DD").ToArray();
        Assert.Equal(2, challans.Length);
        Assert.Equal(3, deductees.Length);
        // Field 3 of the batch header is the batch's challan count, matching the two CD lines.
        Assert.Equal("2", lines[1][3]);
        Assert.Equal(18, lines[0].Length);
        Assert.Equal(72, lines[1].Length);
        // Each challan carries the count of its deductees.
        Assert.Equal(3, challans.Sum(c => int.Parse(c[4])));
    }

    [Fact]
    public void SalaryReturn24QQ4GivesSalaryRecords()
    {
        var lines = CreateTextFile("24Q", "Q4", CopyWorkbook("Form24Q_Sample.xlsx"));
        Assert.Equal(3, lines.Count(l => l[1] == "SD"));
        Assert.Contains(lines, l => l[1] == "S16");
    }

    [Fact]
    public void EmptyMandatoryCellIsReportedOnTheWorkbook()
    {
        string workbook = CopyWorkbook("Form26Q_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            wb.Worksheet("Deductee").Cell(3, 7).Value = "";
            wb.Save();
        }
        Hashtable references;
        DataSet ds = ReadWorkbook("26Q", "Q3", workbook, out references);
        var validation = new eTdsWizard.DataValidation.DataValidation("eTdsWizard", "2021-22", "Q3", "26Q", Path.GetDirectoryName(workbook));
        DataTable log;
        bool staticErrors;
        string error;
        Assert.False(validation.Validate(ds, workbook, out log, out staticErrors, out error));
        // A blank mandatory cell fails validation with an empty error string and no static errors,
        // so the only report is the message on the workbook.
        Assert.Equal("", error);
        Assert.False(staticErrors);
        using (var wb = new XLWorkbook(workbook))
        {
            var sheet = wb.Worksheet("Deductee");
            // The sheet's error column is the one after its last data column (LastCol 20 for 26Q).
            Assert.Contains("G:", sheet.Cell(3, 21).GetString());
            // Row 2 was left intact, so its error cell stays empty: messages go only to the faulty
            // row.
            Assert.Equal("", sheet.Cell(2, 21).GetString());
        }
    }

    // Field rules of the validation config: pattern (PAN), enum (deductee code), length (name) and
    // data type (amount); each message lands on its row in the error column, by column letter.
    [Fact]
    public void FieldRulesAreReportedByColumnOnTheirRows()
    {
        string workbook = CopyWorkbook("Form26Q_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            var sheet = wb.Worksheet("Deductee");
            // Each edit breaks one rule, and row 4 breaks two, whose messages must share that
            // row's single error cell.
            sheet.Cell(2, 5).Value = "ABC12";
            sheet.Cell(3, 4).Value = "99";
            sheet.Cell(4, 7).Value = new string('N', 80);
            sheet.Cell(4, 8).Value = "abc";
            wb.Save();
        }
        Hashtable references;
        DataSet ds = ReadWorkbook("26Q", "Q3", workbook, out references);
        var validation = new eTdsWizard.DataValidation.DataValidation("eTdsWizard", "2021-22", "Q3", "26Q", AppPath);
        DataTable log;
        bool staticErrors;
        string error;
        Assert.False(validation.Validate(ds, workbook, out log, out staticErrors, out error));
        using (var wb = new XLWorkbook(workbook))
        {
            var sheet = wb.Worksheet("Deductee");
            Assert.Contains("E:", sheet.Cell(2, 21).GetString());
            Assert.Contains("D:", sheet.Cell(3, 21).GetString());
            Assert.Contains("G:", sheet.Cell(4, 21).GetString());
            Assert.Contains("H:", sheet.Cell(4, 21).GetString());
        }
    }

    [Fact]
    public void CsiFileIsNeededUnlessEveryChallanIsBookEntryOrNil()
    {
        var createFile = new CreateeTDSFile("eTdsWizard", AppPath, "2021-22", "26Q", "Q3", "");
        var challans = new DataTable();
        challans.Columns.Add("BookEntryFlag");
        challans.Columns.Add("NILChallanIndicator");
        challans.Rows.Add("Y", "N");
        challans.Rows.Add("N", "Y");
        // One book-entry challan and one NIL challan need no CSI file; the added row with both
        // flags "N" makes it needed.
        Assert.False(createFile.CheckCSIMandatory(challans, "BookEntryFlag", "NILChallanIndicator"));
        challans.Rows.Add("N", "N");
        Assert.True(createFile.CheckCSIMandatory(challans, "BookEntryFlag", "NILChallanIndicator"));
    }

    // A workbook of another template version is refused with the message that names the version to use.
    [Fact]
    public void WorkbookOfAnotherVersionIsRefusedWithTheVersionMessage()
    {
        string workbook = CopyWorkbook("Form26Q_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            // G3 of the Welcome sheet holds the template version, and an older one stops the read
            // before any data is taken.
            wb.Worksheet("Welcome").Cell("G3").Value = "TDS-2021-V1.0";
            wb.Save();
        }
        bool protectedWorkbook = false;
        string error;
        DataSet ds;
        Hashtable references;
        Assert.False(new ToGetExcelData().PutExcelDataIntoReqDatasetSchema("eTdsWizard", "2021-22", "26Q", "Q3", workbook, out ds, out references, out error, ref protectedWorkbook));
        Assert.StartsWith("Excel version mismatch. Select Excel of latest version : TDS-2122-V1.0", error);
    }
}
