/*
 * Builds rows of a schema table for a correction return from sheets already loaded into a DataSet,
 * one method for challan tables and one for deductee tables. Each method keeps only the mapping
 * rows for the target table and form, then loops over the corrected-sheet rows, pairing each with
 * the submitted row that shares its old key, and fills one new schema row per pass by walking
 * every mapping row. A mapping row's ColNo and RowNo decide how a field is filled: a fixed
 * default, a computed value from corrected or submitted data, a per-row detail cell, or a single
 * fixed cell. htSheetStartRow comes from the caller and caches each sheet's configured start row,
 * which turns sheet row numbers into table indexes and positions the detail loop. Any exception is
 * logged, ends the method and is passed on to the caller.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Linq;
using eTdsWizard.ErrorTracing;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Fills dsSchemaTable.Tables[table] from the Challan_Corrected and Challan_Submitted
        /// tables in dsAllSheet. If no mapping row is a numeric-column DETAILS row, newCount never
        /// leaves 1, so the loop runs once and builds a single row from fixed cells and defaults;
        /// otherwise one row is added per pass over the corrected sheet. blnBlankTable is a
        /// by-value parameter that is reset below, so its value only steers this method and the
        /// caller never sees it.
        /// </summary>
        private void GetDataFromExcelToDataTableChallan(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            string colName = string.Empty;
            string rowNo = string.Empty;
            string colNo = string.Empty;
            string filePath = string.Empty;
            string sheetPath = string.Empty;
            string ddlFormNo = string.Empty;
            string value = string.Empty;
            string connectionString = string.Empty;
            string configPath = string.Empty;
            string sheetName = string.Empty;
            string FormateType, Split, Format, FlagCorrection, AltColNo, DefaultValue, SubmittedColNo, AltSheetName;
            DataRow dr, drCorrected;
            int count; int newCount;
            DataRow drChallan;
            int allowedRow, colNoInt;
            bool rowInt, colInt;
            int makeAdded;
            string tmpValue;
            string colChallanNoSubmitted;
            FormateType = string.Empty;
            Split = string.Empty;
            Format = string.Empty;
            AltSheetName = string.Empty;
            SubmittedColNo = string.Empty;
            FlagCorrection = string.Empty;
            AltColNo = string.Empty;
            DefaultValue = string.Empty;
            blnBlankTable = false;
            dr = drChallan = drCorrected = null;
            try
            {
                DataTable dtExcelMapConfigCol;

                // CopyToDataTable throws when no mapping row matches, so a table with no mapping
                // for this form ends in the catch, which passes the failure on.
                dtExcelMapConfigCol = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("DBTable") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                // Correction runs need eTdsCorrMode on every table except FileHeader, because the
                // DETAILS branch below writes to it; a schema table without that column makes that
                // branch throw.
                if (strproductName == "Correction" && table != "FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode")) dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");
                // Only corrected rows flagged NotNullRow "Y" are counted. This count later becomes
                // the loop bound, and when it is zero the table is marked blank.
                count = dsAllSheet.Tables["Challan_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                // The first column of the submitted sheet is used as its challan number and is
                // compared with ChallanNoOld.
                colChallanNoSubmitted = dsAllSheet.Tables["Challan_Submitted"].Columns[0].ColumnName;
                Int32 intSheetRow = 0;
                // newCount starts at 1, so the first pass always runs. The first DETAILS mapping
                // row then re-bases intSheetRow and raises newCount to count, which turns this
                // into a loop over the corrected rows. Example with StartRow 2 and count 3: pass
                // one reads row 0 and sets intSheetRow to 0, the increment makes it 1, passes then
                // read rows 1 and 2, and 3 < 3 ends the loop.
                for (newCount = 1, intSheetRow = 0; intSheetRow < newCount; intSheetRow++)
                {
                    if (count > 0)
                    {
                        // FirstOrDefault leaves drChallan null when no submitted row has the same
                        // trimmed challan number. Every fallback below checks for that null before
                        // it reads the submitted row.
                        drChallan = dsAllSheet.Tables["Challan_Submitted"].AsEnumerable().Where(s => (s.Field<string>(colChallanNoSubmitted) ?? string.Empty).Trim() == dsAllSheet.Tables["Challan_Corrected"].Rows[intSheetRow]["ChallanNoOld"].ToString().Trim()).FirstOrDefault();
                        // drCorrected is set only while count is positive; when count is zero it
                        // stays null.
                        drCorrected = dsAllSheet.Tables["Challan_Corrected"].Rows[intSheetRow];
                    }
                    // A fresh row is made on each pass. A mapping row that matches no case below
                    // leaves its column unset.
                    dr = dsSchemaTable.Tables[table].NewRow();
                    foreach (DataRow dr1 in dtExcelMapConfigCol.Rows)
                    {
                        colName = dr1["Column"].ToString();
                        sheetName = dr1["SheetName"].ToString();
                        rowNo = dr1["RowNo"].ToString();
                        colNo = dr1["ColNo"].ToString();
                        // These formatting columns are optional and are read only if the mapping
                        // table has them. All mapping rows share one table, so the values are
                        // either set for every row or stay empty.
                        if (dr1.Table.Columns.Contains("FormateType"))
                            FormateType = dr1["FormateType"].ToString();
                        if (dr1.Table.Columns.Contains("Split"))
                            Split = dr1["Split"].ToString();
                        if (dr1.Table.Columns.Contains("Format"))
                            Format = dr1["Format"].ToString();
                        // RowNo and ColNo hold either numbers or the keywords DETAILS, STATIC or
                        // STATICCOMPUTE. The TryParse results tell the numeric branches below
                        // whether to go on.
                        rowInt = int.TryParse(rowNo, out allowedRow);
                        colInt = int.TryParse(colNo, out colNoInt);
                        makeAdded = 0;
                        #region CheckForListAllowStartRowCanGreterThanOne

                        // makeAdded is the sheet's configured StartRow. A sheet missing from
                        // dtSheetListConfig passes null to int.Parse, which throws and ends the
                        // method through the catch.
                        if ((!string.IsNullOrEmpty(sheetName)))
                            makeAdded = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("ShetName") == sheetName).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                        // The first start row seen for a sheet is kept, including 0 for an empty
                        // sheet name. The hashtable belongs to the caller, so cached values also
                        // carry over between calls.
                        if (!htSheetStartRow.ContainsKey(sheetName))
                            htSheetStartRow.Add(sheetName, makeAdded);

                        // This check runs only on the first pass. When a sheet-backed mapping row
                        // that is not STATICCOMPUTE is reached and no corrected row is flagged,
                        // the table counts as blank; the break stops filling the row, and the
                        // check after the loop discards it and stops.
                        if (sheetName != "" && newCount == 1 && rowNo.ToUpper() != ("STATICCOMPUTE"))
                        {

                            if (count <= 0)
                            {
                                blnBlankTable = true;
                                break;
                            }
                        }


                        #endregion
                        // These columns are read without checking that they exist, so the mapping
                        // table must contain all of them.
                        FlagCorrection = dr1["FlagCorrection"].ToString();
                        AltColNo = dr1["AltColNo"].ToString();
                        DefaultValue = dr1["DefaultValue"].ToString();
                        SubmittedColNo = dr1["ColNo"].ToString();
                        AltSheetName = dr1["AltSheetName"].ToString();
                        value = ("");
                        // ColNo picks the kind of source first and RowNo refines it. Keywords are
                        // compared in upper case, so the casing in the config does not matter.
                        switch (colNo.ToUpper())
                        {
                            // A computed field is filled only when FlagCorrection is "N" and
                            // AltColNo is given; otherwise the column is blanked. The corrected
                            // row is read at index AltColNo but the submitted row at AltColNo - 1.
                            // So AltColNo 5 reads corrected index 5 and, if that formats to empty,
                            // submitted index 4.
                            case "STATICCOMPUTE":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {
                                            value = FormattingData(drCorrected[int.Parse(AltColNo)].ToString(), FormateType, Format, Split);
                                            if (string.IsNullOrEmpty(value) && drChallan != null)
                                            {
                                                value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            dr[colName] = value;
                                        }
                                        else
                                        {
                                            dr[colName] = "";
                                        }
                                        break;
                                    // A STATICCOMPUTE row number follows the same rule as the
                                    // DETAILS case just above.
                                    case "STATICCOMPUTE":
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {
                                            value = FormattingData(drCorrected[int.Parse(AltColNo)].ToString(), FormateType, Format, Split);
                                            if (string.IsNullOrEmpty(value) && drChallan != null)
                                            {
                                                value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            dr[colName] = value;
                                        }
                                        else
                                        {
                                            dr[colName] = "";
                                        }
                                        break;
                                }
                                break;
                            // A fixed field gets DefaultValue as it is, without FormattingData.
                            // Any other RowNo keyword leaves the column unset.
                            case "STATIC":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        dr[colName] = DefaultValue;
                                        break;
                                    case "STATIC":
                                        dr[colName] = DefaultValue;
                                        break;
                                }
                                break;
                            default:
                                // A ColNo that is neither a keyword nor a number leaves the column
                                // unset. For DETAILS rows, ColNo counts from one on the corrected
                                // sheet.
                                if (!colInt) break;switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        colNoInt--;
                                        // The first DETAILS mapping row of the first pass re-bases
                                        // the row index to StartRow minus 2, so the loop's
                                        // increment lands on StartRow - 1 for the second pass.
                                        // drCorrected for this pass was already taken from row 0,
                                        // so the current row is still filled from it.
                                        if (newCount == 1)
                                        {
                                            intSheetRow = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            newCount = count;
                                        }
                                        // Column 0 of the corrected row holds the correction mode,
                                        // which is copied into eTdsCorrMode. "ADD", in any case,
                                        // selects the else branch.
                                        dr["eTdsCorrMode"] = drCorrected[0].ToString();
                                        // Both arms find the value the same way. They read the
                                        // corrected cell at ColNo - 1, and if that formats to
                                        // empty and a submitted row matched, they read the
                                        // submitted cell at AltColNo - 1. Example: ColNo 7 and
                                        // AltColNo 6 read corrected index 6, else submitted index
                                        // 5.
                                        if (drCorrected[0].ToString().ToUpper() != "ADD")
                                        {
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (string.IsNullOrEmpty(value) && drChallan != null) value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                                // Only NILChallanIndicator falls back to
                                                // DefaultValue, and only when both sources give
                                                // nothing.
                                                if (colName == "NILChallanIndicator" && string.IsNullOrEmpty(value)) value = DefaultValue;
                                            }
                                            else
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                // Here FlagCorrection is not "Y", so the enclosing
                                                // condition has not checked AltColNo; the submitted
                                                // fallback therefore checks it itself.
                                                if (string.IsNullOrEmpty(value) && drChallan != null && !string.IsNullOrEmpty(AltColNo))
                                                    value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (colName == "NILChallanIndicator" && string.IsNullOrEmpty(value)) value = DefaultValue;
                                            }
                                        }
                                        else
                                        {
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (string.IsNullOrEmpty(value) && drChallan != null) value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (colName == "NILChallanIndicator" && string.IsNullOrEmpty(value)) value = DefaultValue;
                                            }
                                            else
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (string.IsNullOrEmpty(value) && drChallan != null && !string.IsNullOrEmpty(AltColNo))
                                                    value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (colName == "NILChallanIndicator" && string.IsNullOrEmpty(value)) value = DefaultValue;
                                            }
                                        }
                                        // The value is written even when every source is empty, so
                                        // the column becomes an empty string rather than staying
                                        // unset.
                                        dr[colName] = value;
                                        break;
                                    default:
                                        // A numeric RowNo names one fixed cell. RowNo minus
                                        // StartRow gives the table index and ColNo - 1 gives the
                                        // column. Example: RowNo 5, ColNo 4 and StartRow 2 read
                                        // Rows[3][3].
                                        if (!rowInt) break;
                                        allowedRow -= makeAdded;
                                        colNoInt--;
                                        tmpValue = dsAllSheet.Tables[sheetName].Rows[allowedRow][colNoInt].ToString();
                                        // In a row flagged NotNullRow "Y", an empty cell is
                                        // replaced by the cell one column to its left, which is
                                        // index 2 in the example. A row that is not flagged keeps
                                        // the empty value.
                                        if (string.IsNullOrEmpty(tmpValue) && dsAllSheet.Tables[sheetName].Rows[allowedRow]["NotNullRow"].ToString() == "Y")
                                            value = FormattingData(dsAllSheet.Tables[sheetName].Rows[allowedRow][colNoInt - 1].ToString(), FormateType, Format, Split);
                                        else
                                            value = FormattingData(tmpValue, FormateType, Format, Split);
                                        dr[colName] = value;
                                        // For the Deductor sheet in BatchHeader, a value in this
                                        // raw cell or in the cell to its right (indexes 3 and 4 in
                                        // the example) sets mode C1 and update indicator 1. The
                                        // test uses tmpValue, not the value taken from the
                                        // left-hand cell.
                                        if (table == "BatchHeader" && sheetName == "Deductor")
                                        {
                                            if (!(string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[allowedRow][colNoInt + 1].ToString()) && string.IsNullOrEmpty(tmpValue)))
                                            {
                                                dr["eTdsCorrMode"] = "C1";
                                                dr["BatchUpdationIndicator"] = "1";
                                            }
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    // A blank table adds nothing and stops the outer loop; otherwise each pass
                    // adds exactly one row.
                    if (!blnBlankTable)
                        dsSchemaTable.Tables[table].Rows.Add(dr);
                    else
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is passed on to the caller.
                Logger.WriteLog(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Runs the same mapping pass as the challan method, but over Deductee_Corrected and
        /// Deductee_Submitted. It uses a two-part key to find the submitted row, uses other
        /// fallback orders for some columns, and has no BatchHeader handling.
        /// </summary>
        private void GetDataFromExcelToDataTableDeductee(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            string colName = string.Empty;
            string rowNo = string.Empty;
            string colNo = string.Empty;
            string filePath = string.Empty;
            string sheetPath = string.Empty;
            string ddlFormNo = string.Empty;
            string value = string.Empty;
            string configPath = string.Empty;
            string sheetName = string.Empty;
            string FormateType, Split, Format, FlagCorrection, AltColNo, DefaultValue, SubmittedColNo, AltSheetName, columnChallanNo, columnDeducteeNo;
            DataRow dr, drCorrected;
            int count; int newCount;
            DataRow drChallan;
            int allowedRow, colNoInt;
            bool rowInt, colInt;
            int makeAdded;
            string tmpValue;
            FormateType = string.Empty;
            Split = string.Empty;
            Format = string.Empty;
            AltSheetName = string.Empty;
            SubmittedColNo = string.Empty;
            FlagCorrection = string.Empty;
            AltColNo = string.Empty;
            DefaultValue = string.Empty;
            blnBlankTable = false;
            dr = drChallan = drCorrected = null;
            try
            {
                DataTable dtExcelMapConfigCol;

                dtExcelMapConfigCol = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("DBTable") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                if (strproductName == "Correction" && table != "FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode")) dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");
                // As with challans, the flagged deductee corrections set the loop bound and drive
                // the blank-table test.
                count = dsAllSheet.Tables["Deductee_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                // The submitted sheet is keyed by its first two columns: column 1 is compared with
                // ChallanNoOld and column 0 with DeducteeNoOld, and both must match.
                columnChallanNo = dsAllSheet.Tables["Deductee_Submitted"].Columns[1].ColumnName;
                columnDeducteeNo = dsAllSheet.Tables["Deductee_Submitted"].Columns[0].ColumnName;
                Int32 intSheetRow = 0;
                for (newCount = 1, intSheetRow = 0; intSheetRow < newCount; intSheetRow++)
                {
                    if (count > 0)
                    {
                        // Any exception in the lookup leaves drChallan null; a null key cell is
                        // read as empty. The guarded fallbacks then skip the submitted row
                        // instead of the whole method stopping.
                        try
                        {
                            drChallan = dsAllSheet.Tables["Deductee_Submitted"].AsEnumerable().Where(s => (s.Field<string>(columnChallanNo) ?? string.Empty).Trim() == dsAllSheet.Tables["Deductee_Corrected"].Rows[intSheetRow]["ChallanNoOld"].ToString().Trim() && (s.Field<string>(columnDeducteeNo) ?? string.Empty).Trim() == dsAllSheet.Tables["Deductee_Corrected"].Rows[intSheetRow]["DeducteeNoOld"].ToString().Trim()).FirstOrDefault();
                        }
                        catch (Exception ex)
                        {
                            drChallan = null;
                        }
                        drCorrected = dsAllSheet.Tables["Deductee_Corrected"].Rows[intSheetRow];
                    }
                    dr = dsSchemaTable.Tables[table].NewRow();
                    foreach (DataRow dr1 in dtExcelMapConfigCol.Rows)
                    {
                        colName = dr1["Column"].ToString();
                        sheetName = dr1["SheetName"].ToString();
                        rowNo = dr1["RowNo"].ToString();
                        colNo = dr1["ColNo"].ToString();
                        if (dr1.Table.Columns.Contains("FormateType"))
                            FormateType = dr1["FormateType"].ToString();
                        if (dr1.Table.Columns.Contains("Split"))
                            Split = dr1["Split"].ToString();
                        if (dr1.Table.Columns.Contains("Format"))
                            Format = dr1["Format"].ToString();
                        rowInt = int.TryParse(rowNo, out allowedRow);
                        colInt = int.TryParse(colNo, out colNoInt);
                        makeAdded = 0;
                        #region CheckForListAllowStartRowCanGreterThanOne

                        // Uses the same StartRow lookup and caching as the challan method; a sheet
                        // that is not listed makes int.Parse throw.
                        if ((!string.IsNullOrEmpty(sheetName)))
                            makeAdded = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("ShetName") == sheetName).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                        if (!htSheetStartRow.ContainsKey(sheetName))
                            htSheetStartRow.Add(sheetName, makeAdded);

                        // This is the same first-pass blank test: with no flagged deductee
                        // corrections, no row is added.
                        if (sheetName != "" && newCount == 1 && rowNo.ToUpper() != ("STATICCOMPUTE"))
                        {

                            if (count <= 0)
                            {
                                blnBlankTable = true;
                                break;
                            }
                        }


                        #endregion
                        // These mapping columns are read without a presence check, so a missing
                        // one throws on first access.
                        FlagCorrection = dr1["FlagCorrection"].ToString();
                        AltColNo = dr1["AltColNo"].ToString();
                        DefaultValue = dr1["DefaultValue"].ToString();
                        SubmittedColNo = dr1["ColNo"].ToString();
                        value = ("");
                        switch (colNo.ToUpper())
                        {
                            case "STATICCOMPUTE":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        // Computed fields follow the challan rule: the corrected
                                        // row at index AltColNo, then the submitted row at
                                        // AltColNo - 1, and only when FlagCorrection is "N".
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {
                                            value = FormattingData(drCorrected[int.Parse(AltColNo)].ToString(), FormateType, Format, Split);
                                            if (string.IsNullOrEmpty(value) && drChallan != null)
                                            {
                                                value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            dr[colName] = value;
                                        }
                                        else
                                        {
                                            dr[colName] = "";
                                        }
                                        break;
                                    case "STATICCOMPUTE":
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {
                                            value = FormattingData(drCorrected[int.Parse(AltColNo)].ToString(), FormateType, Format, Split);
                                            if (string.IsNullOrEmpty(value) && drChallan != null)
                                            {
                                                value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            dr[colName] = value;
                                        }
                                        else
                                        {
                                            dr[colName] = "";
                                        }
                                        break;
                                }
                                break;
                            // Defaults are copied without formatting; other RowNo keywords leave
                            // the column unset.
                            case "STATIC":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        dr[colName] = DefaultValue;
                                        break;
                                    case "STATIC":
                                        dr[colName] = DefaultValue;
                                        break;
                                }
                                break;
                            default:
                                if (!colInt) break;switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        colNoInt--;
                                        // Re-bases the row index on the first DETAILS mapping row,
                                        // exactly as the challan method does.
                                        if (newCount == 1)
                                        {
                                            intSheetRow = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            newCount = count;
                                        }
                                        // The mode comes from corrected column 0. Rows that are
                                        // not ADD use the per-column fallback orders below.
                                        dr["eTdsCorrMode"] = drCorrected[0].ToString();
                                        if (drCorrected[0].ToString().ToUpper() != "ADD")
                                        {
                                            // With FlagCorrection "Y", LastDeducteePAN tries the
                                            // corrected cell first and then the submitted one.
                                            // Every other column tries the submitted cell at
                                            // AltColNo - 1 first and the corrected cell at ColNo -
                                            // 1 second. Example: ColNo 8 and AltColNo 7 try
                                            // submitted index 6, then corrected index 7. value
                                            // starts empty for each mapping row, so these tests
                                            // see only this row's result.
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {
                                                if (colName == "LastDeducteePAN")
                                                    value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);

                                                if (drChallan != null && string.IsNullOrEmpty(value))
                                                    value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);

                                                if (string.IsNullOrEmpty(value))
                                                    value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            else
                                            {
                                                // EmployeeSerialNo ignores ColNo and AltColNo and is
                                                // read from index 2 of the submitted row, so it
                                                // needs a matched submitted row.
                                                if (colName == "EmployeeSerialNo")
                                                {
                                                    if (drChallan != null)
                                                        value = FormattingData(drChallan[2].ToString(), FormateType, Format, Split);
                                                }
                                                else
                                                {
                                                    // Every other column tries the corrected cell first,
                                                    // then the submitted cell when AltColNo is set.
                                                    value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                    if (string.IsNullOrEmpty(value) && drChallan != null && !string.IsNullOrEmpty(AltColNo))
                                                        value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // ADD rows always try the corrected cell first. Unlike
                                            // the challan method, no column here falls back to
                                            // DefaultValue.
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (string.IsNullOrEmpty(value) && drChallan != null) value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                            else
                                            {
                                                value = FormattingData(drCorrected[int.Parse(SubmittedColNo) - 1].ToString(), FormateType, Format, Split);
                                                if (string.IsNullOrEmpty(value) && drChallan != null && !string.IsNullOrEmpty(AltColNo))
                                                    value = FormattingData(drChallan[int.Parse(AltColNo) - 1].ToString(), FormateType, Format, Split);
                                            }
                                        }
                                        // An empty result is still written, so the column becomes
                                        // an empty string.
                                        dr[colName] = value;
                                        break;
                                    default:
                                        // A fixed cell is found by RowNo minus StartRow and ColNo
                                        // - 1. An empty cell in a flagged row uses its left
                                        // neighbour, as for challans.
                                        if (!rowInt) break;
                                        allowedRow -= makeAdded;
                                        colNoInt--;
                                        tmpValue = dsAllSheet.Tables[sheetName].Rows[allowedRow][colNoInt].ToString();
                                        if (string.IsNullOrEmpty(tmpValue) && dsAllSheet.Tables[sheetName].Rows[allowedRow]["NotNullRow"].ToString() == "Y")
                                            value = FormattingData(dsAllSheet.Tables[sheetName].Rows[allowedRow][colNoInt - 1].ToString(), FormateType, Format, Split);
                                        else
                                            value = FormattingData(tmpValue, FormateType, Format, Split);
                                        dr[colName] = value;
                                        break;
                                }
                                break;
                        }
                    }
                    // A blank table adds nothing; otherwise exactly one row is added per pass.
                    if (!blnBlankTable)
                        dsSchemaTable.Tables[table].Rows.Add(dr);
                    else
                        break;
                }
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is passed on to the caller.
                Logger.WriteLog(ex.Message);
                throw;
            }
        }
    }
}
