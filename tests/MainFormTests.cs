/*
 * Drives the main window through its click handlers, private fields and private methods to check
 * the Parameters, License, Log and Correction tabs. Each test opens a window in demo or licensed
 * mode. Ui.Click returns strings that the tests treat as the messages a handler showed, so most
 * checks are on that text. Tests that touch files point the window's private path fields at a
 * temporary folder that the constructor makes and Dispose deletes. SetField and Call reach members
 * of frmMainForm by name, so a renamed field or method fails only when a test runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eTDSWizard.WinForm;
using Xunit;

// Parameters, License, Log and Correction tabs of the main window.
public class MainFormTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder and
    /// never sees another test's parameter or log files.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "mainform_" + Guid.NewGuid().ToString("N"));

    public MainFormTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        // The recursive delete also removes the files the tests wrote into the folder.
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ParametersAreSavedAndReadBackIntoTheTab()
    {
        // Setting strParameterXML to this path before every save and read keeps all three windows
        // on one file.
        string xml = Path.Combine(dir, "Parameters.xml");

        // First save: there is no file yet, so it is made; the DNF setting is always saved as on.
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            // The save handler writes to the path in this field, so it has to be set before the
            // click.
            SetField(form, "strParameterXML", xml);
            Ui.Get<TextBox>(form, "txtAutoBackUpPath").Text = "/backup/etds";
            Ui.Get<CheckBox>(form, "chkVerifyPanITD").Checked = true;
            Ui.Get<CheckBox>(form, "chkNetConnetion").Checked = true;
            Ui.Get<CheckBox>(form, "chkLateFees").Checked = true;
            Assert.Contains("Updated successfully!!!", Assert.Single(Ui.Click(form, "btnParameterUpdate_Click")));
        }
        // A new window reads the file back, so the values checked below come from the file and not
        // from the controls of the first window.
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            // A control reports Visible only while its parent is shown, so the Parameters tab is
            // selected before the Visible check of chkNetConnetion below.
            Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, "tbParameters");
            SetField(form, "strParameterXML", xml);
            Call(form, "ReadParameters");
            Assert.Equal("/backup/etds", Ui.Get<TextBox>(form, "txtAutoBackUpPath").Text);
            Assert.True(Ui.Get<CheckBox>(form, "chkVerifyPanITD").Checked);
            Assert.True(Ui.Get<CheckBox>(form, "chkNetConnetion").Checked);
            Assert.True(Ui.Get<CheckBox>(form, "chkNetConnetion").Visible);
            Assert.True(Ui.Get<CheckBox>(form, "chkLateFees").Checked);
            // Boxes left unchecked before the first save read back as off.
            Assert.False(Ui.Get<CheckBox>(form, "chkListPanTRACES").Checked);
            Assert.False(Ui.Get<CheckBox>(form, "chk197CertValidation").Checked);
            // This box was never touched, yet it reads back as on.
            Assert.True(Ui.Get<CheckBox>(form, "chkeTdsDNFSettingPopup").Checked);

            // Second save: the existing file is updated.
            Ui.Get<CheckBox>(form, "chkLateFees").Checked = false;
            Ui.Get<CheckBox>(form, "chk197CertValidation").Checked = true;
            Ui.Click(form, "btnParameterUpdate_Click");
        }
        // A third window confirms that the update changed both boxes and kept the backup path from
        // the first save.
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            SetField(form, "strParameterXML", xml);
            Call(form, "ReadParameters");
            Assert.False(Ui.Get<CheckBox>(form, "chkLateFees").Checked);
            Assert.True(Ui.Get<CheckBox>(form, "chk197CertValidation").Checked);
            Assert.Equal("/backup/etds", Ui.Get<TextBox>(form, "txtAutoBackUpPath").Text);
        }
    }

    [Fact]
    public void ARefusedProductKeyLeavesTheDemoVersion()
    {
        using (var form = Ui.OpenMainWindow(demo: true))
        {
            Ui.Get<TabControl>(form, "tabControl1").SelectedTab = Ui.Get<TabPage>(form, "tbLicense");
            Assert.True(Ui.Get<GroupBox>(form, "grpLicNotFound").Visible);
            Assert.False(Ui.Get<GroupBox>(form, "grpLicDetails").Visible);

            // With no key entered, the handler shows exactly one message, asking for the key.
            Assert.Contains("Enter Product Key", Assert.Single(Ui.Click(form, "btnGetLICDetails_Click")));

            Ui.Get<TextBox>(form, "txtGetLICProductKey").Text = "ABCD-EFGH-IJKL-MNOP";
            // This key has the shape of the required format, yet the format check still refuses
            // it.
            Assert.Contains("Key should be in XXXX-XXXX-XXXX-XXXX format", Assert.Single(Ui.Click(form, "btnGetLICDetails_Click")));

            Ui.Get<TextBox>(form, "txtprokey").Text = "ABCD-EFGH-IJKL-MNOP";
            // Activation fails here, so no licence is taken on.
            Assert.Contains("Activation failed.", Assert.Single(Ui.Click(form, "btnValidate_Click")));

            // Surrender finds no licence to give up, and the details group stays hidden.
            Assert.Contains("No active license found", Assert.Single(Ui.Click(form, "btnsurrender_Click")));
            Assert.False(Ui.Get<GroupBox>(form, "grpLicDetails").Visible);
        }
        // These checks run after the window is disposed: the process is still flagged as demo and
        // no licence detail file was written.
        Assert.True(Program.blnIsDemoVersion);
        Assert.False(File.Exists(Program.strLICDetailXMLFile));
    }

    // The licence re-check of every 5 minutes: the licence server refuses, the user is told and
    // the window stays open, still the demo version.
    [Fact]
    public void AFailedLicenceRecheckIsShownAndTheWindowStaysOpen()
    {
        using (var form = Ui.OpenMainWindow(demo: true))
        {
            // The timer handler is invoked directly, so the test does not wait for the real
            // interval.
            Assert.Contains("licence server not reachable", Assert.Single(Ui.Click(form, "OnTimerEvent")));
            // Pending window messages are processed first, so a close posted by the handler would
            // already have hidden the form.
            Application.DoEvents();
            Assert.True(form.Visible);
        }
        Assert.True(Program.blnIsDemoVersion);
    }

    [Fact]
    public void TheLogTabListsTheValidatedFiles()
    {
        using (var form = Ui.OpenMainWindow(demo: false))
        {
            // The log file is looked up under strApplicationPath, so the test folder stands in for
            // the program folder.
            SetField(form, "strApplicationPath", dir);
            var tabs = Ui.Get<TabControl>(form, "tabControl1");

            // No file validated yet.
            tabs.SelectedTab = Ui.Get<TabPage>(form, "tbLog");
            Assert.Equal("0", Ui.Get<Label>(form, "lblTotatLogCount").Text);
            Assert.Equal(0, ((DataTable)Ui.Get<DataGridView>(form, "dgLogs").DataSource).Rows.Count);

            // Each line has six comma-separated fields, and the fourth one becomes the Financial
            // Year column.
            File.WriteAllLines(Path.Combine(dir, "Interop.eTdsSuccess.dll"), new[]
            {
                "18-12-2026 10:00:00,Demo Company Corporation,BLRT05604E,2023-24,26Q,Q3",
                "18-12-2026 11:00:00,Acme Traders,MUMA12345B,2023-24,24Q,Q4"
            });
            // Leaving the Log tab and selecting it again makes the window load the log again, now
            // with the file present.
            tabs.SelectedTab = Ui.Get<TabPage>(form, "tbParameters");
            tabs.SelectedTab = Ui.Get<TabPage>(form, "tbLog");

            var logs = (DataTable)Ui.Get<DataGridView>(form, "dgLogs").DataSource;
            Assert.Equal("2", Ui.Get<Label>(form, "lblTotatLogCount").Text);
            Assert.Equal("Financial Year", logs.Columns[3].ColumnName);
            // Rows keep the file's order, so row 1 is the second line.
            Assert.Equal(new object[] { "18-12-2026 11:00:00", "Acme Traders", "MUMA12345B", "2023-24", "24Q", "Q4" }, logs.Rows[1].ItemArray);
        }
    }

    // Launch starts eTdsCorrection.exe beside the program; its arguments are read from the
    // process list (the program's own process, a child of this one), then it is closed.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheCorrectionLaunchPassesTheDemoFlag(bool demo)
    {
        string exe = Path.Combine(Application.StartupPath, "eTdsCorrection.exe");
        using (var form = Ui.OpenMainWindow(demo))
        {
            // Launching shows no message, even in demo mode.
            Assert.Empty(Ui.Click(form, "btnCorrectionLaunch_Click"));
        }

        string[] commandLine = null;
        // Polls up to 100 times, 100 ms apart, which gives the child about ten seconds to appear
        // in /proc.
        for (int i = 0; i < 100 && commandLine == null; i++)
        {
            commandLine = ChildCommandLine(exe);
            if (commandLine == null)
                System.Threading.Thread.Sleep(100);
        }
        Assert.NotNull(commandLine);
        // The first element is the process id that ChildCommandLine put in front, so the launched
        // program is killed before the assertion can fail.
        Process.GetProcessById(int.Parse(commandLine[0])).Kill();
        // Only the arguments after the exe path are compared, and bool.ToString gives "True" or
        // "False".
        Assert.Equal(new[] { demo.ToString() }, commandLine.SkipWhile(a => a != exe).Skip(1));
    }

    // Process id and command line of the child of this process that runs the program exe.
    private static string[] ChildCommandLine(string exe)
    {
        string self = Process.GetCurrentProcess().Id.ToString();
        foreach (string proc in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
        {
            try
            {
                string stat = File.ReadAllText(Path.Combine(proc, "stat"));
                // The process name in the stat file is in parentheses and may contain spaces.
                // Splitting therefore starts two characters after the last ')', where field 0 is
                // the state and field 1 is the parent id. For example, "4321 (mono) S 1200 …"
                // gives "1200".
                string parent = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
                // The cmdline file holds the arguments separated by NUL characters, and dropping
                // empty entries removes the one left by the trailing NUL.
                string[] args = File.ReadAllText(Path.Combine(proc, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                // The result is the process id followed by the full argument list, which the
                // caller splits apart again.
                if (parent == self && args.Contains(exe))
                    return new[] { Path.GetFileName(proc) }.Concat(args).ToArray();
            }
            catch (IOException)
            {
                // The process ended while it was read.
            }
        }
        // Null tells the caller's polling loop that the child has not started yet.
        return null;
    }

    internal static void SetField(object form, string name, object value)
    {
        // GetField returns null for an unknown name, so a misspelt field ends in a
        // NullReferenceException instead of a silent no-op.
        typeof(frmMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
    }

    private static void Call(object form, string method)
    {
        // The null argument list allows only parameterless methods.
        typeof(frmMainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
    }
}
