/*
 * Fills computed columns of the schema tables in a DataSet, one configured table at a time, using
 * the Excel mapping rows that belong to that table. Each mapping row names a target column and a
 * DefaultValue keyword, and that keyword is applied to every data row in the table. Some keywords
 * take a value straight from the selected form, quarter or year. Formula keywords are evaluated in
 * one Excel instance opened on excelPath, created only when first needed and closed in the finally
 * block. After a mapping row has filled its column, parent-based serial numbers are numbered
 * within each parent key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using System.Reflection;
using eTdsWizard.ErrorTracing;
using eTDSWizard.InitialLoadConfigFile;
using Excel;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Works on dsSchemaTable in place and returns it, even when it stops early. Errors are not
        /// thrown to the caller: the message is placed in strErrorMessage, and every column filled
        /// before the failure keeps its value.
        /// </summary>
        private DataSet ComputingColumnValues(string strproductName,
            DataSet dsAllSheet, DataSet dsSchemaTable,
            DataTable dtExcelMapConfig, Hashtable htSheetStartRow,
            List<string> lstOfTablesFrmConfig, string selectedFormNo, string selectedQuarter,
            string selectedYear, string excelPath,
            out string strErrorMessage)
        {
            //perform another steps of formatting
            //1.Generate RecordNo
            //2.@TodaysDate. Format ==>  d-M-yyyy,d/M/yyyy,M/d/yyyy,M-d-yyyy
            //3.@FormNo(selected form.No from first form in parameters)
            //4.@Quarter
            //5.@FinancialYear
            //6.@AssessmentYear
            //7.check .system. patten
            //9. RowIndex - for Configured tables.
            //10. For All(BatchUploadProcess, CorrectionProcess) Challandetails[RecNum]-ChallandetailsSub[ChallandetailsRecNum]

            int inFormulaCount = 1;
            // Starts Excel lazily, so a run with no @Formula mapping never opens a workbook.
            bool isCreated = false;
            // Stays null until the first formula, and the finally block checks it to decide
            // whether there is anything to close.
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkBook = null;
            Excel.Worksheet excelWorkSheet = null;

            // The Evaluate result is a dynamic COM value, so the variable is dynamic and its
            // content changes type between a string and the cell value.
            dynamic returnValue = "";
            strErrorMessage = "";
            try
            {
                // The inFormulaCount counter is declared once, outside this loop, so @LineNo
                // numbering carries on across all tables and mapping rows instead of restarting at
                // 1.
                foreach (string table in lstOfTablesFrmConfig)
                {
                    DataTable dtTable;
                    try
                    {
                        // CopyToDataTable throws InvalidOperationException when no mapping row
                        // matches, so a table with no mapping ends the whole run, and the tables
                        // listed after it are not processed.
                        dtTable = (from recTable in dtExcelMapConfig.AsEnumerable()
                                   where recTable["TableName"].ToString() == table
                                   select recTable).
                            CopyToDataTable();
                    }
                    catch (InvalidOperationException ioe)
                    {
                        // Returning from inside the try still runs the finally block, so a
                        // workbook opened for an earlier table is closed.
                        strErrorMessage = ioe.Message;
                        return dsSchemaTable;
                    }

                    if (dtTable.Rows.Count < 1)
                    {
                        break;
                    }

                    // Each mapping row fills a single column across all rows of the table before
                    // the next mapping row starts, so a later mapping row can read values written
                    // by an earlier one.
                    foreach (DataRow row in dtTable.Rows)
                    {
                        string strColValue = row["Column"].ToString();
                        string strFormulaType = "";
                        string strSheetName = row["SheetName"].ToString();
                        string strRowNo = row["RowNo"].ToString();
                        string strColNo = row["ColNo"].ToString();
                        string strSplit = "";
                        string strFormat = "";
                        string strFormula = "";
                        int rowIndex = 1;
                        #region check column has any values
                        // Optional columns are read only when present, so a mapping table without
                        // them leaves the empty-string defaults in place.
                        if (row.Table.Columns.Contains("FormateType"))
                            strFormulaType = row["FormateType"].ToString();
                        if (row.Table.Columns.Contains("Split"))
                            strSplit = row["Split"].ToString();
                        if (row.Table.Columns.Contains("Format"))
                            strFormat = row["Format"].ToString();
                        // The leading "=" makes the stored text a worksheet formula for Evaluate.
                        if (row.Table.Columns.Contains("Formula"))
                            strFormula = "=" + row["Formula"].ToString();
                        #endregion check column has any values

                        rowIndex = 1;
                        if (!string.IsNullOrEmpty(strSheetName))
                            rowIndex = int.Parse(htSheetStartRow[strSheetName].ToString());//get row staring index
                        // rowIndex goes up by one for each data row, so the nth row of the table
                        // maps to sheet row start plus n minus 1.
                        foreach (DataRow recTable in dsSchemaTable.Tables[table].Rows)//end of row datatable
                        {
                            #region Generating configured values
                            string defaultValue = row["DefaultValue"].ToString();
                            if (defaultValue != null)
                            {
                                #region Generating configured values switch
                                switch (defaultValue)
                                {
                                    case "@TodaysDate":
                                        // In .NET format strings "mm" means minutes, so the
                                        // lowercase pattern is changed to MM. It is also written
                                        // back to the mapping row, and later tables that reuse the
                                        // row see the corrected format.
                                        if (strFormat == "ddmmyyyy")
                                        {
                                            row["Format"] = "ddMMyyyy";
                                            strFormat = "ddMMyyyy";
                                        }
                                        recTable[strColValue] = DateTime.Now.Date.ToString(strFormat);
                                        break;

                                    case "@FormNo":
                                        recTable[strColValue] = selectedFormNo;
                                        break;

                                    case "@Quarter":
                                        recTable[strColValue] = selectedQuarter;
                                        break;

                                    case "@FinancialYear":
                                        // Joins the two halves of the year text without the hyphen
                                        // and with spaces trimmed, so "2099 - 99" gives "209999".
                                        recTable[strColValue] = selectedYear.Split('-').First().Trim() + selectedYear.Split('-').Last().Trim();
                                        break;

                                    case "@FinancialYearAsItIs":
                                        recTable[strColValue] = selectedYear;
                                        break;

                                    case "@AssessmentYear":
                                        // Adds one to each half, and the second half is padded to
                                        // two digits, so "2098-99" gives "2099" plus "100". A
                                        // second half of 99 gives three digits.
                                        recTable[strColValue] = (int.Parse(selectedYear.Split('-').First().Trim()) + 1).ToString() + (int.Parse(selectedYear.Split('-').Last().Trim()) + 1).ToString("00");
                                        break;

                                    case "@DedSrNoChallanBased":
                                        // This keyword writes nothing, so the column keeps
                                        // whatever value it already had.
                                        break;

                                    case "@LineNo":
                                        // Post-increment ordering gives the first row 1. The next
                                        // row, in this or any later table, gets 2.
                                        recTable[strColValue] = inFormulaCount;
                                        ++inFormulaCount;
                                        break;

                                    case "@Formula":
                                        #region Open excel object to apply formula
                                        if (!isCreated)
                                            CreateExcelObject(excelPath, ref excelApp, ref excelWorkBook, ref excelWorkSheet);
                                        isCreated = true;
                                        String formulaValue = String.Empty;
                                        if (strFormula.Contains("@Row"))
                                        {
                                            // Only the Correction product replaces @Sub together
                                            // with @Row. For other products a formula that has
                                            // both keeps the literal @Sub text.
                                            if (strproductName == "Correction" && strFormula.Contains("@Sub"))
                                            {
                                                formulaValue = strFormula.Replace("@Row", rowIndex.ToString());
                                                int challanDetailRec = int.Parse(recTable["ChallanDetailRecordNumber"].ToString());
                                                formulaValue = formulaValue.Replace("@Sub", (challanDetailRec + 1).ToString());
                                            }
                                            else
                                            {
                                                // Example: with a start row of 5, the third data row
                                                // turns "=A@Row" into "=A7".
                                                formulaValue = strFormula.Replace("@Row", rowIndex.ToString());
                                            }
                                        }
                                        else if (strFormula.Contains("@Sub") && !strFormula.Contains("@Row"))
                                        {
                                            // If ChallanDetailRecordNumber is missing or not
                                            // numeric, the failure is swallowed and formulaValue
                                            // stays empty, so an empty formula is evaluated.
                                            try
                                            {
                                                int challanDetailRec = int.Parse(recTable["ChallanDetailRecordNumber"].ToString());
                                                formulaValue = strFormula.Replace("@Sub", (challanDetailRec + 1).ToString());
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        else
                                            formulaValue = strFormula;
                                        if (formulaValue.Contains("@FY"))
                                            formulaValue = formulaValue.Replace("@FY", selectedYear);
                                        if (formulaValue.Contains("@FormNo"))
                                            formulaValue = formulaValue.Replace("@FormNo", selectedFormNo);
                                        if (formulaValue.Contains("@Quarter"))
                                            formulaValue = formulaValue.Replace("@Quarter", selectedQuarter);
                                        // The counts are the row counts of the ChallanDetails and
                                        // DeducteeDetails tables at this point, so they reflect
                                        // rows already loaded and are the same for every row.
                                        if (formulaValue.Contains("@ChallanCount"))
                                            formulaValue = formulaValue.Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                                        if (formulaValue.Contains("@DeducteeCount"))
                                            formulaValue = formulaValue.Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());
                                        if (formulaValue.Contains("@TodaysDate"))
                                        {
                                            var dateFormats = new[] { "d/M/yyyy", "d/M/yyyy hh:mm:ss tt", "M/d/yyyy", "M/d/yyyy hh:mm:ss tt", "d-M-yyyy", "d-M-yyyy hh:mm:ss tt", "M-d-yyyy", "M-d-yyyy hh:mm:ss tt" };
                                            // Today's date is used directly, so the machine's
                                            // short date format does not affect day and month.
                                            DateTime dateResult = DateTime.Today.Date;
                                            // The date is rewritten as yyyy/MM/dd before it goes
                                            // into the formula text.
                                            string strTodaysDate = dateResult.ToString("yyyy/MM/dd");
                                            formulaValue = formulaValue.Replace("@TodaysDate", strTodaysDate);
                                        }
                                        returnValue = String.Empty;
                                        try
                                        {
                                            // The formula is evaluated a second time to read the
                                            // value. If Evaluate fails, or its result has no
                                            // ToString, the exception is logged and the column
                                            // gets an empty value.
                                            if (string.IsNullOrEmpty(excelWorkSheet.Evaluate(formulaValue).ToString())) // here formula first caluclation
                                                returnValue = "";
                                            else
                                                returnValue = excelWorkSheet.Evaluate(formulaValue).ToString();
                                        }
                                        catch (Exception evaluatee)
                                        {
                                            // Only the message is logged. Processing moves on to
                                            // the next row with returnValue empty.
                                            Logger.WriteLog(evaluatee.Message);
                                        }

                                        //Convert date format as string
                                        if (returnValue.ToString().Contains("System"))
                                            returnValue = excelWorkSheet.Evaluate(formulaValue).Value.ToString();
                                        // FormattingData receives the raw result together with the
                                        // format type, format and split settings from the mapping
                                        // row, and its result is stored in the column.
                                        recTable[strColValue] = FormattingData(returnValue, strFormulaType, strFormat, strSplit);
                                        //return formatted value in DataSet
                                        #endregion Open excel object to apply formula
                                        break;
                                }
                                #endregion Generating configured values switch
                            }
                            #endregion Generating configured values
                            // This increment runs for every data row whatever the keyword is, so
                            // formula rows stay in line with sheet rows.
                            rowIndex++;
                        }

                        #region Generate ParentKey
                        // This step runs after the row loop, once per mapping row, so the serial
                        // numbers it writes replace any value the switch wrote into the same
                        // column.
                        if (row["DefaultValue"].ToString() == "@SrNoParentBased")
                        {
                            // Each parent row is processed separately, so numbering restarts for
                            // every parent key value.
                            for (int ri = 0; ri <= dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows.Count - 1; ri++)
                            {
                                string parentKeyValue = dsSchemaTable.
                                                Tables[row["ParentTable"].ToString()].
                                                Rows[ri][row["ParentKey"].ToString()].ToString();
                                using (DataView dv = new DataView(dsSchemaTable.Tables[table]))
                                {
                                    // The filter matches child rows whose ChildKey equals the
                                    // parent's key, compared as quoted text.
                                    dv.RowFilter = row["ChildKey"].ToString() + " = '" +
                                                                parentKeyValue + "'";
                                    int childRowIndex = 0;

                                    // For a table name containing '#', numbering continues after
                                    // the matching rows of the table with all '#' removed, instead
                                    // of starting at 1.
                                    if (table.Contains("#"))
                                    {
                                        string tempTate1 = table.Replace("#", "");
                                        // j counts the '#' characters. It is reduced by one when
                                        // the name without its last character is not a table in
                                        // the set.
                                        int j = table.Length - tempTate1.Length;
                                        if (!dsSchemaTable.Tables.Contains(table.Substring(0, table.Length - 1)))
                                            j--;
                                        using (DataView dvTemp1 = new DataView(dsSchemaTable.Tables[tempTate1]))
                                        {
                                            dvTemp1.RowFilter = row["ChildKey"].ToString() + " = '" +
                                                                        parentKeyValue + "'";
                                            // Example: for a name with two '#' whose one-'#' form
                                            // exists, j is 2, and with 3 matching base rows the
                                            // numbering starts at 7.
                                            childRowIndex = dvTemp1.Count * j;
                                        }
                                    }

                                    // Numbers follow the DataView's order. Writing through dv[i]
                                    // changes the underlying table rows.
                                    for (int i = 0; i <= dv.Count - 1; i++)
                                    {
                                        childRowIndex++;
                                        dv[i][strColValue] = childRowIndex;
                                    }
                                    // The filter is cleared before the view is disposed.
                                    dv.RowFilter = "";
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows and tables after the failure are left unfilled. The caller must check
                // strErrorMessage to know whether the DataSet is complete.
                strErrorMessage = ex.Message;
            }
            finally
            {
                // Excel is cleaned up only if it was started. The workbook is closed without
                // saving, the application quits, and then the COM objects are released.
                if (excelApp != null)
                {
                    excelWorkBook.Close(false, Missing.Value, Missing.Value);
                    excelApp.Quit();
                    commonModule.KillProcess(); commonModule.releaseObject(excelWorkSheet); commonModule.releaseObject(excelWorkBook); commonModule.releaseObject(excelApp);
                }
            }
            return dsSchemaTable;
        }
    }
}
