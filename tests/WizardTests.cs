/*
 * Drives the main window through the Ui helpers. Choose picks year, form and quarter. The Create,
 * Download CSI and Validate handlers are then pressed, and the tests check the files under
 * strFolderName against the messages that Ui.Click collected. Workbooks come from
 * CreateEtdsTests.CopyWorkbook. The demo flag passed to OpenMainWindow sets
 * Program.blnIsDemoVersion before the window is built. The Fast Forward test creates a return in
 * one window and refills a second window from the same LastFile.txt.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The main window as the program starts it, and the Create eTDS tab driven through its handlers.
public class WizardTests
{
    /// <summary>
    /// The order matters: choosing a year fills the form list, and choosing a form fills the
    /// quarter list, as the first test shows.
    /// </summary>
    static void Choose(Form form, string fy, string formNo, string quarter)
    {
        Ui.Select(Ui.Get<ComboBox>(form, "cmbFY"), fy);
        Ui.Select(Ui.Get<ComboBox>(form, "cmbFormNo"), formNo);
        Ui.Select(Ui.Get<ComboBox>(form, "cmbQuarter"), quarter);
    }

    [Fact]
    public void ChoosingYearAndFormFillsFormsQuartersAndTemplate()
    {
        using (var form = Ui.OpenMainWindow(demo: true))
        {
            var cmbFormNo = Ui.Get<ComboBox>(form, "cmbFormNo");
            Ui.Select(Ui.Get<ComboBox>(form, "cmbFY"), "2021-22");
            // The items are sorted before comparing, so only the set of forms is checked, not
            // their order in the list.
            Assert.Equal(new[] { "24Q", "26Q", "27EQ", "27Q" }, Ui.Items(cmbFormNo).OrderBy(s => s));
            Ui.Select(cmbFormNo, "26Q");
            // Quarters are compared in list order.
            Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4" }, Ui.Items(Ui.Get<ComboBox>(form, "cmbQuarter")));
            // The template name follows from the chosen form, 26Q here.
            Assert.Equal("Form26Q_Template.xlsx", Ui.Get<string>(form, "strTemplateFileName"));
        }
    }

    [Fact]
    public void CreateButtonWritesTheTextFileFromTheWorkbook()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Choose(form, "2021-22", "26Q", "Q3");
            Ui.Get<TextBox>(form, "txtExcelFilePath").Text = workbook;
            var messages = Ui.Click(form, "btnCreateeTds_Click");
            string folder = Ui.Get<string>(form, "strFolderName");
            string text = Path.Combine(folder, "Form26Q3.txt");
            // The collected messages go into the failure text, so a missing file shows what the
            // program reported.
            Assert.True(File.Exists(text), string.Join(" | ", messages));
            // The second caret-separated field is compared. For example, a line "1^CD^..." counts,
            // and the sample workbook must give two such lines.
            Assert.Equal(2, File.ReadAllLines(text).Count(l => l.Split('^')[1] == "CD"));
        }
    }

    [Fact]
    public void ValidateButtonStagesTheFvuFileForSubmission()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Choose(form, "2021-22", "26Q", "Q3");
            Ui.Get<TextBox>(form, "txtExcelFilePath").Text = workbook;
            Ui.Click(form, "btnCreateeTds_Click");
            // Validate needs a CSI file first; the download handler leaves its path in txtCSIFile.
            var messages = Ui.Click(form, "btnDownloadCSI_Click");
            Assert.True(File.Exists(Ui.Get<TextBox>(form, "txtCSIFile").Text), string.Join(" | ", messages));
            messages = Ui.Click(form, "btnValidateeTds_Click");
            string folder = Ui.Get<string>(form, "strFolderName");
            // The .fvu goes into the "FVU For Submission" subfolder, and the .html report sits
            // beside the text file.
            Assert.True(File.Exists(Path.Combine(folder, "FVU For Submission", "Form26Q3.fvu")), string.Join(" | ", messages));
            Assert.True(File.Exists(Path.Combine(folder, "Form26Q3.html")));
        }
    }

    [Fact]
    public void ValidateAsksForTheCsiFileAndReportsAMissingTextFile()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            Choose(form, "2021-22", "26Q", "Q3");
            Ui.Get<TextBox>(form, "txtExcelFilePath").Text = workbook;
            Ui.Click(form, "btnCreateeTds_Click");
            // First press: an empty CSI path must be reported.
            Ui.Get<TextBox>(form, "txtCSIFile").Text = "";
            Assert.Contains(Ui.Click(form, "btnValidateeTds_Click"), m => m.Contains("Please select CSI file."));
            Ui.Get<TextBox>(form, "txtCSIFile").Text = Path.Combine(CreateEtdsTests.AppPath, "DemoCSI.sys");
            // A CSI path is now given and the text file is deleted, so the second press must
            // report the missing text file instead.
            File.Delete(Path.Combine(Ui.Get<string>(form, "strFolderName"), "Form26Q3.txt"));
            Assert.Contains(Ui.Click(form, "btnValidateeTds_Click"), m => m.Contains("Form26Q3.txt file not found at location"));
        }
    }

    // Create writes the last selections beside the program; Fast Forward in a new window reads them back.
    [Fact]
    public void FastForwardRefillsTheLastCreatedReturn()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx");
        // LastFile.txt sits beside the copied workbook, and both windows point strLastFilePath at
        // it.
        string lastFile = Path.Combine(Path.GetDirectoryName(workbook), "LastFile.txt");
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            MainFormTests.SetField(form, "strLastFilePath", lastFile);
            Choose(form, "2021-22", "26Q", "Q3");
            Ui.Get<TextBox>(form, "txtExcelFilePath").Text = workbook;
            Ui.Click(form, "btnCreateeTds_Click");
        }
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            MainFormTests.SetField(form, "strLastFilePath", lastFile);
            // Different choices are made first, so the refill from LastFile.txt is visible when
            // the box is checked.
            Choose(form, "2021-22", "27Q", "Q1");
            Ui.Get<CheckBox>(form, "chkFastForward").Checked = true;
            Assert.Equal("2021-22", Ui.Get<ComboBox>(form, "cmbFY").Text);
            Assert.Equal("26Q", Ui.Get<ComboBox>(form, "cmbFormNo").Text);
            Assert.Equal("Q3", Ui.Get<ComboBox>(form, "cmbQuarter").Text);
            Assert.Equal(workbook, Ui.Get<TextBox>(form, "txtExcelFilePath").Text);
            // Unchecking must clear the year, the quarter and the path; the form combo is not
            // checked here.
            Ui.Get<CheckBox>(form, "chkFastForward").Checked = false;
            Assert.Equal(-1, Ui.Get<ComboBox>(form, "cmbFY").SelectedIndex);
            Assert.Equal(-1, Ui.Get<ComboBox>(form, "cmbQuarter").SelectedIndex);
            Assert.Equal("", Ui.Get<TextBox>(form, "txtExcelFilePath").Text);
        }
    }

    [Fact]
    public void DemoVersionWritesTheDemoFileInstead()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form26Q_Sample.xlsx");
        using (var form = Ui.OpenMainWindow(demo: true))
        {
            Choose(form, "2021-22", "26Q", "Q3");
            Ui.Get<TextBox>(form, "txtExcelFilePath").Text = workbook;
            var messages = Ui.Click(form, "btnCreateeTds_Click");
            // The demo message is expected, and the written text must hold the demo company's
            // details rather than the workbook's.
            Assert.Contains(messages, m => m.Contains("Demo Version"));
            string folder = Ui.Get<string>(form, "strFolderName");
            Assert.Contains("Demo Company Corporation", File.ReadAllText(Path.Combine(folder, "Form26Q3.txt")));
        }
    }
}
