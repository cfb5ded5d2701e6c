/*
 * Fills one column of a schema row from a configuration row whose DefaultValue holds a
 * placeholder, and then numbers child rows serially under their parents. ComputeData reads the
 * column, sheet, format and formula settings and writes the resolved value into schemaTableRow.
 * For formulas it starts Excel once through the ref parameters, so the caller can reuse the same
 * Application, Workbook and Worksheet across calls. Each formula is evaluated in a worksheet cell
 * at the intFormulaRowNo and intFormulaColNo fields, and the result is shaped by FormattingData.
 */
using Excel;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        #region Common Variables

        eTDSWizard.InitialLoadConfigFile.LoadConfigFiles loadConfigFiles = new InitialLoadConfigFile.LoadConfigFiles();
        eTDSWizard.InitialLoadConfigFile.CommonModule commonModule = new InitialLoadConfigFile.CommonModule();
        private Hashtable htSheetLastCol = new Hashtable();
        private Hashtable htSheetStartCol = new Hashtable();
        private Hashtable htSheetType = new Hashtable();
        #endregion

        #region Compute Data
        /// <summary>
        /// Errors surface as exceptions; strErrorMessage is only cleared here.
        /// </summary>
        private void ComputeData(DataRow row, ref DataRow schemaTableRow, ref DataSet dsSchemaTable, Hashtable htSheetStartRow, string table, string selectedFormNo, string selectedQuarter, string selectedYear, string excelPath,ref Excel.Application excelApp,ref Excel.Workbook excelWorkbook, ref Excel.Worksheet excelWorksheet, out string strErrorMessage)
        {
            #region Declaration
            string colName = row["Column"].ToString();
            string sheetName = row["SheetName"].ToString();
            string txtRowNo = row["RowNo"].ToString();
            string txtColNo = row["ColNo"].ToString();
            // Formula = “Sum(I@Row:J@Row)”
            string formula = "";
            string formateType = "";
            string split = "";
            string format = "";
            strErrorMessage = "";
            int sNo = 1;
            bool blExecuteFormula = false;

            // Config tables need not have these optional columns, and reading a missing column
            // would throw, so each one is read only when it exists.
            if (row.Table.Columns.Contains("FormateType"))
                formateType = row["FormateType"].ToString();
            if (row.Table.Columns.Contains("Split"))
                split = row["Split"].ToString();
            if (row.Table.Columns.Contains("Format"))
                format = row["Format"].ToString();
            if (row.Table.Columns.Contains("Formula"))
                formula = "=" + row["Formula"].ToString();

            // Without a sheet name, @Row resolves to 1. With one, the sheet must have an entry in
            // htSheetStartRow, or the parse fails.
            int intRow = 1;
            if (!string.IsNullOrEmpty(sheetName))
                intRow = int.Parse(htSheetStartRow[sheetName].ToString());
            #endregion
            string DefaultValue = row["DefaultValue"].ToString();

            #region Default Value
            if (DefaultValue != null)
            {
                switch (DefaultValue)
                {
                    case "@TodaysDate":
                        // In .NET format strings lowercase mm means minutes. Both the local value
                        // and the config row are switched to MM, so this call and any later read
                        // of the row use months.
                        if (format == "ddmmyyyy")
                        {
                            row["Format"] = "ddMMyyyy";
                            format = "ddMMyyyy";
                        }
                        schemaTableRow[colName] = DateTime.Now.Date.ToString(format);
                        break;
                    case "@FormNo":
                        schemaTableRow[colName] = selectedFormNo;
                        break;
                    case "@Quarter":
                        schemaTableRow[colName] = selectedQuarter;
                        break;
                    case "@FinancialYear":
                        // Joins the two halves of the year text and drops the dash, so "7-8" gives
                        // "78".
                        schemaTableRow[colName] = selectedYear.Split('-').First().Trim() + selectedYear.Split('-').Last().Trim();
                        break;
                    case "@AssessmentYear":
                        // Adds one to each half before joining, so "7-8" gives "89". Each half
                        // must parse as an integer.
                        schemaTableRow[colName] = (int.Parse(selectedYear.Split('-').First().Trim()) + 1).ToString() + (int.Parse(selectedYear.Split('-').Last().Trim()) + 1).ToString();
                        break;
                    case "@DedSrNoChallanBased":
                        break;
                    case "@LineNo":
                        // Writes the row's position in its table, counting from 1, so successive
                        // rows are numbered in sequence.
                        int lineRowIndex = schemaTableRow.Table.Rows.IndexOf(schemaTableRow);
                        sNo = lineRowIndex >= 0 ? lineRowIndex + 1 : schemaTableRow.Table.Rows.Count + 1;
                        schemaTableRow[colName] = sNo;
                        sNo++;
                        break;
                    case "@Formula":
                        #region Excel
                        // Excel is created only on the first formula. Later calls receive the
                        // objects back through the ref parameters.
                        if (excelApp == null)
                            CreateExcelObject(excelPath, ref excelApp, ref excelWorkbook, ref excelWorksheet);
                        #endregion
                        #region Excel Function Compute
                        blExecuteFormula = true;

                        #region Formula Compute
                        // Example: "Sum(I@Row:J@Row)" with a sheet start row of 5 becomes
                        // "=Sum(I5:J5)".
                        if (formula.Contains("@Row"))
                            formula = formula.Replace("@Row", intRow.ToString());
                        else
                            formula = formula;

                        if (formula.Contains("@FinYear"))
                            formula = formula.Replace("@FinYear", selectedYear);

                        if (formula.Contains("@FormNo"))
                            formula = formula.Replace("@FormNo", selectedFormNo);

                        if (formula.Contains("@Quarter"))
                            formula = formula.Replace("@Quarter", selectedQuarter);

                        // These counts are the rows already loaded into the dataset. The result
                        // therefore depends on the ChallanDetails and DeducteeDetails tables being
                        // filled before this column.
                        if (formula.Contains("@ChallanCount"))
                            formula = formula.Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());

                        if (formula.Contains("@DeducteeCount"))
                            formula = formula.Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());

                        if (formula.Contains("@TodaysDate"))
                        {
                            // ToShortDateString follows the current culture, so the text placed in
                            // the formula varies with regional settings.
                            string dateValue = DateTime.Today.Date.ToShortDateString();
                            formula = formula.Replace("@TodaysDate", dateValue);
                        }
                        #endregion

                        // One worksheet cell is reused for every formula. Calculate forces
                        // evaluation before the value is read, and a cell with no value makes
                        // ToString throw.
                        excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Formula = formula;
                        excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Calculate();
                        schemaTableRow[colName] = FormattingData(excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Value.ToString(), formateType, format, split);
                        #endregion
                        break;
                    default:
                        break;
                }
            }
            #endregion
            // This runs after the switch and walks every parent row, numbering the matching rows
            // of this table from 1 upward.
            if (row["DefaultValue"].ToString() == "@SrNoParentBased")
            {
                for (int j = 0; j <= dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows.Count - 1; j++)
                {
                    string ParentKey = dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows[j][row["ParentKey"].ToString()].ToString();
                    var ChildView = new DataView(dsSchemaTable.Tables[table]);
                    try
                    {
                        // Doubling single quotes escapes them inside the RowFilter string literal,
                        // so keys that contain quotes still match.
                        ChildView.RowFilter = row["ChildKey"].ToString() + " = '" + ParentKey.Replace("'", "''") + "'";

                        int v = 0;
                        if (table.Contains("#"))
                        {
                            string strTableName = table.Replace("#", "");
                            // The number of '#' characters is the multiplier. For "T##" with 3
                            // matching rows in "T", v starts at 6 and the first child gets 7.
                            int multiplier = table.Length - strTableName.Length; //Replace '#' Table Length to multiple records
                            var ChildViewHash = new DataView(dsSchemaTable.Tables[strTableName]);
                            try
                            {
                                ChildViewHash.RowFilter = row["ChildKey"].ToString() + " = '" + ParentKey.Replace("'", "''") + "'";
                                v = ChildViewHash.Count * multiplier;
                            }
                            finally
                            {
                                ((IDisposable)ChildViewHash).Dispose();
                            }
                        }

                        for (int k = 0; k <= ChildView.Count - 1; k++)
                        {
                            v = v + 1;
                            // Setting the value through the DataRowView writes straight into the
                            // underlying table row.
                            ChildView[k][colName] = v;
                        }
                        ChildView.RowFilter = "";
                    }
                    finally
                    {
                        ((IDisposable)ChildView).Dispose();
                    }
                }
            }
        }
        #endregion
    }
}
