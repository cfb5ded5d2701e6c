/*
 * Builds a correction workbook in the temp folder with ClosedXML, runs the remove-record form's
 * optimize handler on it through reflection, and reopens the saved file to see which deductee rows
 * are left on the submitted sheet. Four placeholder sheets hold only their own names in A1. All
 * the data sits on the two deductee sheets: four submitted deductees of challan 1, and one
 * corrected row for deductee 3.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using RveRecrdNtExist;
using Xunit;

public class RemoveRecordTests
{
    // The correction workbook's optimize step keeps only the submitted deductees that are corrected,
    // also when a blank row stands under the submitted sheet's header.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OptimizeKeepsOnlyCorrectedSubmittedDeductees(bool blankRowUnderHeader)
    {
        string path = Path.Combine(Path.GetTempPath(), "optimize_" + Guid.NewGuid().ToString("N") + ".xlsx");
        using (var wb = new XLWorkbook())
        {
            foreach (string sheet in new[] { "Welcome", "Deductor", "Challan_Submitted", "Challan_Corrected" })
                wb.AddWorksheet(sheet).Cell(1, 1).Value = sheet;
            var submitted = wb.AddWorksheet("Deductee_Submitted");
            submitted.Cell(1, 1).Value = "Deductee Serial No";
            submitted.Cell(1, 2).Value = "Serial Number in Challan";
            submitted.Cell(1, 3).Value = "Name";
            // With the blank row, deductee i is written to row i + 2 instead of i + 1. For
            // example, deductee 1 lands in row 3 and not in row 2.
            int first = blankRowUnderHeader ? 3 : 2;
            for (int i = 1; i <= 4; i++)
            {
                submitted.Cell(i + first - 1, 1).Value = i.ToString();
                submitted.Cell(i + first - 1, 2).Value = "1";
                submitted.Cell(i + first - 1, 3).Value = "Deductee " + i;
            }
            var corrected = wb.AddWorksheet("Deductee_Corrected");
            corrected.Cell(1, 1).Value = "Mode";
            corrected.Cell(1, 2).Value = "Deductee Serial No";
            corrected.Cell(1, 3).Value = "Serial Number in Challan";
            // Only deductee 3 of challan 1 is marked as corrected, so it is the one submitted row
            // expected to survive.
            corrected.Cell(2, 1).Value = "Update";
            corrected.Cell(2, 2).Value = "3";
            corrected.Cell(2, 3).Value = "1";
            wb.SaveAs(path);
        }

        using (var form = new frmRemoveRecord())
        {
            ((System.Windows.Forms.TextBox)typeof(frmRemoveRecord).GetField("txtTdsFileName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = path;
            typeof(frmRemoveRecord).GetMethod("button3_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        using (var wb = new XLWorkbook(path))
        {
            // RowsUsed leaves out the empty row under the header. Skip(1) drops the header, and
            // column 3 holds the deductee name.
            var names = wb.Worksheet("Deductee_Submitted").RowsUsed().Skip(1).Select(r => r.Cell(3).GetString()).ToList();
            Assert.Equal(new[] { "Deductee 3" }, names);
        }
    }
}
