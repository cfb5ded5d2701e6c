/*
 * Builds rows for a named table in dsSchemaTable from worksheet tables already loaded into
 * dsAllSheet, following the mapping rows in dtExcelMapConfig that match the table name and form
 * number. Each mapping row names a destination column and gives a source sheet, row and column.
 * Numeric row and column values address one cell, while the keywords STATIC, STATICCOMPUTE and
 * DETAILS pick a default value, a computed lookup, or a read from the current row of a detail
 * sheet. The first DETAILS mapping reached turns the single pass into one pass per non-null sheet
 * row, so each pass yields one output row. The first method reads any named sheet; the second
 * reads detail values from Challan_Corrected, falls back to the matching Challan_Submitted row,
 * and then drops duplicate rows. Both record each sheet's configured start row in the shared
 * htSheetStartRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Adds at most one row per pass to dsSchemaTable.Tables[table], filling each mapped column
        /// from dsAllSheet. Mapping rows run in table order, so which pass index a row reads
        /// depends on where the first DETAILS mapping sits. The method returns without adding a row
        /// as soon as a mapped sheet has no row flagged NotNullRow = "Y".
        /// </summary>
        private void GetDataFromExcelToDataTableFileHeader(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {

            // The flag is cleared before any mapping is read, so rows are added unless an empty
            // source sheet is found during this call.
            blnBlankTable = false;

            string formno = string.Empty;
            string colname = string.Empty;
            string colname2 = string.Empty;
            string colSubHeader = string.Empty;
            string FlagCorrection = string.Empty;
            string AltColNo = string.Empty;
            string defVal = string.Empty;
            string AltsheetName = string.Empty;
            string DestColNo = string.Empty;
            string dt = string.Empty;
            string columnName = string.Empty;
            string altDataType = string.Empty;

            string sheetName = string.Empty;
            string colNo = string.Empty;
            string rowNo = string.Empty;
            string destDataType = string.Empty;
            string format = string.Empty;
            string split = string.Empty;


            DataRow dr = null;
            // CopyToDataTable throws InvalidOperationException when no mapping row matches both
            // the table and the form, so every table passed in needs at least one mapping for the
            // selected form.
            DataTable dtFilterExcelMap = dtExcelMapConfig
                .AsEnumerable().Where(s => s.Field<string>("TableName") == table
                    && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable<DataRow>();

            // For Correction runs, every table except FileHeader gets an eTdsCorrMode column.
            // DETAILS mappings and the BatchHeader/Deductor rule write to that column, so for
            // other product names it must already exist in the schema.
            if (strproductName == "Correction")
            {
                if(table !="FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))
                dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");// FileHeader is not required correction mode
            }



            // loopno starts at 1 so that at least one pass runs. The DETAILS branch raises it to
            // the number of non-null sheet rows. While it is still 1, the empty-sheet check below
            // stays active.
            int loopno = 1;

            for (int loopnoindex = 0; loopnoindex < loopno; loopnoindex++)
            {
                // Each pass builds a new row. The row joins the table only after every mapping has
                // been applied, and only if no empty sheet was met.
                dr = dsSchemaTable.Tables[table].NewRow();
                foreach (DataRow drExcelMap in dtFilterExcelMap.Rows)
                {
                    columnName = drExcelMap["Column"].ToString();
                    sheetName = drExcelMap["SheetName"].ToString();
                    rowNo = drExcelMap["RowNo"].ToString();
                    colNo = drExcelMap["ColNo"].ToString();

                    // These optional mapping columns are read only when the config table has them.
                    // Because the check is on the table's columns, either every row sets them or
                    // none do, and in the latter case they stay empty.
                    if (drExcelMap.Table.Columns.Contains("FormateType"))
                        destDataType = drExcelMap["FormateType"].ToString();
                    if (drExcelMap.Table.Columns.Contains("Split"))
                        split = drExcelMap["Split"].ToString();
                    if (drExcelMap.Table.Columns.Contains("Format"))
                        format = drExcelMap["Format"].ToString();
                    int rowtemp, coltemp;
                    // RowNo and ColNo hold either a number, a 1-based cell position, or a keyword.
                    // The TryParse results choose between the cell branch and the keyword branches
                    // further down.
                    bool rowTempflag = int.TryParse(rowNo, out rowtemp);
                    bool colTempflag = int.TryParse(colNo, out coltemp);
                    int sheetStartRow = 0;
                    // The start row comes from the sheet list entry that matches both the sheet
                    // and the form. If no entry matches, FirstOrDefault gives null and int.Parse
                    // throws.
                    if (!string.IsNullOrEmpty(sheetName))
                        sheetStartRow = int.Parse(
                            dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo)
                            .Select(s => s.Field<string>("StartRow")).FirstOrDefault());
                    // The Hashtable is shared with the caller and keeps the first start row
                    // recorded for each sheet name. Mappings with no sheet are stored under the
                    // empty-string key with 0.
                    if (!htSheetStartRow.ContainsKey(sheetName))
                        htSheetStartRow.Add(sheetName, sheetStartRow);

                    // The empty-sheet check runs only before the row count is known (loopno == 1)
                    // and skips mappings whose RowNo is STATICCOMPUTE.
                    if (sheetName != "" && loopno == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                    {
                        // A sheet with no row flagged NotNullRow = "Y" ends the mapping loop at
                        // once. The row built so far is then thrown away by the return after the
                        // loop.
                        if (!(dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count() > 0))
                        {

                            blnBlankTable = true;
                            break;
                        }
                    }
                    FlagCorrection = drExcelMap["FlagCorrection"].ToString();
                    AltColNo = drExcelMap["AltColNo"].ToString(); // actual xml columns number
                    defVal = drExcelMap["DefaultValue"].ToString();
                    DestColNo = drExcelMap["ColNo"].ToString();
                    AltsheetName = drExcelMap["AltSheetName"].ToString();//sheet used to refer colnormap sheet
                    // dt and colname are reset for each mapping. Because of this, the "NIL Challan
                    // Indicator" checks further down only match when this mapping's own alternate
                    // lookup set colname.
                    dt = "";
                    colname = string.Empty;



                    // The cases compare upper-cased text, so the keywords in the config are
                    // case-insensitive. Any ColNo other than STATICCOMPUTE or STATIC falls to the
                    // default case.
                    switch (colNo.ToUpper())
                    {
                        case "STATICCOMPUTE":
                            // The DETAILS and STATICCOMPUTE row keywords take identical steps
                            // here. Any other RowNo leaves the column unset.
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    // A lookup happens only when FlagCorrection is "N" and an
                                    // alternate sheet is named. Every other combination writes an
                                    // empty string.
                                    if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltsheetName))
                                    {

                                        // Here AltColNo is used directly as a zero-based index,
                                        // one column to the right of the 1-based position it
                                        // names. For example, AltColNo 3 reads column index 3. The
                                        // row index is the current pass index.
                                        dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(AltColNo)].ToString(), destDataType, format, split);


                                        // When the sheet cell formats to empty, the value is
                                        // looked up in the alternate sheet. Its first column name
                                        // serves as the sub-header and column AltColNo-1 as the
                                        // value column. For example, AltColNo 3 gives column index
                                        // 2.
                                        if (string.IsNullOrEmpty(dt) && !string.IsNullOrEmpty(AltsheetName))
                                        {
                                            formno = FlagCorrection;
                                            colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName;
                                            colname = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].ColumnName;
                                            altDataType = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].DataType.Name;

                                            // GetDataUsingCorrectionFlag sets dt through its out
                                            // parameter. The result is then passed through
                                            // FormattingData again, so the stored value gets the
                                            // same shaping as a direct read.
                                            GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                            dt = FormattingData(dt, destDataType, format, split);
                                        }

                                        dr[columnName] = dt;
                                    }
                                    else
                                    {
                                        dr[columnName] = "";
                                    }

                                    break;
                                case "STATICCOMPUTE":
                                    if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltsheetName))
                                    {
                                        dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(AltColNo)].ToString(), destDataType, format, split);
                                        if (string.IsNullOrEmpty(dt) && !string.IsNullOrEmpty(AltsheetName))
                                        {
                                            formno = FlagCorrection;
                                            colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName;
                                            colname = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].ColumnName;
                                            altDataType = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].DataType.Name;
                                            GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                            dt = FormattingData(dt, destDataType, format, split);

                                        }
                                        dr[columnName] = dt;
                                    }
                                    else
                                    {

                                        dr[columnName] = "";
                                    }
                                    break;
                                default:
                                    break;
                            }

                            break;
                        // STATIC mappings copy DefaultValue for the DETAILS and STATIC row
                        // keywords. These mappings never touch the sheets, so they repeat
                        // unchanged in every pass.
                        case "STATIC":
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    dr[columnName] = defVal;
                                    break;
                                case "STATIC":
                                    dr[columnName] = defVal;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            // A ColNo that is neither a keyword nor a number skips this mapping,
                            // and the column keeps its default value.
                            if (!colTempflag)
                                continue;
                            switch (rowNo.ToUpper())
                            {

                                case "DETAILS":
                                    // This decrement is not read anywhere in the DETAILS branch,
                                    // which takes its columns from DestColNo and AltColNo instead.
                                    coltemp -= 1;
                                    // On the first DETAILS mapping, the pass index jumps to start
                                    // row minus 2 and loopno becomes the count of non-null rows.
                                    // For example, start row 2 with 5 such rows reads positions 0
                                    // to 4. Start row 3 with 5 rows reads positions 1 to 4, since
                                    // the for loop increments the index after this pass. Mappings
                                    // handled earlier in this first pass had already read position
                                    // 0.
                                    if (loopno == 1)
                                    {
                                        loopnoindex = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                        loopno = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                    }

                                    // Column 0 of the detail row holds the correction mode. This
                                    // line needs the eTdsCorrMode column, which is added above
                                    // only for Correction runs.
                                    dr["eTdsCorrMode"] = dsAllSheet.Tables[sheetName].Rows[loopnoindex][0].ToString();
                                    // The ADD branch and the non-ADD branch take the same lookup
                                    // order, so the mode only affects the eTdsCorrMode value.
                                    if (dsAllSheet.Tables[sheetName].Rows[loopnoindex][0].ToString().ToUpper() != "ADD")
                                    {
                                        formno = FlagCorrection;
                                        // With FlagCorrection "Y" and an alternate sheet, the
                                        // alternate lookup comes first, using column 0 as the
                                        // sub-header and column 1 as the indicator. The sheet cell
                                        // at DestColNo-1 is used only when that lookup formats to
                                        // empty.
                                        if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltsheetName))
                                        {
                                            colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName; // map column name; colindicator
                                            colname2 = dsAllSheet.Tables[AltsheetName].Columns[1].ColumnName; // colIndicator
                                            colname = dsAllSheet.Tables[AltsheetName].Columns[int.Parse(AltColNo) - 1].ColumnName; // map column name; actual column name (colname)
                                            altDataType = dsAllSheet.Tables[AltsheetName].Columns[int.Parse(AltColNo) - 1].DataType.Name;
                                            GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                            dt = FormattingData(dt, destDataType, format, split);
                                            if (string.IsNullOrEmpty(dt)) // if no value available get the value from xml
                                                dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);

                                            

                                            // If the NIL challan indicator is still empty after
                                            // both sources, it falls back to the mapping's
                                            // DefaultValue.
                                            if (colname == "NIL Challan Indicator" && string.IsNullOrEmpty(dt))
                                                dt = defVal; // temporary solution for correction C3

                                        }
                                        else
                                        {
                                            // Otherwise, the sheet cell at DestColNo-1 is read
                                            // first. DestColNo is the mapping's ColNo, so ColNo 4
                                            // reads column index 3.
                                            dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                            if (string.IsNullOrEmpty(dt) && !string.IsNullOrEmpty(AltsheetName))
                                            {
                                                // In this fallback, the sub-header and indicator
                                                // columns are swapped compared with the "Y" path:
                                                // column 1 is the sub-header and column 0 is the
                                                // indicator.
                                                colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[1].ColumnName; // map column name; colindicator
                                                colname2 = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName; // colIndicator
                                                colname = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].ColumnName; // map column name; actual column name (colname)
                                                altDataType = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].DataType.Name;
                                                GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                                dt = FormattingData(dt, destDataType, format, split);
                                            }

                                            if (colname == "NIL Challan Indicator" && string.IsNullOrEmpty(dt))
                                                dt = defVal; // temporary solution for correction C3

                                        }
                                    }
                                    else
                                    {

                                        formno = FlagCorrection;
                                        // This ADD-mode block repeats the non-ADD steps in the
                                        // same order, with the same column choices.
                                        if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltsheetName))
                                        {
                                            colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName; // map column name; colindicator
                                            colname2 = dsAllSheet.Tables[AltsheetName].Columns[1].ColumnName; // colIndicator
                                            colname = dsAllSheet.Tables[AltsheetName].Columns[int.Parse(AltColNo) - 1].ColumnName; // map column name; actual column name (colname)
                                            altDataType = dsAllSheet.Tables[AltsheetName].Columns[int.Parse(AltColNo) - 1].DataType.Name;
                                            GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                            dt = FormattingData(dt, destDataType, format, split);
                                            if (string.IsNullOrEmpty(dt)) // if no value available get the value from xml
                                                dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);


                                            
                                            if (colname == "NIL Challan Indicator" && string.IsNullOrEmpty(dt))
                                                dt = defVal; // temporary solution for correction C3

                                        }
                                        else
                                        {
                                            dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[loopnoindex][int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                            if (string.IsNullOrEmpty(dt) && !string.IsNullOrEmpty(AltsheetName))
                                            {
                                                colSubHeader = dsAllSheet.Tables[AltsheetName].Columns[1].ColumnName; // map column name; colindicator
                                                colname2 = dsAllSheet.Tables[AltsheetName].Columns[0].ColumnName; // colIndicator
                                                colname = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].ColumnName; // map column name; actual column name (colname)
                                                altDataType = dsAllSheet.Tables[AltsheetName].Columns[Convert.ToInt32(AltColNo) - 1].DataType.Name;
                                                GetDataUsingCorrectionFlag(formno, AltsheetName, sheetName, dsAllSheet, drExcelMap, colSubHeader, colname, altDataType, loopnoindex, out dt, colname2);
                                                dt = FormattingData(dt, destDataType, format, split);
                                            }
                                            if (colname == "NIL Challan Indicator" && string.IsNullOrEmpty(dt))
                                                dt = defVal; // temporary solution for correction C3
                                        }
                                    }

                                    // The value is written once per mapping after all fallbacks.
                                    // If no source produced anything, that value is an empty
                                    // string.
                                    dr[columnName] = dt;



                                    break;
                                default:
                                    string checkValue;
                                    // A numeric ColNo combined with a non-numeric RowNo other than
                                    // DETAILS skips the mapping.
                                    if (!rowTempflag)
                                        continue;
                                    else
                                    {
                                        // The 1-based sheet row is turned into an index in the
                                        // loaded table by subtracting the start row. For example,
                                        // RowNo 5 with start row 3 gives index 2, and ColNo 4
                                        // gives column index 3.
                                        rowtemp = rowtemp - sheetStartRow;
                                        coltemp = coltemp - 1;
                                        checkValue = dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp].ToString();

                                        // An empty cell in a non-null row is replaced by the cell
                                        // to its left. When this fallback fires, ColNo must be at
                                        // least 2, since ColNo 1 would index column -1 and throw.
                                        if (string.IsNullOrEmpty(checkValue) && dsAllSheet.Tables[sheetName].Rows[rowtemp]["NotNullRow"].ToString() == "Y")
                                            dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp - 1].ToString(), destDataType, format, split);// for Challan SlNo comes as S.SlNo
                                        else
                                            dt = FormattingData(checkValue, destDataType, format, split);
                                        dr[columnName] = dt;

                                        // For BatchHeader rows mapped from the Deductor sheet, a
                                        // value in the mapped cell or in the cell to its right
                                        // marks the batch as a C1 correction with
                                        // BatchUpdationIndicator "1". The table needs both columns
                                        // for this.
                                        if (table == "BatchHeader" && sheetName == "Deductor")
                                        {
                                            if (!string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp + 1].ToString())
                                                || !string.IsNullOrEmpty(checkValue))
                                            {
                                                dr["eTdsCorrMode"] = "C1";
                                                dr["BatchUpdationIndicator"] = "1";
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
                // A row is added only when no empty sheet was met. Otherwise the method returns at
                // once, so no later passes run.
                if (!blnBlankTable)
                    dsSchemaTable.Tables[table].Rows.Add(dr);
                else
                    return;
            }
        }

        /// <summary>
        /// Builds one row per non-null Challan_Corrected row, then replaces
        /// dsSchemaTable.Tables[table] with a copy that has no duplicate rows. Values come mainly
        /// from the corrected row, with the Challan_Submitted row that has the same challan number
        /// as the fallback. Errors are logged and rethrown.
        /// </summary>
        private void GetDataFromExcelToDataTableChallan(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            // The flag is cleared before any mapping is read, so rows are added unless the
            // empty-sheet check trips during this call.
            blnBlankTable = false;

            string FlagCorrection = string.Empty;
            string AltColNo = string.Empty;
            string defVal = string.Empty;
            string AltsheetName = string.Empty;
            string DestColNo = string.Empty;
            string dt = string.Empty;
            string columnName = string.Empty;

            string sheetName = string.Empty;
            string colNo = string.Empty;
            string rowNo = string.Empty;
            string destDataType = string.Empty;
            string format = string.Empty;
            string split = string.Empty;
            string colChallanNoSubmitted = string.Empty;

            DataRow dr = null;
            DataRow dr1 = null;
            DataRow dr2 = null;

            try
            {
                // CopyToDataTable throws when no mapping row matches the table and form, and the
                // catch below logs and rethrows that exception too.
                DataTable dtFilterExcelMap = dtExcelMapConfig
                .AsEnumerable().Where(s => s.Field<string>("TableName") == table
                    && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable<DataRow>();

                // This only affects Correction runs: every table except FileHeader gets an
                // eTdsCorrMode column, which the DETAILS branch writes on every pass.
                if (strproductName == "Correction")
                {
                    if (table != "FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))

                        dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");// FileHeader is not required correction mode
                }
                // The count of Challan_Corrected rows flagged NotNullRow = "Y" serves both as the
                // empty-sheet test and as the final pass count.
                int loopno1 = dsAllSheet.Tables["Challan_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();

                // The first column of Challan_Submitted is the key that each corrected row's
                // column 1 is matched against.
                colChallanNoSubmitted = dsAllSheet.Tables["Challan_Submitted"].Columns[0].ColumnName;


                int loopno = 1;
                DataTable temptb;
                DataTable temptb1;
                // Each pass pairs one corrected row with at most one submitted row before the
                // mappings run.
                for (int loopnoindex = 0; loopnoindex < loopno; loopnoindex++)
                {
                    if (loopno1 > 0)
                    {
                        // dr2 is the first submitted row whose first column, compared as text,
                        // equals column 1 of the corrected row at the current pass index. It is
                        // null when no submitted row matches, and every fallback to dr2 checks for
                        // that.
                        dr2 = dsAllSheet.Tables["Challan_Submitted"].AsEnumerable().Where(s => (s.Field<object>(colChallanNoSubmitted) != null && s.Field<object>(colChallanNoSubmitted).ToString() == dsAllSheet.Tables["Challan_Corrected"].Rows[loopnoindex][1].ToString())).FirstOrDefault();
                        // dr1 and dr2 are fixed at the top of each pass. During the first pass
                        // they come from corrected row 0, even after a DETAILS mapping moves
                        // loopnoindex. When loopno1 is 0, both stay null.
                        dr1 = dsAllSheet.Tables["Challan_Corrected"].Rows[loopnoindex];
                    }
                    dr = dsSchemaTable.Tables[table].NewRow();
                    foreach (DataRow drExcelMap in dtFilterExcelMap.Rows)
                    {
                        columnName = drExcelMap["Column"].ToString();
                        sheetName = drExcelMap["SheetName"].ToString();
                        rowNo = drExcelMap["RowNo"].ToString();
                        colNo = drExcelMap["ColNo"].ToString();

                        if (drExcelMap.Table.Columns.Contains("FormateType"))
                            destDataType = drExcelMap["FormateType"].ToString();
                        if (drExcelMap.Table.Columns.Contains("Split"))
                            split = drExcelMap["Split"].ToString();
                        if (drExcelMap.Table.Columns.Contains("Format"))
                            format = drExcelMap["Format"].ToString();

                        int rowtemp, coltemp;

                        bool rowTempflag = int.TryParse(rowNo, out rowtemp);

                        bool colTempflag = int.TryParse(colNo, out coltemp);

                        int sheetStartRow = 0;

                        // If the sheet list has no start row for this sheet and form, int.Parse
                        // receives null and throws. The catch below then logs and rethrows the
                        // exception.
                        if (!string.IsNullOrEmpty(sheetName))
                            sheetStartRow = int.Parse(
                            dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo)
                            .Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                        // The shared Hashtable keeps the first start row seen for each sheet
                        // across both methods and across calls.
                        if (!htSheetStartRow.ContainsKey(sheetName))
                            htSheetStartRow.Add(sheetName, sheetStartRow);
                        if (sheetName != "" && loopno == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                        {
                            // Unlike the first method, the empty test here looks only at
                            // Challan_Corrected's non-null count, whichever sheet the mapping
                            // names.
                            if (!(loopno1 > 0))
                            {
                                blnBlankTable = true;
                                // Breaking here leaves the partly built row out of the table. The
                                // for loop then breaks too, and the duplicate removal below still
                                // runs on the rows the table already holds.
                                break;
                            }
                        }


                        FlagCorrection = drExcelMap["FlagCorrection"].ToString();
                        AltColNo = drExcelMap["AltColNo"].ToString(); // actual xml columns number
                        defVal = drExcelMap["DefaultValue"].ToString();
                        DestColNo = drExcelMap["ColNo"].ToString();
                        AltsheetName = drExcelMap["AltSheetName"].ToString();//sheet used to refer colnormap sheet
                        dt = "";

                        switch (colNo.ToUpper())
                        {
                            case "STATICCOMPUTE":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        // This branch requires AltColNo rather than an alternate
                                        // sheet name, because both sources are the already-paired
                                        // rows dr1 and dr2.
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {

                                            // The corrected row is read at index AltColNo, while
                                            // the submitted row below is read at AltColNo-1. For
                                            // example, AltColNo 3 reads corrected column 3 or
                                            // submitted column 2. The corrected sheet has one
                                            // extra leading column, which holds the mode read into
                                            // eTdsCorrMode.
                                            dt = FormattingData(dr1[int.Parse(AltColNo)].ToString(), destDataType, format, split);

                                            // The submitted value is used only when the corrected
                                            // cell formats to empty and a submitted row with the
                                            // same challan number exists.
                                            if (string.IsNullOrEmpty(dt) && dr2 != null)
                                            {
                                                dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);
                                            }
                                            dr[columnName] = dt;
                                        }
                                        else
                                        {
                                            dr[columnName] = "";
                                        }
                                        break;
                                    case "STATICCOMPUTE":
                                        if (FlagCorrection == "N" && !string.IsNullOrEmpty(AltColNo))
                                        {
                                            dt = FormattingData(dr1[int.Parse(AltColNo)].ToString(), destDataType, format, split);
                                            if (string.IsNullOrEmpty(dt) && dr2 != null)
                                            {
                                                dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);
                                            }
                                            dr[columnName] = dt;
                                        }
                                        else
                                        {

                                            dr[columnName] = "";
                                        }
                                        break;
                                    default:
                                        break;
                                }

                                break;
                            // STATIC mappings copy DefaultValue for the DETAILS and STATIC row
                            // keywords and read no sheet data.
                            case "STATIC":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        dr[columnName] = defVal;
                                        break;
                                    case "STATIC":
                                        dr[columnName] = defVal;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                // A ColNo that is neither a keyword nor a number leaves this
                                // column unset.
                                if (!colTempflag)
                                    continue;
                                switch (rowNo.ToUpper())
                                {

                                    case "DETAILS":
                                        coltemp -= 1;
                                        // On the first DETAILS mapping, the pass index jumps to
                                        // the sheet's start row minus 2 and loopno becomes the
                                        // non-null Challan_Corrected count. For example, start row
                                        // 2 with 4 rows gives passes 0 to 3.
                                        if (loopno == 1)
                                        {
                                            loopnoindex = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            loopno = loopno1;
                                        }

                                        // Column 0 of the corrected row is copied as the
                                        // correction mode. This needs the eTdsCorrMode column,
                                        // which is only added above for Correction runs.
                                        dr["eTdsCorrMode"] = dr1[0].ToString();
                                        // The ADD and non-ADD branches repeat the same steps, so
                                        // the mode only affects eTdsCorrMode.
                                        if (dr1[0].ToString().ToUpper() != "ADD")
                                        {
                                            // Both paths read the corrected row at DestColNo-1
                                            // first. For example, ColNo 5 reads column index 4.
                                            // The submitted row at AltColNo-1 is used only if that
                                            // value formats to empty.
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {

                                                dt = FormattingData(dr1[int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                                if (string.IsNullOrEmpty(dt) && dr2 != null)
                                                    dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);

                                                // This check uses the destination column name, not a
                                                // sheet column name. An empty NIL challan indicator
                                                // falls back to DefaultValue.
                                                if (columnName == "NILChallanIndicator" && string.IsNullOrEmpty(dt))
                                                    dt = defVal; // temporary solution for correction C3

                                            }
                                            else
                                            {
                                                dt = FormattingData(dr1[int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                                // Without FlagCorrection "Y", the submitted fallback
                                                // also requires a non-empty AltColNo, because
                                                // int.Parse of an empty string would throw.
                                                if (string.IsNullOrEmpty(dt) && dr2 != null && !string.IsNullOrEmpty(AltColNo))
                                                {
                                                    dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);
                                                }
                                                if (columnName == "NILChallanIndicator" && string.IsNullOrEmpty(dt))
                                                    dt = defVal; // temporary solution for correction C3

                                            }
                                        }
                                        else
                                        {
                                            if (FlagCorrection == "Y" && !string.IsNullOrEmpty(AltColNo))
                                            {

                                                dt = FormattingData(dr1[int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                                if (string.IsNullOrEmpty(dt) && dr2 != null)
                                                    dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);

                                                if (columnName == "NILChallanIndicator" && string.IsNullOrEmpty(dt))
                                                    dt = defVal; // temporary solution for correction C3

                                            }
                                            else
                                            {
                                                dt = FormattingData(dr1[int.Parse(DestColNo) - 1].ToString(), destDataType, format, split);
                                                if (string.IsNullOrEmpty(dt) && dr2 != null && !string.IsNullOrEmpty(AltColNo))
                                                    dt = FormattingData(dr2[int.Parse(AltColNo) - 1].ToString(), destDataType, format, split);

                                                if (columnName == "NILChallanIndicator" && string.IsNullOrEmpty(dt))
                                                    dt = defVal; // temporary solution for correction C3

                                            }
                                        }
                                        // The final value after the fallbacks is written once.
                                        // Every DETAILS mapping reads from the same paired rows
                                        // dr1 and dr2.
                                        dr[columnName] = dt;
                                        break;
                                    default:
                                        string checkValue;
                                        if (!rowTempflag)
                                            continue;
                                        else
                                        {
                                            // Fixed-cell mappings address the named sheet
                                            // directly, not dr1. For example, RowNo 6 with start
                                            // row 4 gives row index 2, and ColNo 3 gives column
                                            // index 2.
                                            rowtemp = rowtemp - sheetStartRow;
                                            coltemp = coltemp - 1;
                                            checkValue = dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp].ToString();


                                            // An empty cell in a non-null row is replaced by the
                                            // cell to its left. If the mapping's ColNo is 1, this
                                            // reads column -1 and throws.
                                            if (string.IsNullOrEmpty(checkValue) && dsAllSheet.Tables[sheetName].Rows[rowtemp]["NotNullRow"].ToString() == "Y")
                                                dt = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp - 1].ToString(), destDataType, format, split);// for Challan SlNo comes as S.SlNo
                                            else
                                                dt = FormattingData(checkValue, destDataType, format, split);
                                            dr[columnName] = dt;

                                            // For BatchHeader rows mapped from Deductor, a value
                                            // in the mapped cell or the cell to its right marks
                                            // the batch with mode C1 and BatchUpdationIndicator
                                            // "1".
                                            if (table == "BatchHeader" && sheetName == "Deductor")
                                            {
                                                if (!string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[rowtemp][coltemp + 1].ToString())
                                                    || !string.IsNullOrEmpty(checkValue))
                                                {
                                                    dr["eTdsCorrMode"] = "C1";
                                                    dr["BatchUpdationIndicator"] = "1";
                                                }
                                            }

                                        }
                                        break;
                                }
                                break;
                        }
                    }
                    // When the empty-sheet check trips, this break ends the pass loop instead of
                    // returning, so the duplicate removal below still runs.
                    if (!blnBlankTable)
                        dsSchemaTable.Tables[table].Rows.Add(dr);
                    else
                        break;
                }

                temptb = dsSchemaTable.Tables[table];
                temptb1 = new DataTable();

                // Clone copies the table's schema and name but no rows, so the new table can take
                // the old one's place under the same name.
                temptb1 = temptb.Clone();


                // Rows are compared by their whole ItemArray using element-wise Equals. Only the
                // first copy of each identical row is kept, and the original order is preserved.
                foreach (DataRow row in temptb.Rows)
                {
                    if (!temptb1.AsEnumerable().Any(existingRow => existingRow.ItemArray.SequenceEqual(row.ItemArray)))
                    {
                        DataRow dr11 = temptb1.NewRow();
                        dr11.ItemArray = row.ItemArray;
                        temptb1.Rows.Add(dr11);
                    }
                }


                // The old table is removed before its clone is added, since a DataSet cannot hold
                // two tables with the same name. Any reference to the old table kept elsewhere
                // still points to the table that contains the duplicates.
                dsSchemaTable.Tables.Remove(table);
                dsSchemaTable.Tables.Add(temptb1);
            }
            catch(Exception Ex)
            {
                // The message is logged and the exception is passed on to the caller.
                eTdsWizard.ErrorTracing.Logger.WriteLog(Ex.Message);
                // The bare throw rethrows the exception with its original stack trace, after only
                // the message has been logged.
                throw;
            }
        }

    }
}
