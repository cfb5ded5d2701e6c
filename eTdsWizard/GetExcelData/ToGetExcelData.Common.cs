/*
 * Fills schema-table values from Excel mapping rows. ComputeData reads one mapping row and sets
 * one column of a schema-table row in one of three ways: from a token such as @FormNo or
 * @FinancialYear, from a formula worked out in a live Excel worksheet, or by numbering child rows
 * under each parent key. CreateExcelObject builds the Excel objects only on the first formula and
 * hands them back through ref parameters, so later calls reuse them. FormattingData tidies each
 * formula result. The small Update methods write the shared colname, intIndex and strColumnValue
 * fields into a row, so those fields must be set before each call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;
using System.Collections;
using System.Globalization;
using eTDSWizard.InitialLoadConfigFile;

namespace eTDSWizard.GetExcelData
{
    /*********************************************************
     *       Excel to Schema Xsd
     *********************************************************/
    public partial class ToGetExcelData
    {

        LoadConfigFiles loadConfigFiles = new LoadConfigFiles();
        CommonModule commonModule = new CommonModule();

        Hashtable htSheetLastCol = new Hashtable();
        Hashtable htSheetStartCol = new Hashtable();
        Hashtable htSheetType = new Hashtable();
        bool IsACEDriver = false;
        string Provider = "Microsoft.Jet.OLEDB.4.0";
        /// <summary>
        /// This is the column the Update methods write. ComputeData declares its own local colname,
        /// which hides this field inside it.
        /// </summary>
        string colname = string.Empty;
        /// <summary>
        /// UpdateColumnWithNextIndex moves this counter forward, and UpdateColumnWithCurrentIndex
        /// reads it without changing it. Starting from 0, three next-index calls write 1, 2 and 3,
        /// and a current-index call after them writes 3.
        /// </summary>
        int intIndex = 0;
        string strColumnValue = "";
        Cls_Memory oCls_Memory = new Cls_Memory();

        void UpdateColumnWithNextIndex(Tuple<DataRow> tuple)
        {
            // The increment comes first, so the first call writes 1, not 0.
            tuple.Item1[colname] = ++intIndex;

        }

        private void UpdateNullRow(Tuple<DataRow> tuple)
        {

            try
            {
                tuple.Item1["NotNullRow"] = "Y";
            }
            catch (OutOfMemoryException)
            {
                // On OutOfMemoryException the flag stays unset, the memory flush runs and the row
                // is left as it was.
                oCls_Memory.flush_memory();
            }
        }

        private void UpdateColumnWithCurrentIndex(Tuple<DataRow> tuple)
        {

            tuple.Item1[colname] = intIndex;

        }

        private void UpdateColumnWithValue(Tuple<DataRow> tuple)
        {

            tuple.Item1[colname] = strColumnValue;

        }

        private void CreateExcelObject(string excelPath, ref Excel.Application excelApp, ref Excel.Workbook excelWorkbook, ref Excel.Worksheet excelWorksheet, ref bool blnErrMsgProtected)
        {
            try
            {
                // The two commonModule calls sit on either side of creating the Excel instance;
                // keep them in that order around it.
                commonModule.StoreExcelProcess();
                excelApp = new Excel.Application();
                commonModule.GetExcelProcess();
                excelWorkbook = excelApp.Workbooks.Open(excelPath, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // strFormulaSheetName must name a sheet in the workbook. Otherwise this lookup
                // throws and the catch below rethrows.
                excelWorksheet = (Excel.Worksheet)excelWorkbook.Sheets[strFormulaSheetName];
                excelWorksheet.Unprotect(strPassword);
            }
            catch (Exception xc)
            {
                // Only this exact Office message sets the flag. Any other failure leaves it false.
                // The failure is then passed on, so no caller goes on with an unset workbook or
                // worksheet.
                if (xc.Message.Contains("Office has detected a problem with this file. To help protect your computer this file cannot be opened."))
                {
                    blnErrMsgProtected = true;
                }
                else
                {
                    blnErrMsgProtected = false;
                }
                throw;
            }
        }

        private String FormattingData(string value, string formateType, string formatValue, string strsplit)
        {
            // Null or empty input returns "" before any other step runs.
            if (String.IsNullOrEmpty(value)) return value = "";
            if (!string.IsNullOrEmpty(strsplit))
            {
                // strsplit takes the form "<char>~<index>". For example, "-~1" applied to "AB-CD"
                // gives "CD". The part before '~' must be exactly one character for
                // Convert.ToChar, and a value without that character is kept whole.
                if (strsplit.Contains("~"))
                {
                    string[] s1 = strsplit.Split('~');
                    if (s1.Length > 0)
                    {
                        if (value.Contains(Convert.ToChar(s1[0])))
                        {
                            string[] s2 = value.Split(Convert.ToChar(s1[0]));
                            if (s2.Length > 0)
                            {
                                value = s2[Convert.ToInt32(s1[1])];
                            }
                        }
                    }
                }
            }
            // This test ignores case, but the Amount and Rate test below needs an exact match.
            if (formateType.ToUpper() == "DATE")
            {
                value = value.Trim();
                if (value != "")
                {
                    DateTime d1;
                    Boolean checkdate = DateTime.TryParse(value, out d1);
                    if (checkdate)
                    {
                        // A parsable date that contains a dot comes back trimmed but otherwise
                        // unchanged.
                        if (value.Contains("."))
                        {
                            return value;
                        }
                        else
                        {
                            // Dates shorter than 10 characters stay as trimmed text. Trace:
                            // "05/04/2023" parses under the current culture and is rewritten as
                            // "5/4/2023". That matches "d/M/yyyy" and comes out as "05042023".
                            // Whether the source meant day or month first depends on the culture
                            // that TryParse uses.
                            if (value.Length >= 10)
                            {
                                value = Convert.ToDateTime(value).ToString("d/M/yyyy", CultureInfo.InvariantCulture);
                                string[] formats = { "d/M/yyyy", "d/M/yyyy hh:mm:ss tt", "d/M/yyyy hh:mm:ss", "M/d/yyyy", "M/d/yyyy hh:mm:ss tt", "M/d/yyyy hh:mm:ss", "d-M-yyyy", "d-M-yyyy hh:mm:ss tt", "d-M-yyyy hh:mm:ss", "M-d-yyyy", "M-d-yyyy hh:mm:ss tt", "M-d-yyyy hh:mm:ss" };
                                value = DateTime.ParseExact(value, formats, CultureInfo.InvariantCulture, DateTimeStyles.None).ToString("ddMMyyyy");
                            }
                        }
                    }
                }
            }
            if (formateType == "Amount" || formateType == "Rate")
            {
                double d;
                // Values that are not numbers skip formatting. With formatValue "#.00", 0.5 gives
                // ".50", and the check below turns it into "0.50".
                if (double.TryParse(value, out d))
                {
                    value = String.Format("{0:" + formatValue + "}", d);
                    if (value.Substring(0, 1) == ".")
                    {
                        value = "0" + value;
                    }
                }
                if (value == ".00" && formateType == "Amount")
                {
                    value = "0.00";
                }
            }
            return value;
        }

        private Hashtable UpdateReferenceVariable(DataSet dsAllSheet, DataTable dtExcelMapConfig, string strFormNo)
        {
            Hashtable htRef = new Hashtable();
            DataTable dtRef;
            // Without a ReferenceVariable column, the result is an empty table.
            if (!dtExcelMapConfig.Columns.Contains("ReferenceVariable")) return htRef;
            try
            {
                // CopyToDataTable throws InvalidOperationException when no row matches. That case
                // shows the stack trace and returns the empty table.
                dtRef = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("ReferenceVariable") != "" && s.Field<string>("ReferenceVariable") != null && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show(ex.StackTrace);
                return htRef;
            }
            for (int i = 0; i <= dtRef.Rows.Count - 1; i++)
            {
                // Each key maps to the named column of row 0 in the named sheet table. A repeated
                // ReferenceVariable makes Add throw, and the table needs at least one row.
                htRef.Add(dtRef.Rows[i]["ReferenceVariable"].ToString(), dsAllSheet.Tables[dtRef.Rows[i]["TableName"].ToString()].Rows[0][dtRef.Rows[i]["Column"].ToString()].ToString());
            }
            return htRef;
        }

        private void ComputeData(DataRow row, ref DataRow schemaTableRow, ref DataSet dsSchemaTable, Hashtable htSheetStartRow, string table, string selectedFormNo, string selectedQuarter, string selectedYear, string excelPath, ref Excel.Application excelApp, ref Excel.Workbook excelWorkbook, ref Excel.Worksheet excelWorksheet, out string strErrorMessage)
        {
            Boolean blnErrMsgProtected = false;
            string colname = row["Column"].ToString();
            string sheetname = row["SheetName"].ToString();
            string rowno = row["RowNo"].ToString();
            string colno = row["ColNo"].ToString();
            string strFormula = "";
            string strFormat = "";
            string strSplit = "";
            string strFormateType = "";
            strErrorMessage = "";
            int intLnNo = 1;
            Boolean blnValue = false;

            if (row.Table.Columns.Contains("FormateType")) strFormateType = row["FormateType"].ToString();
            if (row.Table.Columns.Contains("Split")) strSplit = row["Split"].ToString();
            if (row.Table.Columns.Contains("Format")) strFormat = row["Format"].ToString();
            // The "=" prefix makes Excel treat the text written to the cell as a formula.
            if (row.Table.Columns.Contains("Formula")) strFormula = "=" + row["Formula"].ToString();

            int intMultiple = 1;
            // sheetname must be a key in htSheetStartRow. Its start row is what replaces @Row in
            // formulas.
            if (!string.IsNullOrEmpty(sheetname)) intMultiple = int.Parse(htSheetStartRow[sheetname].ToString());

            switch (row["DefaultValue"].ToString())
            {
                case "@TodaysDate":
                    // In .NET formats, "mm" means minutes. The corrected format is also written
                    // back to the mapping row, so later reads of that row see it.
                    if (strFormat == "ddmmyyyy") { strFormat = "ddMMyyyy"; row["Format"] = "ddMMyyyy"; }
                    schemaTableRow[colname] = DateTime.Now.Date.ToString(strFormat);
                    break;
                case "@FormNo":
                    schemaTableRow[colname] = selectedFormNo;
                    break;
                case "@Quarter":
                    schemaTableRow[colname] = selectedQuarter;
                    break;
                case "@FinancialYear":
                    // "2023-24" becomes "202324".
                    schemaTableRow[colname] = selectedYear.Split('-').First().Trim() + selectedYear.Split('-').Last().Trim();
                    break;
                case "@AssessmentYear":
                    // Adds one to each part, so "2023-24" becomes "202425". Both parts must parse
                    // as integers.
                    schemaTableRow[colname] = (int.Parse(selectedYear.Split('-').First().Trim()) + 1).ToString() + (int.Parse(selectedYear.Split('-').Last().Trim()) + 1).ToString();
                    break;
                case "@DedSrNoChallanBased":
                    break;
                case "@LineNo":
                    schemaTableRow[colname] = intLnNo;
                    intLnNo = intLnNo + 1;
                    break;
                case "@Formula":
                    // Excel starts only for the first formula. The objects come back through ref,
                    // so the caller reuses them on later calls.
                    if (excelApp == null)
                    {
                        CreateExcelObject(excelPath, ref excelApp, ref excelWorkbook, ref excelWorksheet, ref blnErrMsgProtected);
                    }
                    blnValue = true;
                    string strrow;
                    // With Formula "SUM(A@Row:C@Row)" and start row 5, this gives "=SUM(A5:C5)".
                    if (strFormula.Contains("@Row"))
                        strrow = strFormula.Replace("@Row", (intMultiple).ToString());
                    else
                        strrow = strFormula;

                    if (strrow.Contains("@FinYear")) strrow = strrow.Replace("@FinYear", selectedYear);
                    if (strrow.Contains("@FormNo")) strrow = strrow.Replace("@FormNo", selectedFormNo);
                    if (strrow.Contains("@Quarter")) strrow = strrow.Replace("@Quarter", selectedQuarter);
                    // The counts are taken when this call runs, so ChallanDetails and
                    // DeducteeDetails must exist and be filled before any formula uses them.
                    if (strrow.Contains("@ChallanCount")) strrow = strrow.Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                    if (strrow.Contains("@DeducteeCount")) strrow = strrow.Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());
                    if (strrow.Contains("@TodaysDate"))
                    {
                        string strToday = DateTime.Today.Date.ToShortDateString();
                        strrow = strrow.Replace("@TodaysDate", strToday);
                    }
                    // Every formula shares one scratch cell. Each call writes it, calculates it
                    // and reads it back, and the next formula overwrites it.
                    excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Formula = strrow;
                    excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Calculate();
                    schemaTableRow[colname] = FormattingData(excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo].Value.ToString(), strFormateType, strFormat, strSplit);
                    break;
            }
            // This runs apart from the switch above and numbers the child rows of every parent
            // row.
            if (row["DefaultValue"].ToString() == "@SrNoParentBased")
            {
                for (int i = 0; i <= dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows.Count - 1; i++)
                {
                    string strPK = dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows[i][row["ParentKey"].ToString()].ToString();
                    using (DataView dvChallanChild = new DataView(dsSchemaTable.Tables[table]))
                    {
                        // Single quotes in the key are doubled, so a key with an apostrophe stays
                        // a valid RowFilter literal.
                        dvChallanChild.RowFilter = row["ChildKey"].ToString() + " = '" + strPK.Replace("'", "''") + "'";
                        Int32 intnxtSrNo = 0;
                        //For Computing SrNo for ChallanSWorm CW , CW#1 , CW#2
                        if (table.Contains("#"))
                        {
                            string strActualTableName = table.Replace("#", "");
                            // The number of '#' characters gives the copy number. For example,
                            // "CW##" has base table "CW" and version 2.
                            Int32 intVersion = table.Length - strActualTableName.Length;
                            using (DataView dvmainChild = new DataView(dsSchemaTable.Tables[strActualTableName]))   // ,CW#, CW#1 , CW#2
                            {
                                dvmainChild.RowFilter = row["ChildKey"].ToString() + " = '" + strPK.Replace("'", "''") + "'";
                                // If the base table holds 3 rows for this key, numbering in "CW##"
                                // starts after 3 × 2 = 6, giving 7, 8 and so on.
                                intnxtSrNo = dvmainChild.Count * intVersion;
                            }
                        }
                        for (int j = 0; j <= dvChallanChild.Count - 1; j++)
                        {
                            intnxtSrNo = intnxtSrNo + 1;
                            // colname must not be the ChildKey column. Otherwise rows would drop
                            // out of the filtered view while this loop runs.
                            dvChallanChild[j][colname] = intnxtSrNo;
                        }
                        dvChallanChild.RowFilter = "";
                    }
                }
            }
        }
    }
}
