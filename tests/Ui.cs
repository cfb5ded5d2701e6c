using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eTDSWizard.WinForm;

// Drives the main window as a user would: the program's own handlers run, and message boxes are
// answered (closed) and recorded so that a test can see what the program said.
static class Ui
{
    public static readonly List<string> Messages = new List<string>();

    public static frmMainForm OpenMainWindow(bool demo)
    {
        Program.blnIsDemoVersion = demo;
        var form = new frmMainForm();
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static T Get<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }

    // Calls a handler of the form with message boxes closed as they appear; returns what they said.
    public static List<string> Click(object owner, string handler)
    {
        Messages.Clear();
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    Messages.Add(string.Join(" ", AllText(box)));
                    box.Close();
                }
            };
            timer.Start();
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, new object[] { null, EventArgs.Empty });
        }
        return new List<string>(Messages);
    }

    // Picks the item shown as text, whether the list is bound to strings or to a table.
    public static void Select(ComboBox combo, string text)
    {
        combo.SelectedIndex = Enumerable.Range(0, combo.Items.Count).First(i => combo.GetItemText(combo.Items[i]) == text);
    }

    public static IEnumerable<string> Items(ComboBox combo)
    {
        return combo.Items.Cast<object>().Select(combo.GetItemText);
    }

    static IEnumerable<string> AllText(Control control)
    {
        yield return control.Text;
        // Mono's message box paints its text itself and keeps it in a private field.
        foreach (FieldInfo field in control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(string)))
            yield return (string)field.GetValue(control);
        foreach (Control child in control.Controls)
            foreach (string text in AllText(child))
                yield return text;
    }
}
