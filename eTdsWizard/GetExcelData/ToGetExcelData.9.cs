/*
 * Fills the tables of a schema DataSet from rows of an Excel mapping configuration, then tidies
 * the results. ComputingColumnValues goes through the configured tables, and for each mapping row
 * it fills one column across every row of that table. The value comes from placeholders, a running
 * line number, or a formula evaluated on an Excel sheet that is opened on first need and closed in
 * the finally block; child rows are then numbered per parent. Evaluated text passes through
 * FormattingData for splitting, date and amount formatting. RemoveRowsHavingZeroValuesSection16
 * drops rows whose column 6 reads "0.00", and UpdateReferenceVariable gathers single-cell values
 * into a Hashtable.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Linq;
using System.Reflection;
using eTDSWizard.InitialLoadConfigFile;
using System.Globalization;
using Excel = Microsoft.Office.Interop.Excel;
#endregion


namespace eTDSWizard.GetExcelData
{
    /// <summary>
    /// Get Amended Data
    /// </summary>
    public partial class ToGetExcelData
    {
        /// <summary>
        ///  Remove Rows Having Zero Values Section 16
        /// </summary>
        /// <param name="dsSchemaTable">dsSchemaTable</param>
        private void RemoveRowsHavingZeroValuesSection16(ref DataSet dsSchemaTable)
        {
            // Table names are paired by position with the column indexes on the next line, and
            // both Section 16 tables are checked at column 6.
            string[] strTableName = { "Section16Details", "Section16Details#" };
            int[] intArrColumnRowIndex = { 6, 6 };
            int intRowCount;
            int intIndex = 0;
            int intRow;
            foreach (var tableName in strTableName)
            {
                if (dsSchemaTable.Tables.Contains(tableName))
                {
                    intRowCount = dsSchemaTable.Tables[tableName].Rows.Count;
                    for (intRow = 0; intRow <= intRowCount - 1; intRow++)
                    {
                        // This is a plain text comparison, so only a cell whose text is exactly
                        // "0.00" is removed; "0" or "0.000" stays.
                        if (
                            dsSchemaTable.Tables[tableName].Rows[intRow][intArrColumnRowIndex.ElementAt(intIndex)].ToString() ==
                            "0.00")
                        {
                            // AcceptChanges takes the deleted row out of Rows at once, so later
                            // rows shift down one slot; it also commits any other pending changes
                            // in the table.
                            dsSchemaTable.Tables[tableName].Rows[intRow].Delete();
                            dsSchemaTable.Tables[tableName].AcceptChanges();
                            // Stepping back re-checks the row that moved into this slot: with rows
                            // [A "0.00", B], A is removed at 0, intRow becomes -1, and the loop's
                            // increment brings it back to 0 to test B.
                            intRow--;
                            intRowCount = dsSchemaTable.Tables[tableName].Rows.Count;
                            if (intRowCount <= 0)
                                break;
                        }
                    }
                }

                // The index advances even when a table is missing, which keeps each name paired
                // with its column index.
                intIndex++;
            }
        }

        /// <summary>
        /// Computing Column Values..
        /// </summary>
        private DataSet ComputingColumnValues(DataSet dsAllSheet, DataSet dsSchemaTable, DataTable dtExcelMapConfig,
            Hashtable htSheetStartRow, List<string> lstOfTablesFrmConfig,
            string selectedFormNo, string selectedQuarter, string selectedYear,
            string excelPath, out string strErrorMessage)
        {
            strErrorMessage = "";
            // cnt is never reset, so if several @LineNo mappings occur in one call, numbering
            // continues across them instead of restarting at 1.
            int cnt = 1;
            // isExcelOpen makes CreateExcelObject run at most once per call; every formula after
            // that reuses the same oSheet.
            bool isExcelOpen = false;
            Excel.Application oExcel = null;
            Excel.Workbook oBook = null;
            Excel.Worksheet oSheet = null;
            string strReferenceVariable = "";


            try
            {
                foreach (
                    var table in
                        lstOfTablesFrmConfig)
                {
                    DataTable dtConfigData;

                    try
                    {
                        // CopyToDataTable throws InvalidOperationException when no mapping rows
                        // match, and the catch then returns at once, so tables later in
                        // lstOfTablesFrmConfig are left unprocessed.
                        dtConfigData =
                            (from p in dtExcelMapConfig.AsEnumerable()
                             where
                                 p.Field<string>("ObjectModel") == "DataTable" &&
                                 p.Field<string>("TableName") == table
                             select p).CopyToDataTable();
                    }
                    catch (InvalidOperationException)
                    {
                        return dsSchemaTable;
                    }

                    if (dtConfigData.Rows.Count < 1) break;
                    foreach (DataRow dr in dtConfigData.Rows)
                    {
                        string column = dr["Column"].ToString();
                        string sheetName = dr["SheetName"].ToString();
                        string rowNo = dr["RowNo"].ToString();
                        string colNo = dr["ColNo"].ToString();
                        string formula = "";
                        string formateType = "";
                        string split = "";
                        string format = "";
                        if (dr.Table.Columns.Contains("FormateType")) formateType = dr["FormateType"].ToString();
                        if (dr.Table.Columns.Contains("Split")) split = dr["Split"].ToString();
                        if (dr.Table.Columns.Contains("Format")) format = dr["Format"].ToString();
                        // The configured formula gets an "=" prefix before its placeholders are
                        // replaced and it is evaluated.
                        if (dr.Table.Columns.Contains("Formula")) formula = "=" + dr["Formula"].ToString();
                        var rowcount = 1;
                        // rowcount starts at the sheet's start row and rises by one per schema
                        // row: with start row 5, the third schema row replaces @Row with 7. A
                        // sheet missing from htSheetStartRow throws, and the outer catch reports
                        // it.
                        if (!string.IsNullOrEmpty(sheetName))
                            rowcount = Int32.Parse(htSheetStartRow[sheetName].ToString());
                        foreach (DataRow schemaTableRow in dsSchemaTable.Tables[table].Rows)
                        {
                            string strDefaultValue;
                            strDefaultValue = dr["DefaultValue"].ToString();
                            if (strDefaultValue == "@TodaysDate")
                            {
                                // Writing the corrected pattern back to the mapping row fixes it
                                // for every later row, since "mm" means minutes in .NET while "MM"
                                // means month.
                                if (format == "ddmmyyyy") dr["Format"] = format = "ddMMyyyy";
                                schemaTableRow[column] = DateTime.Now.Date.ToString(format);
                            }
                            else if (strDefaultValue == "@FormNo")
                            {
                                schemaTableRow[column] = selectedFormNo;
                            }
                            else if (strDefaultValue == "@Quarter")
                            {
                                schemaTableRow[column] = selectedQuarter;
                            }
                            else if (strDefaultValue == "@FinancialYear")
                            {
                                // The two parts of the year are joined without the dash: "2019-20"
                                // becomes "201920".
                                schemaTableRow[column] = selectedYear.Split('-').First().Trim() +
                                                         selectedYear.Split('-').Last().Trim();
                            }
                            else if (strDefaultValue == "@FinancialYearAsItIs")
                            {
                                schemaTableRow[column] = selectedYear;
                            }
                            else if (strDefaultValue == "@AssessmentYear")
                            {
                                // Both parts are incremented; the first is added as an integer and
                                // the second is padded to two digits, so "2019-20" becomes "2020"
                                // + "21" = "202021".
                                schemaTableRow[column] = (Int32.Parse(selectedYear.Split('-').First().Trim()) + 1) +
                                                         (Int32.Parse(selectedYear.Split('-').Last().Trim()) + 1)
                                                             .ToString("00");
                            }
                            else if (strDefaultValue == "@DedSrNoChallanBased")
                            {
                            }
                            else if (strDefaultValue == "@LineNo")
                            {
                                if (!string.IsNullOrEmpty(schemaTableRow[column].ToString()))
                                    schemaTableRow[column] = "";
                                // The cell receives the shared counter, so rows of this table are
                                // numbered in their current order.
                                schemaTableRow[column] = cnt;
                                cnt++;
                            }
                            else if (strDefaultValue == "@Formula")
                            {
                                if (!isExcelOpen)
                                    CreateExcelObject(excelPath, ref oExcel, ref oBook, ref oSheet);
                                isExcelOpen = true;
                                string formulaCode;
                                // @Row is replaced first, followed by the year, form, quarter and
                                // count placeholders, in that order.
                                if (formula.Contains("@Row"))
                                    formulaCode = formula.Replace("@Row", rowcount.ToString());
                                else
                                    formulaCode = formula;
                                if (formulaCode.Contains("@FY"))
                                    formulaCode = formulaCode.Replace("@FY", selectedYear);
                                if (formulaCode.Contains("@FormNo"))
                                    formulaCode = formulaCode.Replace("@FormNo", selectedFormNo);
                                if (formulaCode.Contains("@Quarter"))
                                    formulaCode = formulaCode.Replace("@Quarter", selectedQuarter);
                                // The ChallanDetails and DeducteeDetails tables must exist in
                                // dsSchemaTable when these placeholders are used; otherwise an
                                // exception ends processing through the outer catch.
                                if (formulaCode.Contains("@ChallanCount"))
                                    formulaCode = formulaCode.Replace("@ChallanCount",
                                        dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                                if (formulaCode.Contains("@DeducteeCount"))
                                    formulaCode = formulaCode.Replace("@DeducteeCount",
                                        dsSchemaTable.Tables["DeducteeDetails"].Rows.Count
                                            .ToString());
                                if (formulaCode.Contains("@TodaysDate"))
                                {
                                    string[] outFormats =
                                    {
                                        "d/M/yyyy", "d/M/yyyy hh:mm:ss tt", "M/d/yyyy", "M/d/yyyy hh:mm:ss tt",
                                        "d-M-yyyy", "d-M-yyyy hh:mm:ss tt", "M-d-yyyy", "M-d-yyyy hh:mm:ss tt"
                                    };
                                    //let's say this is the format the datetime is in
                                    //first convert it from string to datetime
                                    var todayDate = DateTime.Today.Date;
                                    // Today's date is turned into the current culture's short date
                                    // text and parsed back with the listed invariant patterns. A
                                    // culture whose short pattern matches none of them throws
                                    // FormatException.
                                    todayDate = DateTime.ParseExact(todayDate.ToShortDateString(), outFormats,
                                        CultureInfo.InvariantCulture, DateTimeStyles.None);
                                    // In a custom format, "/" is replaced by the current culture's
                                    // date separator, so the inserted text follows the machine's
                                    // settings.
                                    string replaceValue = todayDate.ToString("yyyy/MM/dd");
                                    formulaCode = formulaCode.Replace("@TodaysDate", replaceValue);
                                }

                                strReferenceVariable = "";
                                // When the result's text contains "System", as an object's type
                                // name would, the formula is evaluated again and its Value
                                // property is read instead.
                                strReferenceVariable =
                                    oSheet.Evaluate(formulaCode)
                                        .ToString();
                                if (strReferenceVariable.Contains("System"))
                                {
                                    strReferenceVariable = oSheet.Evaluate(formulaCode).Value.ToString();
                                }

                                schemaTableRow[column] =
                                    FormattingData(strReferenceVariable,
                                        formateType, format, split);
                            }

                            // rowcount advances for every schema row, whatever the mapping type,
                            // so it stays aligned with the sheet rows.
                            rowcount++;
                        }

                        // After the column is filled, child rows of this table are numbered from 1
                        // within each parent row whose ParentKey value equals their ChildKey: a
                        // parent with three children gives 1, 2, 3.
                        if (dr["DefaultValue"].ToString() == "@SrNoParentBased")
                        {
                            for (var i = 0; i <= dsSchemaTable.Tables[dr["ParentTable"].ToString()].Rows.Count - 1; i++)
                            {
                                var strKeyParentBasedValue =
                                    dsSchemaTable.Tables[dr["ParentTable"].ToString()].Rows[i][
                                            dr["ParentKey"].ToString()
                                        ]
                                        .ToString();

                                using (
                                    var dv =
                                        new DataView(dsSchemaTable.Tables[table]))
                                {
                                    // The filter compares ChildKey with the parent's value as a
                                    // quoted string literal.
                                    dv.RowFilter = dr["ChildKey"] + " = '" + strKeyParentBasedValue + "'";

                                    var j = 0;
                                    if (table.Contains("#"))
                                    {
                                        string strSheetName;
                                        int intCount;
                                        // For a continuation table such as "X#", numbering is
                                        // offset past the matching rows of the base table "X" (the
                                        // name with every '#' removed).
                                        strSheetName = table.Replace("#", "");
                                        // intCount is the number of '#' characters, reduced by one
                                        // when the table with one fewer '#' is absent. For "X##"
                                        // with "X#" present: intCount 2, and with 4 matching base
                                        // rows, j starts at 8, so the first row is numbered 9.
                                        intCount = table.Length - strSheetName.Length;
                                        if (!dsSchemaTable.Tables.Contains(table.Substring(0, table.Length - 1)))
                                            intCount--;
                                        using (
                                            var dv2 =
                                                new DataView(
                                                    dsSchemaTable.Tables[strSheetName])
                                            )
                                        {
                                            dv2.RowFilter = dr["ChildKey"] + " = '" + strKeyParentBasedValue + "'";
                                            j = dv2.Count*intCount;
                                        }
                                    }

                                    for (var iDv = 0; iDv <= dv.Count - 1; iDv++)
                                    {
                                        j++;
                                        // Assigning through the DataRowView writes straight into
                                        // the underlying row of dsSchemaTable.Tables[table].
                                        dv[iDv][column] = j;
                                    }

                                    dv.RowFilter = "";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure stops all further filling; the message goes out through
                // strErrorMessage, and the partly filled dsSchemaTable is still returned below.
                strErrorMessage = e.Message;
            }
            finally
            {
                // Cleanup runs only once Excel has been created: the workbook is closed without
                // saving, Excel is quit, commonModule.KillProcess is called, and the three COM
                // references are passed to releaseObject.
                if (oExcel != null)
                {
                    oBook.Close(false, Missing.Value, Missing.Value);
                    oExcel.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(oSheet);
                    commonModule.releaseObject(oBook);
                    commonModule.releaseObject(oExcel);
                }
            }

            return dsSchemaTable;
        }

        /// <summary>
        /// Formatting data as per format
        /// </summary>
        private string FormattingData(string value, string formateType, string formatValue, string strsplit)
        {
            DateTime dateValue;
            double doubleValue;
            // Null or empty input always comes back as an empty string.
            if (string.IsNullOrEmpty(value)) return value = "";
            // Split has the form "c~n": the value is split on character c and piece n is kept.
            // With "-~1", "12-34" gives "34". A separator longer than one character or an index
            // past the pieces throws to the caller.
            if (!string.IsNullOrEmpty(strsplit))
            {
                if (strsplit.Contains("~"))
                {
                    string[] splitStrings = strsplit.Split('~');
                    if (splitStrings.Length > 0)
                    {
                        if (value.Contains(Convert.ToChar(splitStrings[0])))
                        {
                            string[] splitValues = value.Split(Convert.ToChar(splitStrings[0]));
                            if (splitValues.Length > 0)
                            {
                                value = splitValues[Convert.ToInt32(splitStrings[1])];
                            }
                        }
                    }
                }
            }

            // The DATE check ignores case, but "Amount" and "Rate" below must match exactly.
            if (formateType.ToUpper() == "DATE")
            {
                value = value.Trim();
                if (value != "")
                {
                    bool result = DateTime.TryParse(value, out dateValue);
                    if (result)
                    {
                        // Parsable values containing "." are returned unchanged, skipping the
                        // Amount/Rate step as well.
                        if (value.Contains("."))
                        {
                            return value;
                        }

                        // Only values of at least ten characters are reformatted; shorter parsable
                        // dates keep their original text.
                        if (value.Length >= 10)
                        {
                            // The value is round-tripped through the current culture's short date
                            // text and parsed with the listed patterns. The result is always
                            // ddMMyyyy, and a culture pattern outside the list throws
                            // FormatException.
                            value = Convert.ToDateTime(value).ToShortDateString();
                            string[] outFormats =
                            {
                                "d/M/yyyy", "d/M/yyyy hh:mm:ss tt", "d/M/yyyy hh:mm:ss", "M/d/yyyy",
                                "M/d/yyyy hh:mm:ss tt", "M/d/yyyy hh:mm:ss", "d-M-yyyy", "d-M-yyyy hh:mm:ss tt",
                                "d-M-yyyy hh:mm:ss", "M-d-yyyy", "M-d-yyyy hh:mm:ss tt", "M-d-yyyy hh:mm:ss"
                            };
                            value = DateTime.ParseExact(value, outFormats, CultureInfo.InvariantCulture,
                                DateTimeStyles.None).ToString("ddMMyyyy");
                        }
                    }
                }
            }

            if (formateType == "Amount" || formateType == "Rate")
            {
                if (double.TryParse(value, out doubleValue))
                {
                    // The configured format is applied to the number. With "#.00", 0.5 becomes
                    // ".50", and the leading-dot rule below turns it into "0.50". Text that is not
                    // a number passes through unchanged.
                    value = string.Format("{0:" + formatValue + "}", doubleValue);
                    if (value.Substring(0, 1) == ".")
                    {
                        value = "0" + value;
                    }
                }

                // For Amount only, a bare ".00" is still turned into "0.00".
                if (value == ".00" && formateType == "Amount")
                {
                    value = "0.00";
                }
            }

            return value;
        }

        /// <summary>
        /// Find out all reference variables used in other tables and update Reference Variables 
        /// </summary>
        private Hashtable UpdateReferenceVariable(DataSet dsAllSheet, DataTable dtExcelMapConfig, string strFormNo)
        {
            // When no ReferenceVariable column exists, or no Variable rows remain after the
            // filter, an empty Hashtable is returned.
            var htRefValue = new Hashtable();
            if (!dtExcelMapConfig.Columns.Contains("ReferenceVariable")) return htRefValue;
            DataTable dtConfigData;
            try
            {
                // Variable rows whose ReferenceVariable equals the selected form number are left
                // out.
                dtConfigData =
                    (from p in dtExcelMapConfig.AsEnumerable()
                     where
                         p.Field<string>("ObjectModel") == "Variable" &&
                         p.Field<string>("ReferenceVariable") != strFormNo
                     select p).CopyToDataTable();
            }
            catch (InvalidOperationException)
            {
                return htRefValue;
            }

            for (var iRow = 0; iRow <= dtConfigData.Rows.Count - 1; iRow++)
            {
                // Each value is read from the first row of the named table in dsAllSheet. An empty
                // table throws, and a repeated ReferenceVariable makes Hashtable.Add throw
                // ArgumentException.
                htRefValue.Add(dtConfigData.Rows[iRow]["ReferenceVariable"].ToString(),
                    dsAllSheet.Tables[dtConfigData.Rows[iRow]["TableName"].ToString()].Rows[0][
                        dtConfigData.Rows[iRow]["Column"].ToString()].ToString());
            }

            return htRefValue;
        }
    }
}
