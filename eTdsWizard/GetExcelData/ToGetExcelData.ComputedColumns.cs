/*
 * Fills computed columns in the tables of dsSchemaTable using the mapping rows in dtExcelMapConfig
 * for the selected form. For each listed table it picks the config rows marked StaticCompute, then
 * switches on each row's DefaultValue. Most cases write a constant (date, form, quarter, year) or
 * a line number into every row. @Formula builds one Excel formula per row in a temporary Formula
 * column, writes them into column A of a worksheet through Excel interop, reads the results back
 * and stores them through FormattingData. Excel is opened on the first @Formula row and closed in
 * finally. Afterwards two BatchHeader fields are set depending on whether the form is 24Q Q4.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Modifies dsSchemaTable in place and returns the same instance. htSheetStartRow maps a
        /// sheet name to the first data row on that sheet. Any exception is caught: its message
        /// goes to strErrorMessage and the flag filled by CreateExcelObject is copied into
        /// blnErrmsgprotected.
        /// </summary>
        private DataSet ComputingColumnValues(DataSet dsAllSheet, DataSet dsSchemaTable, DataTable dtExcelMapConfig, Hashtable htSheetStartRow, List<string> lstOfTablesFrmConfig, string selectedFormNo,
            string selectedQuarter, string selectedYear, string excelPath, out string strErrorMessage,  ref bool blnErrmsgprotected)

        {
            
            // Stays empty unless the outer catch runs.
            strErrorMessage = "";
            int LineNo = 1;
            
                      
            // Shared across all tables and config rows, so Excel is opened at most once per call.
            bool IsXLCreated = false;

            // These stay null until CreateExcelObject fills them; finally tests objExcel to decide
            // whether cleanup is needed.
            Excel.Application objExcel = null;
            Excel.Workbook objWorkbook = null;
            Excel.Worksheet objWorksheet = null;
            Excel.Range rngFromExcel = null;
            // Holds the formula with @Row replaced by the sheet start row; it is only used to test
            // which other placeholders are present.
            string strCellCordinate = "";
            // Set by CreateExcelObject through ref and passed to the caller only when an exception
            // is caught.
            bool blnerrmsg =false;
            
            try
            {

                //Assign Column value 
                foreach (string table in lstOfTablesFrmConfig)
                {
                   
                   
                    DataTable dt;

                    try
                    {
                        // CopyToDataTable throws InvalidOperationException when no config rows
                        // match, which the catch below handles.
                        dt = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo
                            && ((s.Field<string>("RowNo") == "StaticCompute" && s.Field<string>("ColNo") == "StaticCompute") || (s.Field<string>("RowNo") == "Details" && s.Field<string>("ColNo") == "StaticCompute"))).CopyToDataTable();
                    }
                    catch (InvalidOperationException)
                    {
                        // Returning here skips the remaining tables and the BatchHeader
                        // adjustments at the end of the method, though the outer finally still
                        // runs.
                        return dsSchemaTable;
                    }

                    //  Note: excel configuration is for old TaxyearData. Hence Skipping this part.
                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4" && !(Int16.Parse(selectedYear.Substring(0, 4)) < 2013))
                    {
                        //-- Check if it does not exists then skip execution

                        if (!dsSchemaTable.Tables.Contains(table))
                        {
                            // For "2013-14", Substring(0, 4) gives 2013, which is not below 2013,
                            // so the check applies; break ends the loop over all remaining tables,
                            // not just this one.
                            break;
                        }
                    }

                    //Compute Excel Data only when SDU Data exists.
                    if (dt.Rows.Count < 1)
                    {
                        // break here also ends the loop over all remaining tables.
                        break;
                    }
                    // Add new column to current schema table
                    if (dsSchemaTable.Tables[table].Columns.Contains("Formula")) dsSchemaTable.Tables[table].Columns.Remove("Formula");
                    // Recreated for each table so formulas from an earlier table cannot carry
                    // over; new rows default to an empty string.
                    dsSchemaTable.Tables[table].Columns.Add("Formula", typeof(string)).DefaultValue = string.Empty;

                    // if schema table contains 0 rows to hold data then no need to proceed for updation.
                    if (dsSchemaTable.Tables[table].Rows.Count == 0)
                    {
                        // Moves on to the next table without reaching the Formula column removal
                        // at the end of the loop body.
                        continue;
                    }
                    // extract all excel columns and assigned values to schema table column
                    foreach (DataRow row in dt.Rows)
                    {

                        // Each config row names the target column, the source sheet and the
                        // placeholder keyword used in the switch below.
                        string currentColumn = row["Column"].ToString();
                        string sheetName = row["SheetName"].ToString();
                        string rowNo = row["RowNo"].ToString();
                        string colNo = row["ColNo"].ToString();
                        string formula = "";
                        string formatType = "";
                        string split= "";
                        string format = "";
                        // These config columns are optional, so each is read only when present;
                        // the formula gets a leading "=" so Excel evaluates it rather than storing
                        // text.
                        if (row.Table.Columns.Contains("FormateType")) formatType = row["FormateType"].ToString();
                        if (row.Table.Columns.Contains("Split")) split = row["Split"].ToString();
                        if (row.Table.Columns.Contains("Format")) format = row["Format"].ToString();
                        if (row.Table.Columns.Contains("Formula")) formula = "=" + row["Formula"].ToString();

                        int intSheetStartRow = 1;
                        // A non-empty sheet name missing from htSheetStartRow yields null, and
                        // ToString then throws, which ends processing through the outer catch.
                        if (!String.IsNullOrEmpty(sheetName)) intSheetStartRow = int.Parse(htSheetStartRow[sheetName].ToString());

                        // A DefaultValue that matches no case leaves the column untouched here;
                        // @SrNoParentBased is handled after the switch.
                        switch (row["DefaultValue"].ToString())
                        {
                            // Assign current date.
                            case "@TodaysDate":
                                // In .NET format strings "mm" means minutes, so the config's
                                // lowercase form is changed to "MM" for months.
                                if (format == "ddmmyyyy")
                                    format = "ddMMyyyy";
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = DateTime.Now.Date.ToString(format);
                                break;
                            // Assign FormNo
                            case "@FormNo":
                                // The same value is written to every row of the table.
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = selectedFormNo;
                                break;
                            // Assign Quarter No
                            case "@Quarter":
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = selectedQuarter;
                                break;
                            // Assign Financial Year
                            case "@FinancialYear":
                                // Removes the dash: "2013-14" becomes "201314".
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = selectedYear.Split('-').First().Trim() + selectedYear.Split('-').Last().Trim();
                                break;
                            // Assign Financial Year As It Is
                            case "@FinancialYearAsItIs":
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = selectedYear;
                                break;
                            //*** Changed as per FVU Rule : ASSESSMENT_YEAR CHECK_IS_NUMERIC RULE  ***\\
                            //Assign Assessment Year
                            case "@AssessmentYear":
                                // Both halves are incremented: "2013-14" gives 2014 and 15, so
                                // "201415"; ToString("00") pads a single digit, so "2008-09" gives
                                // "200910".
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] =
                                        (Int32.Parse(selectedYear.Split('-').First().Trim()) + 1).ToString() +
                                                (Int32.Parse(selectedYear.Split('-').Last().Trim()) + 1).ToString("00");
                                break;

                            case "@DedSrNoChallanBased":
                                {
                                    // Matches this keyword and does nothing.
                                    break;
                                }

                            // Each row gets its position plus LineNo, so three rows get 1, 2 and
                            // 3.
                            case "@LineNo":
                                //Assign Line NO.
                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    currentRow[currentColumn] = Int32.Parse(currentRow.Table.Rows.IndexOf(currentRow).ToString()) + LineNo;

                                break;

                            // Extract formula from Formula table and update on current datable
                            case "@Formula":
                                // Create Excel Objects
                                if (!IsXLCreated) CreateExcelObject(excelPath, ref objExcel, ref objWorkbook, ref objWorksheet, ref blnerrmsg);
                                IsXLCreated = true;


                                // Replace @Row by its actual counter
                                if (formula.Contains("@Row"))
                                {
                                    // For "=Sheet1!B@Row" with start row 5, strCellCordinate
                                    // becomes "=Sheet1!B5" and the row at index 2 gets
                                    // "=Sheet1!B7".
                                    strCellCordinate = formula.Replace("@Row", intSheetStartRow.ToString());
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = formula.Replace("@Row", ( currentRow.Table.Rows.IndexOf(currentRow) + intSheetStartRow).ToString());
                                }
                                else
                                {
                                    strCellCordinate = formula;
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = formula;
                                }
                                // Replace @FY by its counter
                                if (strCellCordinate.Contains("@FY"))
                                {
                                    strCellCordinate = strCellCordinate.Replace("@FY", selectedYear);
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@FY", selectedYear); 
                               }
                                // Replace @FormNo by its counter
                                if (strCellCordinate.Contains("@FormNo"))
                                {
                                    strCellCordinate = strCellCordinate.Replace("@FormNo", selectedFormNo);
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@FormNo", selectedFormNo); 
                                }
                                // Replace @Quarter by its counter
                                if (strCellCordinate.Contains("@Quarter"))
                                {
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@Quarter", selectedQuarter);
                                    strCellCordinate = strCellCordinate.Replace("@Quarter", selectedQuarter);
                                }
                                // Replace @ChallanCount by its counter
                                if (strCellCordinate.Contains("@ChallanCount"))
                                {
                                    // Needs a ChallanDetails table in dsSchemaTable; the count is
                                    // its total row count, not a per-row value.
                                    strCellCordinate = strCellCordinate.Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                                }
                                // Replace @DeducteeCount by its counter
                                if (strCellCordinate.Contains("@DeducteeCount"))
                                {
                                    // Needs a DeducteeDetails table; the whole-table row count is
                                    // inserted.
                                    strCellCordinate = strCellCordinate.Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());
                                }
                                //Replace @TodaysDate by its counter
                                if (strCellCordinate.Contains("@TodaysDate"))
                                {
                                    string[] formats = { "d/M/yyyy", "d/M/yyyy hh:mm:ss tt", "M/d/yyyy", "M/d/yyyy hh:mm:ss tt", "d-M-yyyy", "d-M-yyyy hh:mm:ss tt", "M-d-yyyy", "M-d-yyyy hh:mm:ss tt" };
                                    // Today's date is used directly, so the machine's short date
                                    // format does not affect day and month. The date is inserted
                                    // into the formula as yyyy/MM/dd.
                                    DateTime formattedDateTime = DateTime.Today.Date;
                                    // In a custom format "/" is the current culture's date
                                    // separator, so the text inserted follows that separator.
                                    var value = formattedDateTime.ToString("yyyy/MM/dd");
                                    strCellCordinate = strCellCordinate.Replace("@TodaysDate", value);
                                    foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        currentRow["Formula"] = currentRow["Formula"].ToString().Replace("@TodaysDate", value);
                                }

                                // Copy excel range to array
                                int rowCountTemp = dsSchemaTable.Tables[table].Rows.Count;
                                // One row per data row and a single column, so array index i
                                // matches data row i.
                                object[,] arrFromExcel = new object[rowCountTemp, 1];

                                // Starts at -1 because the index is incremented before each write,
                                // making the first write index 0.
                                int cln = -1;

                                foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                    arrFromExcel[cln = cln + 1, 0] = currentRow["Formula"].ToString();


                                // The Chapter VI-A count for 24Q Q4 is evaluated in Excel only
                                // when a ChapVIADetails table exists; otherwise it is counted from
                                // the VIA table.
                                if (currentColumn == "CountofSalaryDetails_ChapterVIA" && selectedFormNo == "24Q" && selectedQuarter == "Q4")
                                {
                                    if (dsSchemaTable.Tables.Contains("ChapVIADetails"))
                                    {
                                        // Writes the formulas into A1 down to A(row count); Excel
                                        // evaluates them and Value2 returns the computed results.
                                        rngFromExcel = objWorksheet.Range[objWorksheet.Cells[1, 1], objWorksheet.Cells[rowCountTemp, 1]];
                                        rngFromExcel.Value = arrFromExcel;

                                        // A one-cell range returns a scalar from Value2 rather
                                        // than an array, so it is handled separately.
                                        if (rngFromExcel.Count == 1)
                                            dsSchemaTable.Tables[table].Rows[0][currentColumn] = FormattingData(rngFromExcel.Value2.ToString(), formatType, format, split);
                                        else
                                        {
                                            // Value2 of a multi-cell range is a 1-based
                                            // two-dimensional array.
                                            object[,] result = (object[,])rngFromExcel.Value2;

                                            // Cast flattens the array in row order; with one
                                            // column, list position i is the result for data row
                                            // i.
                                            List<string> lstHeaderData = result.Cast<object>().Select(Convert.ToString).ToList();

                                            foreach (DataRow row1 in dsSchemaTable.Tables[table].Rows)
                                                row1[currentColumn] = FormattingData(lstHeaderData[row1.Table.Rows.IndexOf(row1)].ToString(), formatType, format, split);
                                        }
                                    }
                                    else
                                    {
                                        // Counts VIA rows per SalaryRecNo; requires a VIA table
                                        // with a string SalaryRecNo column.
                                        Dictionary<string, int> lstVIA =
                                            dsSchemaTable.Tables["VIA"].AsEnumerable().GroupBy(r => r.Field<string>("SalaryRecNo")).Select(grp => new
                                            {
                                                SalaryRecNo = grp.Key,
                                                MemberCount = grp.Count(),
                                            })
                                            .ToDictionary(item => item.SalaryRecNo, item => item.MemberCount);

                                        foreach (DataRow currentRow in dsSchemaTable.Tables[table].Rows)
                                        {
                                            try
                                            {
                                                // Post-increment uses the current start row minus
                                                // one, then advances: with start row 2 the rows look
                                                // up "1", "2", "3" and so on.
                                                string salaryRecNo = Convert.ToString(intSheetStartRow++ - 1);
                                                if (lstVIA.ContainsKey(salaryRecNo))
                                                {
                                                    currentRow[currentColumn] = lstVIA[salaryRecNo];
                                                }
                                                else
                                                {
                                                    // A salary record with no VIA rows gets "0".
                                                    currentRow[currentColumn] = "0";
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Any failure while looking up a row writes "0" for
                                                // that row and continues with the next.
                                                currentRow[currentColumn] = "0";
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // General case: same write, evaluate and read-back cycle as
                                    // above.
                                    rngFromExcel = objWorksheet.Range[objWorksheet.Cells[1, 1], objWorksheet.Cells[rowCountTemp, 1]];
                                    rngFromExcel.Value = arrFromExcel;

                                    if (rngFromExcel.Count == 1)
                                        dsSchemaTable.Tables[table].Rows[0][currentColumn] = FormattingData(rngFromExcel.Value2.ToString(), formatType, format, split);
                                    else
                                    {
                                        object[,] result = (object[,])rngFromExcel.Value2;

                                        List<string> lstHeaderData = result.Cast<object>().Select(Convert.ToString).ToList();

                                        foreach (DataRow row1 in dsSchemaTable.Tables[table].Rows)
                                            row1[currentColumn] = FormattingData(lstHeaderData[row1.Table.Rows.IndexOf(row1)].ToString(), formatType, format, split);
                                    }
                                }

                                break;
                        }

                        // This is checked after the switch because @SrNoParentBased has no case
                        // there. intIndex and colname are set before each Array.ForEach so the
                        // UpdateColumnWithNextIndex and UpdateColumnWithCurrentIndex callbacks read them.
                        if (row["DefaultValue"].ToString() == "@SrNoParentBased")
                        {
                            // The parent table is named by the config row's ParentTable; the
                            // current table is the child.
                            DataTable dtParentTable = dsSchemaTable.Tables[row["ParentTable"].ToString()];
                            DataTable dtChildTable = dsSchemaTable.Tables[table];
                            int intRow = 0;
                            foreach (DataRow currentRow1 in dtParentTable.Rows)
                            {
                                // The parent's ParentKey value is compared with each child's
                                // ChildKey value as a string.
                                string strPK = (currentRow1[row["ParentKey"].ToString()]).ToString();
                                // Each matching child row is wrapped in a Tuple so the array can
                                // be passed to the Array.ForEach callbacks.
                                var groups = (from a in dtChildTable.AsEnumerable() where a.Field<string>(row["ChildKey"].ToString()) == strPK select new Tuple<DataRow>(a)).ToArray();
                                intIndex = 0;
                                if (table.Contains("Section16Details##"))
                                {
                                    // The start index comes from SalaryDetails at position intRow,
                                    // so parent rows are assumed to line up by position with
                                    // SalaryDetails rows.
                                    intIndex = int.Parse(dsSchemaTable.Tables["SalaryDetails"].Rows[intRow]["CountOfSalaryDetails"].ToString()); //Count total No. of challan records per Depositor 

                                    colname = currentColumn;
                                    Array.ForEach(groups, UpdateColumnWithCurrentIndex);
                                }

                                else
                                {
                                    if (table.Contains("#")) {

                                        // Removing every "#" gives the base table name used to
                                        // count matching rows.
                                        string strTbl = table.Replace("#", "");


                                        // The number of "#" characters: "X##" gives 2.
                                        int wCnt = (table.Length - strTbl.Length);

                                        // If the name with one "#" removed does not exist, the
                                        // multiplier drops by one, so "X##" without "X#" gives 1.
                                        if (!dsSchemaTable.Tables.Contains(table.Substring(0, table.Length - 1))) wCnt -= 1;

                                        var dRows = (from a in dsSchemaTable.Tables[strTbl].AsEnumerable() where a.Field<string>(row["ChildKey"].ToString()) == strPK select a).ToArray();
                                        // With 3 matching base rows and a multiplier of 2, the
                                        // start index is 6.
                                        intIndex = dRows.Length * wCnt;
                                    }
                                    colname = currentColumn;
                                    Array.ForEach(groups, UpdateColumnWithNextIndex);
                                }
                                // Tracks the parent row's position for the SalaryDetails lookup
                                // above.
                                intRow++;
                            }
                        }

                    }
                    
                    // Drops the temporary Formula column so it does not remain in the returned
                    // table.
                    if (dsSchemaTable.Tables[table].Columns.Contains("Formula")) dsSchemaTable.Tables[table].Columns.Remove("Formula");
                }
            }
            catch (Exception ex)
            {
                // Shows the stack trace to the user, then passes the message back through
                // strErrorMessage.
                MessageBox.Show(ex.StackTrace);

                strErrorMessage = ex.Message;


                blnErrmsgprotected = blnerrmsg;
            }
            finally
            {
                // Cleanup runs only if Excel was opened; Close(false) discards changes, so the
                // formulas written into the worksheet are not saved.
                if (objExcel!=null)
                {
                    //Close excel sheets, workbooks and app
                    objWorkbook.Close(false, Type.Missing, Type.Missing);
                    objExcel.Quit();
                    commonModule.KillProcess();
                    //Release excel objects
                    if (objWorksheet != null) commonModule.releaseObject(objWorksheet);
                    if (objWorkbook != null) commonModule.releaseObject(objWorkbook);
                    if (objExcel != null) commonModule.releaseObject(objExcel);
                }
                
            }

            #region Do Last Time Changes for Special cases

            // Reached after normal completion or a caught exception, but not after the early
            // return; it needs a BatchHeader table with at least one row.
            if (selectedFormNo == "24Q" & selectedQuarter == "Q4")
            {
                //First Clearing Invalidated Attribute for 24Q because not calculated in Excel
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["CountofSection_194PDetailsRecords"] = 0;
                // 24Q Q4 gets zero values; every other form and quarter gets empty strings for the
                // same two fields.
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["BatchTotalofGrossTotalIncome_asperSection194PDetailRecords"] = "0.00";

            }
            else
            {
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["CountofSection_194PDetailsRecords"] = "";
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["BatchTotalofGrossTotalIncome_asperSection194PDetailRecords"] = "";

            }

            #endregion

            // The same dataset passed in, now with computed values filled in.
            return dsSchemaTable;

        }



    }
}
