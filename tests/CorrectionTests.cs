using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using eTDSCorrection;
using Xunit;

// The Create Correction job of the correction utility: Correction.CreateCorrectionFile reads the
// correction workbook, validates it (errors go onto the workbook) and writes the correction text file.
public class CorrectionTests
{
    const string NoChange = "Correction can not be carried out,because no changes has been done..!";

    // The filed 26Q statement of the sample, with one corrected deductee record (or none).
    static string Workbook26Q(Action<IXLWorksheet> correct)
    {
        string path = CreateEtdsTests.CopyWorkbook("Form26Q_Correction_Sample.xlsx");
        using (var wb = new XLWorkbook(path))
        {
            var corrected = wb.Worksheet("Deductee_Corrected");
            corrected.Rows(2, corrected.LastRowUsed().RowNumber()).Clear();
            correct(corrected);
            wb.Save();
        }
        return path;
    }

    // The window's choices and its Create Correction button, as a user makes the file; then, with
    // the filed statement's file and the challans' CSI file given, its Validate button.
    static string[][] CreateCorrection(string form, string quarter, string workbook, string tdsFile = null, string csiFile = null)
    {
        using (var window = new Correction())
        {
            window.Show();
            Ui.Select(Ui.Get<System.Windows.Forms.ComboBox>(window, "cmbFY"), "2021-22");
            Ui.Select(Ui.Get<System.Windows.Forms.ComboBox>(window, "cmbFormNo"), form);
            Ui.Select(Ui.Get<System.Windows.Forms.ComboBox>(window, "cmbQuarter"), quarter);
            Ui.Get<System.Windows.Forms.TextBox>(window, "txtExcelFilePath").Text = workbook;
            var messages = Ui.Click(window, "btnCreateCorrection_Click");
            Assert.True(Ui.Get<System.Windows.Forms.Button>(window, "btnValidate").Enabled, string.Join(" | ", messages));
            if (tdsFile != null)
            {
                Ui.Get<System.Windows.Forms.TextBox>(window, "txtTdsFile").Text = tdsFile;
                Ui.Get<System.Windows.Forms.TextBox>(window, "txtCSIFile").Text = csiFile;
                messages = Ui.Click(window, "btnValidate_Click");
                Assert.StartsWith("Correction file validated", Ui.Get<System.Windows.Forms.Label>(window, "lblStatus").Text + string.Join(" | ", messages));
            }
        }
        string file = Path.Combine(CreateEtdsTests.AppPath, "CorrectionFiles", "202122", form, quarter, "Corr" + form.Substring(0, form.Length - 1) + quarter + ".txt");
        return File.ReadAllLines(file).Select(l => l.Split('^')).ToArray();
    }

    // Deductee 2 of challan 1 was filed with TDS 10000; the correction raises it to 12000.
    [Fact]
    public void ChangedDeducteeAmountGivesC3CorrectionFile()
    {
        string workbook = Workbook26Q(sheet =>
        {
            sheet.Cell(2, 1).Value = "Modify";
            sheet.Cell(2, 2).Value = 2;
            sheet.Cell(2, 3).Value = 1;
            sheet.Cell(2, 12).Value = 12000;
            sheet.Cell(2, 15).Value = 12000;
            sheet.Cell(2, 16).Value = 12000;
        });
        var lines = CreateCorrection("26Q", "Q3", workbook);

        Assert.Equal(new[] { "1", "2", "3", "4" }, lines.Select(l => l[0]));
        Assert.Equal(new[] { "FH", "BH", "CD", "DD" }, lines.Select(l => l[1]));
        Assert.Equal(18, lines[0].Length);                            // every field of the file header
        Assert.Equal("C", lines[0][3]);                               // upload type: correction
        Assert.Equal("1", lines[0][8]);                               // one batch
        Assert.Equal(new[] { "26Q", "C3", "1" }, new[] { lines[1][4], lines[1][5], lines[1][6] });
        Assert.Equal("MUMA12345B", lines[1][12]);
        Assert.Equal("1", lines[1][3]);                               // challans in the batch
        Assert.Equal("15000.00", lines[1][46]);                       // their deposits
        Assert.Equal("1", lines[2][3]);                               // challan 1 as filed
        Assert.Equal("1", lines[2][4]);                               // deductees of the challan in the file
        Assert.Equal("2000.00", lines[2][29]);                        // TDS of the challan's deductees: the change
        var deductee = lines[3];
        Assert.Equal(new[] { "1", "2", "U" }, new[] { deductee[3], deductee[4], deductee[5] });
        Assert.Equal("AABCT5678Q", deductee[9]);                      // unchanged cells keep the filed values
        Assert.Equal(new[] { "12000.00", "12000.00", "10000.00", "12000.00", "10000.00" }, new[] { deductee[13], deductee[16], deductee[17], deductee[18], deductee[19] });
    }

    [Fact]
    public void WorkbookWithoutChangesIsRefused()
    {
        string error;
        Assert.False(new Correction().CreateCorrectionFile("2021-22", "26Q", "Q3", Workbook26Q(sheet => { }), out error));
        Assert.Equal(NoChange, error);
    }

    // An invalid corrected value is marked on its row of Deductee_Corrected; no file is written.
    [Fact]
    public void InvalidCorrectedPanIsMarkedOnItsRow()
    {
        string workbook = Workbook26Q(sheet =>
        {
            sheet.Cell(2, 1).Value = "Modify";
            sheet.Cell(2, 2).Value = 1;
            sheet.Cell(2, 3).Value = 2;
            sheet.Cell(2, 6).Value = "BADPAN";
        });
        string error;
        Assert.False(new Correction().CreateCorrectionFile("2021-22", "26Q", "Q2", workbook, out error));
        Assert.Equal("Errors are marked in the excel file.", error);
        using (var wb = new XLWorkbook(workbook))
            Assert.Contains("Invalid PAN", wb.Worksheet("Deductee_Corrected").Cell(2, 24).GetString());
    }

    // The filed statement (its file header) and the CSI file with the given challans of the
    // samples (BSR^date^serial^minor head^amount), for the Validate button.
    static string[] FiledFiles(string form, params string[] challans)
    {
        string filed = Path.Combine(Path.GetTempPath(), "etds_filed_" + form + "3.tds");
        string csi = Path.Combine(Path.GetTempPath(), "etds_MUMA12345B_" + form + ".csi");
        File.WriteAllText(filed, "1^FH^NS1^R^31122021^1^D^MUMA12345B^1^eTdsWizard^^^^^^^^\n");
        File.WriteAllText(csi, "CSI^MUMA12345B^01102021^31122021\n" + string.Join("", challans.Select(c => "0510308^" + c + "\n")));
        return new[] { filed, csi };
    }

    static readonly DateTime From = new DateTime(2021, 4, 1), To = new DateTime(2022, 3, 31);

    // The 24Q Q4 sample with no deductee correction, the two filed employees on Salary_Submitted
    // and the given rows of Salary_Corrected.
    static string Workbook24QSalary(Action<IXLWorksheet> correct)
    {
        string path = CreateEtdsTests.CopyWorkbook("Form24Q_Correction_Sample.xlsx");
        using (var wb = new XLWorkbook(path))
        {
            wb.Worksheet("Deductee_Corrected").Row(2).Clear();
            FillRow(wb.Worksheet("Salary_Submitted"), 2, 1, "ABCPS1234K", "Suresh Patel", From, To, 1147500, 111280, "Y");
            FillRow(wb.Worksheet("Salary_Submitted"), 3, 2, "BCDPM4321R", "Meena Iyer", From, To, 847600, 64501, "Y");
            correct(wb.Worksheet("Salary_Corrected"));
            wb.Save();
        }
        return path;
    }

    static void FillRow(IXLWorksheet sheet, int row, params object[] values)
    {
        for (int i = 0; i < values.Length; i++)
            sheet.Cell(row, 1 + i).Value = values[i];
    }

    // A corrected challan row of Challan_Corrected: mode, challan, TDS, surcharge, cess, interest,
    // fee, others, then the filed BSR code, date, serial, minor head, book entry, NIL and total.
    static void CorrectChallan(IXLWorksheet deducteeSheet, int challan, double[] amounts, DateTime date, string serial, double total)
    {
        var sheet = deducteeSheet.Worksheet.Workbook.Worksheet("Challan_Corrected");
        sheet.Cell(2, 1).Value = "Modify";
        sheet.Cell(2, 2).Value = challan;
        for (int i = 0; i < amounts.Length; i++)
            sheet.Cell(2, 3 + i).Value = amounts[i];
        sheet.Cell(2, 10).Value = "0510308";
        sheet.Cell(2, 11).Value = date;
        sheet.Cell(2, 12).Value = serial;
        sheet.Cell(2, 13).Value = "200";
        sheet.Cell(2, 14).Value = "N";
        sheet.Cell(2, 15).Value = "N";
        sheet.Cell(2, 16).Value = total;
    }

    [Fact]
    public void Sample24QGivesC3CorrectionFile()
    {
        string[] filed = FiledFiles("24Q", "07112021^00123^0021^200^12480.00");
        var lines = CreateCorrection("24Q", "Q3", CreateEtdsTests.CopyWorkbook("Form24Q_Correction_Sample.xlsx"), filed[0], filed[1]);
        Assert.Equal(new[] { "FH", "BH", "CD", "DD" }, lines.Select(l => l[1]));
        Assert.Equal(new[] { "24Q", "C3" }, new[] { lines[1][4], lines[1][5] });
        Assert.Equal(new[] { "1", "1", "U", "5600.00", "7280.00" }, new[] { lines[3][3], lines[3][4], lines[3][5], lines[3][13], lines[3][17] });
    }

    // A deductee added to challan 2, which is filed unchanged, while challan 1 is corrected (100
    // of its TDS was interest): a C2 batch and a C3 batch, numbered in turn, with their challan
    // counts and deposits and the challan's count of deductees; the Validate button passes it.
    [Fact]
    public void DeducteeAddedToUnchangedChallanGetsCountsAndBatchNumbers()
    {
        string workbook = Workbook26Q(sheet =>
        {
            CorrectChallan(sheet, 1, new double[] { 14900, 0, 0, 100, 0, 0 }, new DateTime(2021, 11, 7), "00123", 15000);
            FillRow(sheet, 2, "Add", 2, 2, "94C", "02", "DEFPK1234L", "", "Kiran Rao", 50000, new DateTime(2021, 11, 5), new DateTime(2021, 11, 5), 500, 0, 0, 500, 500, 1);
        });
        string[] filed = FiledFiles("26Q", "07112021^00123^0021^200^15000.00", "07122021^00456^0021^200^6000.00");
        var lines = CreateCorrection("26Q", "Q3", workbook, filed[0], filed[1]);

        Assert.Equal(new[] { "FH", "BH", "CD", "BH", "CD", "DD" }, lines.Select(l => l[1]));
        Assert.Equal("2", lines[0][8]);
        var batches = lines.Where(l => l[1] == "BH").ToArray();
        Assert.Equal(new[] { "1^C2^1^15000.00", "2^C3^1^0.00" }, batches.Select(l => string.Join("^", l[2], l[5], l[3], l[46])));
        Assert.Equal(new[] { "2", "2", "1" }, new[] { lines[4][2], lines[4][3], lines[4][4] });   // challan 2 in batch 2, one deductee
        Assert.Equal(new[] { "2", "2", "2", "A" }, new[] { lines[5][2], lines[5][3], lines[5][4], lines[5][5] });
    }

    // Challan 1 corrected (100 of its TDS was "others") together with its own deductee 1.
    [Fact]
    public void ChallanCorrectedWithItsOwnDeducteeGivesOneC3Batch()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form24Q_Correction_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            CorrectChallan(wb.Worksheet("Deductee_Corrected"), 1, new double[] { 11900, 0, 480, 0, 0, 100 }, new DateTime(2021, 11, 7), "00123", 12480);
            wb.Save();
        }
        string[] filed = FiledFiles("24Q", "07112021^00123^0021^200^12480.00");
        var lines = CreateCorrection("24Q", "Q3", workbook, filed[0], filed[1]);

        Assert.Equal(new[] { "FH", "BH", "CD", "DD" }, lines.Select(l => l[1]));
        Assert.Equal(new[] { "1", "C3", "1", "12480.00" }, new[] { lines[1][2], lines[1][5], lines[1][3], lines[1][46] });
        Assert.Equal(new[] { "1", "1", "1" }, new[] { lines[2][2], lines[2][3], lines[2][4] });
        Assert.Equal(new[] { "11900.00", "480.00", "100.00" }, new[] { lines[2][21], lines[2][23], lines[2][25] });
        Assert.Equal(new[] { "1", "1", "U", "5600.00" }, new[] { lines[3][3], lines[3][4], lines[3][5], lines[3][13] });
    }

    // The salary records of a 24Q Q4 statement: employee 2's record deleted, employee 1's record
    // changed (its filed record deleted and the corrected one added under the next serial number,
    // as a C4 batch changes salary records) and a new employee added. The C4 batch carries the
    // SD records, numbered after the batch before it, and the total of their gross total income,
    // deleted and added records alike; the Validate button passes the file.
    [Fact]
    public void SalaryRecordsChangedAddedAndDeletedGiveC4Batch()
    {
        string workbook = Workbook24QSalary(corrected =>
        {
            FillRow(corrected, 2, "Delete", 1);
            FillRow(corrected, 3, "Delete", 2);
            FillRow(corrected, 4, "Add", 3, "ABCPS1234K", "Suresh Patel", From, To, 1200000, 120000);
            FillRow(corrected, 5, "Add", 4, "CDEPR5678T", "Rahul Verma", From, To, 700000, 30000);
        });
        string[] filed = FiledFiles("24Q");
        var lines = CreateCorrection("24Q", "Q4", workbook, filed[0], filed[1]);

        var batch = lines.Single(l => l[1] == "BH" && l[5] == "C4");
        Assert.Equal(lines.Count(l => l[1] == "BH").ToString(), batch[2]);     // the last batch
        Assert.Equal("4", batch[48]);                                           // its salary records
        Assert.Equal("3895100.00", batch[49]);                                  // their gross total income
        var salary = lines.SkipWhile(l => l != batch).Skip(1).ToArray();
        Assert.Equal(new[] { "SD", "SD", "SD", "SD" }, salary.Select(l => l[1]));
        Assert.All(salary, l => Assert.Equal(batch[2], l[2]));
        Assert.Equal(new[] { "1^D^ABCPS1234K", "2^D^BCDPM4321R", "3^A^ABCPS1234K", "4^A^CDEPR5678T" }, salary.Select(l => string.Join("^", l[5], l[4], l[6])));
        Assert.Equal(new[] { "1147500.00", "847600.00", "1200000.00", "700000.00" }, salary.Select(l => l[32]));
    }

    // Only a new employee added: the C4 batch's gross total income is that of the added record.
    [Fact]
    public void AddedSalaryRecordAloneGivesItsGrossTotalIncome()
    {
        string workbook = Workbook24QSalary(corrected => FillRow(corrected, 2, "Add", 3, "CDEPR5678T", "Rahul Verma", From, To, 700000, 30000));
        var batch = CreateCorrection("24Q", "Q4", workbook).Single(l => l[1] == "BH" && l[5] == "C4");
        Assert.Equal(new[] { "1", "700000.00" }, new[] { batch[48], batch[49] });
    }

    // An added employee with a short PAN is marked on its row of Salary_Corrected; no file is written.
    [Fact]
    public void InvalidAddedSalaryPanIsMarkedOnItsRow()
    {
        string workbook = Workbook24QSalary(corrected => FillRow(corrected, 2, "Add", 3, "EFGPD234", "Anita Desai", From, To, 650000, 25000));
        string file = Path.Combine(CreateEtdsTests.AppPath, "CorrectionFiles", "202122", "24Q", "Q4", "Corr24Q4.txt");
        File.Delete(file);
        string error;
        Assert.False(new Correction().CreateCorrectionFile("2021-22", "24Q", "Q4", workbook, out error));
        Assert.Equal("Errors are marked in the excel file.", error);
        Assert.False(File.Exists(file));
        using (var wb = new XLWorkbook(workbook))
            Assert.Contains("Invalid PAN", wb.Worksheet("Salary_Corrected").Cell(2, 9).GetString());
    }

    // No salary record was filed, so deleting employee 1's record (beside the sample's deductee
    // correction) is an invalid record: listed in InvalidRecord.txt, and no file is written.
    [Fact]
    public void DeletingSalaryRecordThatWasNeverFiledIsRefused()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form24Q_Correction_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            FillRow(wb.Worksheet("Salary_Corrected"), 2, "Delete", 1, "ABCPS1234K", "Suresh Patel", From, To, 1147500, 111280);
            wb.Save();
        }
        string error;
        Assert.False(new Correction().CreateCorrectionFile("2021-22", "24Q", "Q4", workbook, out error), error);
        Assert.Contains("{ SalaryCount = 1 }", File.ReadAllText(Path.Combine(CreateEtdsTests.AppPath, "InvalidRecord.txt")));
    }

    // Challan_Submitted lists the filed challans as 2, then 1. Challan 2 was filed, so its
    // correction (100 of its TDS was interest) needs no Add and the correction file is written.
    [Fact]
    public void ChallanCorrectedWhenFiledChallansAreNotInNumberOrder()
    {
        string workbook = Workbook26Q(sheet =>
        {
            var filed = sheet.Worksheet.Workbook.Worksheet("Challan_Submitted");
            filed.Row(3).CopyTo(filed.Row(4));
            filed.Row(2).CopyTo(filed.Row(3));
            filed.Row(4).CopyTo(filed.Row(2));
            filed.Row(4).Clear();
            CorrectChallan(sheet, 2, new double[] { 5900, 0, 0, 100, 0, 0 }, new DateTime(2021, 12, 7), "00456", 6000);
            FillRow(sheet, 2, "Modify", 1, 2, "4IB", "02", "BCDPM4321R", "", "Meena Iyer", 60000, new DateTime(2021, 11, 1), new DateTime(2021, 11, 1), 5900, 0, 0, 5900, 5900, 10);
        });
        var lines = CreateCorrection("26Q", "Q3", workbook);

        var challan = lines.Single(l => l[1] == "CD");
        Assert.Equal(new[] { "2", "5900.00", "100.00" }, new[] { challan[3], challan[21], challan[24] });
    }

    // Ten employees were filed; deleting the tenth's salary record needs no Add, as deleting the
    // second's does: the filed maximum is 10, not "9".
    [Fact]
    public void SalaryRecordOfTheTenthFiledEmployeeIsDeleted()
    {
        string workbook = CreateEtdsTests.CopyWorkbook("Form24Q_Correction_Sample.xlsx");
        using (var wb = new XLWorkbook(workbook))
        {
            for (int employee = 1; employee <= 10; employee++)
                FillRow(wb.Worksheet("Salary_Submitted"), employee + 1, employee, "CDEPR5678T", "Rahul Verma", From, To, 700000, 30000, "Y");
            FillRow(wb.Worksheet("Salary_Corrected"), 2, "Delete", 10);
            wb.Save();
        }
        var lines = CreateCorrection("24Q", "Q4", workbook);

        var salary = lines.Single(l => l[1] == "SD");
        Assert.Equal(new[] { "10", "D", "700000.00" }, new[] { salary[5], salary[4], salary[32] });
    }

    // Employee 1's number is taken in mode A (so its filed details are not copied), and the
    // records of filed employees 2 and 3 are deleted: each deletion carries its own filed details.
    [Fact]
    public void SalaryDeletionsAfterModeARowKeepTheirOwnFiledDetails()
    {
        string workbook = Workbook24QSalary(corrected =>
        {
            FillRow(corrected.Workbook.Worksheet("Salary_Submitted"), 4, 3, "CDEPR5678T", "Rahul Verma", From, To, 700000, 30000, "Y");
            FillRow(corrected, 2, "A", 1, "ABCPS1234K", "Suresh Patel", From, To, 1147500, 111280);
            FillRow(corrected, 3, "Delete", 2);
            FillRow(corrected, 4, "Delete", 3);
        });
        var lines = CreateCorrection("24Q", "Q4", workbook);

        Assert.Equal(new[] { "2^D^BCDPM4321R^847600.00", "3^D^CDEPR5678T^700000.00" }, lines.Where(l => l[1] == "SD").Select(l => string.Join("^", l[5], l[4], l[6], l[32])));
    }

    // Deductee 1 of challan 1 deleted and added again with TDS 4000, while deductee 2 of the same
    // challan has its PAN updated: a C5 batch for the PAN update and a C3 batch for the two lines
    // of deductee 1.
    [Fact]
    public void DeducteeReplacedBesidePanUpdateGivesC5AndC3Batches()
    {
        var paid1 = new DateTime(2021, 10, 15);
        var paid2 = new DateTime(2021, 10, 20);
        string workbook = Workbook26Q(sheet =>
        {
            FillRow(sheet, 2, "Delete", 1, 1, "94C", "02", "ABCPS1234K", "", "Suresh Patel", 500000, paid1, paid1, 5000, 0, 0, 5000, 5000, 1);
            FillRow(sheet, 3, "Add", 1, 1, "94C", "02", "ABCPS1234K", "", "Suresh Patel", 400000, paid1, paid1, 4000, 0, 0, 4000, 4000, 1);
            FillRow(sheet, 4, "PAN_Update", 2, 1, "4JB", "01", "AABCT9999Q", "", "TechServe Solutions Private Limited", 100000, paid2, paid2, 10000, 0, 0, 10000, 10000, 10, "", "", "", "", "", "AABCT5678Q");
        });
        var lines = CreateCorrection("26Q", "Q3", workbook);

        Assert.Equal(new[] { "FH", "BH", "CD", "DD", "BH", "CD", "DD", "DD" }, lines.Select(l => l[1]));
        Assert.Equal(new[] { "C5", "C3" }, lines.Where(l => l[1] == "BH").Select(l => l[5]));
        Assert.Equal(new[] { "2", "AABCT9999Q" }, new[] { lines[3][4], lines[3][9] });     // the updated PAN
        Assert.Equal(new[] { "1^A^ABCPS1234K^4000.00", "1^U^ABCPS1234K^0.00" }, lines.Skip(6).Select(l => string.Join("^", l[4], l[5], l[9], l[13])));
    }
}
