/*
 * Fills new rows of a schema DataTable from worksheet tables, driven by mapping rows filtered by
 * table and form number. Each mapping row is dispatched on its ColNo and RowNo: STATIC writes a
 * default, STATICCOMPUTE reads an alternate column, a numeric ColNo with RowNo DETAILS reads the
 * current detail row, and a numeric RowNo and ColNo read one fixed cell. Both methods share the
 * caller's htSheetStartRow cache. Both grow their loop from one pass to one pass per non-blank
 * detail row when they meet the first DETAILS mapping, so the order of the mapping rows decides
 * which cells the first pass sees.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using eTdsWizard.ErrorTracing;


namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {

        /// <summary>
        /// Builds one schema row per non-blank Salary_Corrected row. Each pass takes the corrected
        /// row at index i and the Salary_Submitted row whose first column matches it, then walks
        /// every mapping row to fill the new row's columns. dsAllSheet must hold both salary
        /// tables, and the corrected one needs a string NotNullRow column. Any exception is caught,
        /// its message is logged, and it is rethrown to the caller.
        /// </summary>
        private void GetDataFromExcelToDataTableSalary(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {

            // The flag steers only this method: once it is set, the row being built is dropped and
            // the loop ends.
            blnBlankTable = false;
            string SalaryNoColNameOriginal = string.Empty;
            string SalaryNoColNameSubmitted = string.Empty;
            string SalaryNoColNameCorrected = string.Empty;
            string blkuploadColName = string.Empty;
            string DataType = string.Empty;
            string ColumnData = string.Empty;
            string ColumnName = string.Empty;
            string Filename = string.Empty;
            string sheetName = string.Empty;
            string rowNo = string.Empty;
            string colNo = string.Empty;
            string formatetype = string.Empty;
            string split = string.Empty;
            string format = string.Empty;
            string flagCorrection = string.Empty;
            string AltcolNo = string.Empty;
            string defaultValue = string.Empty;
            string AltcolNoFromExistingData = string.Empty;
            DataRow dt = null;
            DataRow dtSal = null;
            DataRow dtSalCorr = null;
            try
            {
                DataTable dtExcelMap2 = null;

                // CopyToDataTable throws when no mapping row has this Table and FormNo; the
                // handler below catches that, so no rows are added.
                dtExcelMap2 = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("Table") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();
                // Without this column the assignment to dt["eTdsCorrMode"] in the DETAILS branch
                // throws, so every correction table other than FileHeader gets the column before
                // any row is built; a repeat call finds it and skips the add.
                if (strproductName == "Correction" && table != "FileHeader") //in case of correction FileHeader table will not have 'eTdsCorrMode' column
                {
                    if (dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode") == false)
                        dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");
                }
                // Counts corrected salary rows whose NotNullRow is "Y". The count serves as the
                // blank-table test and, once a DETAILS mapping is met, as the loop bound.
                int SalCorrCounter = dsAllSheet.Tables["Salary_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                // This first column of the submitted sheet is matched against column 0 of each
                // corrected row, the same cell that later supplies eTdsCorrMode.
                SalaryNoColNameSubmitted = dsAllSheet.Tables["Salary_Submitted"].Columns[0].ColumnName;
                // counter starts at 1, so the loop makes a single pass until a DETAILS mapping
                // sets it to SalCorrCounter and moves i to the sheet's start row.
                int counter = 1;
                for (int i = 0; i < counter; i++)
                {
                    // With no non-blank corrected rows, dtSal and dtSalCorr stay null; the
                    // blank-table check below is what ends the pass before a DETAILS mapping reads
                    // dtSalCorr.
                    if (SalCorrCounter > 0)
                    {
                        // FirstOrDefault yields null when no submitted row has the same key, and
                        // every fallback to dtSal checks for null, so an unmatched corrected row
                        // keeps only its own values.
                        dtSal = dsAllSheet.Tables["Salary_Submitted"].AsEnumerable().Where(s => s.Field<string>(SalaryNoColNameSubmitted) == dsAllSheet.Tables["Salary_Corrected"].Rows[i][0].ToString()).FirstOrDefault();
                        dtSalCorr = dsAllSheet.Tables["Salary_Corrected"].Rows[i];
                    }
                    // The row is added to the table only after all mapping rows are applied, so a
                    // blank-table break never leaves a half-filled row in the table.
                    dt = dsSchemaTable.Tables[table].NewRow();
                    foreach (DataRow dr in dtExcelMap2.Rows)
                    {
                        ColumnName = dr["Column"].ToString();
                        sheetName = dr["SheetName"].ToString();
                        rowNo = dr["RowNo"].ToString();
                        colNo = dr["ColNo"].ToString();
                        // Every mapping row comes from the same table, so these columns are
                        // present for all rows or for none; when they are absent, FormattingData
                        // receives the empty strings set at the top.
                        if (dr.Table.Columns.Contains("FormateType") == true)
                            formatetype = dr["FormateType"].ToString();
                        if (dr.Table.Columns.Contains("Split") == true)
                            split = dr["Split"].ToString();
                        if (dr.Table.Columns.Contains("Format") == true)
                            format = dr["Format"].ToString();
                        // R and C hold 1-based sheet coordinates when RowNo and ColNo are numeric;
                        // keyword values such as DETAILS leave the flag false and the number at 0.
                        bool IsRowInt = int.TryParse(rowNo, out int R);
                        bool IsColInt = int.TryParse(colNo, out int C);
                        int startIndex = 0;
                        if (!string.IsNullOrEmpty(sheetName))
                        {
                            // The sheet must be listed in dtSheetListConfig with a numeric
                            // StartRow; for an unlisted sheet FirstOrDefault returns null and
                            // int.Parse throws.
                            startIndex = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName).Select(s => s.Field<string>("StartRow")).FirstOrDefault());
                        }
                        // Only the first start row stored for a sheet is kept, and the hashtable
                        // belongs to the caller, so a value stored by an earlier call wins;
                        // mapping rows with no sheet store 0 under the empty key.
                        if (!htSheetStartRow.ContainsKey(sheetName))
                            htSheetStartRow.Add(sheetName, startIndex);
                        // This check runs only on the first pass, while counter is still 1, and
                        // only for sheet-bound mapping rows whose RowNo is not STATICCOMPUTE. It
                        // tests the whole Salary_Corrected count rather than the mapping's own
                        // sheet, so an empty corrected sheet yields no rows at all.
                        if (sheetName != "" && counter == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                        {
                            if (SalCorrCounter <= 0)
                            {
                                blnBlankTable = true;
                                break;
                            }
                        }
                        // These fields are read without a Contains guard, so the mapping config
                        // must have FlagCorrection, AltColNo and DefaultValue columns.
                        flagCorrection = dr["FlagCorrection"].ToString();
                        AltcolNo = dr["AltColNo"].ToString();
                        defaultValue = dr["DefaultValue"].ToString();
                        // AltcolNoFromExistingData holds the raw ColNo text, parsed again below as
                        // a 1-based column of the corrected row.
                        AltcolNoFromExistingData = dr["ColNo"].ToString();
                        ColumnData = "";

                        // Keywords are compared upper-cased, so "Static" and "STATIC" match alike.
                        // Any other non-numeric ColNo writes nothing, and the column keeps the new
                        // row's default.
                        switch (colNo.ToUpper())
                        {
                            
                            case "STATICCOMPUTE":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        // Only a field with FlagCorrection N and an AltColNo is
                                        // computed. The corrected row is read at zero-based index
                                        // AltColNo, one column to the right of the submitted row's
                                        // index AltColNo - 1. Example: AltColNo 3 reads corrected
                                        // index 3, then submitted index 2 if the first value
                                        // formats to empty.
                                        if (flagCorrection == "N" && !string.IsNullOrEmpty(AltcolNo))
                                        {
                                            ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNo)].ToString(), formatetype, format, split);
                                            if (string.IsNullOrEmpty(ColumnData) && dtSal != null)
                                                ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                            dt[ColumnName] = ColumnData;
                                        }
                                        else
                                        {
                                            dt[ColumnName] = "";
                                        }
                                        break;
                                    // Same computation as the DETAILS case; a RowNo of
                                    // STATICCOMPUTE also skips the blank-table check above.
                                    case "STATICCOMPUTE":
                                        if (flagCorrection == "N" && !string.IsNullOrEmpty(AltcolNo))
                                        {
                                            ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNo)].ToString(), formatetype, format, split);
                                            if (string.IsNullOrEmpty(ColumnData) && dtSal != null)
                                                ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                            dt[ColumnName] = ColumnData;
                                        }
                                        else
                                        {
                                            dt[ColumnName] = "";
                                        }
                                        break;
                                }
                                break;
                            // STATIC writes the mapping's DefaultValue when RowNo is DETAILS or
                            // STATIC; any other RowNo leaves the column untouched.
                            case "STATIC":
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        dt[ColumnName] = defaultValue;
                                        break;
                                    case "STATIC":
                                        dt[ColumnName] = defaultValue;
                                        break;
                                }
                                break;
                            default:
                                if (IsColInt == true) //Check whether colNo is numeric or not
                                {
                                    switch (rowNo.ToUpper())
                                    {
                                        // DETAILS reads the current corrected row, and its first
                                        // occurrence turns the single pass into one pass per
                                        // corrected row.
                                        case "DETAILS":
                                            C -= 1;
                                            if (counter == 1)
                                            {
                                                // On the first DETAILS mapping only, i jumps to
                                                // StartRow - 2 so that the loop's i++ lands on
                                                // StartRow - 1. With StartRow 2, i becomes 0, the
                                                // next pass reads corrected row 1, and the loop
                                                // stops when i reaches SalCorrCounter. dtSalCorr and
                                                // dtSal for the current pass were already taken from
                                                // row 0.
                                                i = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                                counter = SalCorrCounter;
                                            }
                                            // The corrected row's first cell becomes the
                                            // correction mode. This needs the column added at the
                                            // top, so a DETAILS mapping for a non-correction run
                                            // or for FileHeader fails here.
                                            dt["eTdsCorrMode"] = dtSalCorr[0].ToString();
                                            // The ADD and non-ADD branches apply the same rule:
                                            // first the corrected row's cell at 1-based ColNo,
                                            // then, if that formats to empty and a submitted match
                                            // exists, the submitted row's cell at 1-based
                                            // AltColNo. Example: ColNo 5 and AltColNo 4 read
                                            // corrected index 4, then submitted index 3.
                                            if (dtSalCorr[0].ToString().ToUpper() != "ADD")
                                            {
                                                // Both branches need a non-empty AltColNo before the
                                                // fallback parses it; FlagCorrection only decides
                                                // where that test sits.
                                                if (flagCorrection == "Y" && !string.IsNullOrEmpty(AltcolNo))
                                                {
                                                    ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                    if (string.IsNullOrEmpty(ColumnData) && dtSal != null)
                                                        ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                                }
                                                else
                                                {
                                                    ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                    if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltcolNo) && dtSal != null)
                                                        ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                                }
                                            }
                                            else
                                            {
                                                if (flagCorrection == "Y" && !string.IsNullOrEmpty(AltcolNo))
                                                {
                                                    ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                    if (string.IsNullOrEmpty(ColumnData) && dtSal != null)
                                                        ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                                }
                                                else
                                                {
                                                    ColumnData = FormattingData(dtSalCorr[int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                    if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltcolNo) && dtSal != null)
                                                        ColumnData = FormattingData(dtSal[int.Parse(AltcolNo) - 1].ToString(), formatetype, format, split);
                                                }
                                            }
                                            dt[ColumnName] = ColumnData;
                                            break;
                                        default:
                                            // A numeric RowNo names one fixed sheet cell, so the
                                            // same cell feeds every output row.
                                            if (IsRowInt == true)
                                            {
                                                // Converts sheet coordinates to table indexes: the
                                                // row is offset by the sheet's StartRow and the
                                                // column is made zero-based. Example: RowNo 5,
                                                // StartRow 2 and ColNo 4 read Rows[3][3].
                                                R = R - startIndex;
                                                C = C - 1;
                                                string rData = dsAllSheet.Tables[sheetName].Rows[R][C].ToString();
                                                // When the cell is empty on a row flagged NotNullRow
                                                // "Y", the value is taken from the cell one column
                                                // to the left.
                                                if (string.IsNullOrEmpty(rData) && dsAllSheet.Tables[sheetName].Rows[R]["NotNullRow"].ToString() == "Y")
                                                    ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[R][C - 1].ToString(), formatetype, format, split);
                                                else
                                                    ColumnData = FormattingData(rData, formatetype, format, split);

                                                dt[ColumnName] = ColumnData;
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    // A blank table drops the row built so far and ends the loop; otherwise the
                    // filled row is appended and the next pass starts.
                    if (blnBlankTable == false)
                        dsSchemaTable.Tables[table].Rows.Add(dt);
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
        /// Builds one schema row per non-blank row of the sheet named by the first DETAILS mapping,
        /// taking the mode from column 0 of that row. An empty value can be looked up in the
        /// alternate sheet through GetDataUsingCorrectionFlag. That call receives the alternate
        /// sheet, the row index i, column names of the alternate sheet and the target column's type
        /// name, and returns its value through the out parameter. There is no handler here, so a
        /// missing sheet, column or mapping throws to the caller.
        /// </summary>
        private void GetDataFromExcelToDataTableBatchHeader(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {

            blnBlankTable = false;
            string SalaryNoColNameOriginal = string.Empty;
            string SalaryNoColNameSubmitted = string.Empty;
            string SalaryNoColNameCorrected = string.Empty;
            string blkuploadColName = string.Empty;
            string ColumnName = string.Empty, DataType = string.Empty, ColumnData = string.Empty, OnlyEmployer = string.Empty;
            string Filename = string.Empty;
            string sheetName = string.Empty;
            string AltSheetName = string.Empty;
            string rowNo = string.Empty;
            string colNo = string.Empty;
            string formatetype = string.Empty;
            string split = string.Empty;
            string format = string.Empty;
            string flagCorrection = string.Empty;
            string AltcolNo = string.Empty;
            string defaultValue = string.Empty;
            string AltcolNoFromExistingData = string.Empty;
            DataRow dt = null;

            DataTable dtExcelMap2 = null;

            // CopyToDataTable throws when no mapping row matches, and the exception reaches the
            // caller.
            dtExcelMap2 = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("Table") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();
            if (strproductName == "Correction" && table != "FileHeader") //in case of correction FileHeader table will not have eTdsCorrMode but BatchHeader table will have
            {
                if (dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode") == false)
                    dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");
            }
            int notBlankRowCounter = dsAllSheet.Tables["Challan_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();

            int counter = 1;
            // counter starts at 1 and is replaced by the non-blank row count of the DETAILS sheet;
            // until then i is 0, so mappings read row 0 of their sheet.
            for (int i = 0; i < counter; i++)
            {
                dt = dsSchemaTable.Tables[table].NewRow();
                foreach (DataRow dr in dtExcelMap2.Rows)
                {
                    ColumnName = dr["Column"].ToString();
                    sheetName = dr["SheetName"].ToString();
                    rowNo = dr["RowNo"].ToString();
                    colNo = dr["ColNo"].ToString();
                    if (dr.Table.Columns.Contains("FormateType") == true)
                        formatetype = dr["FormateType"].ToString();
                    if (dr.Table.Columns.Contains("Split") == true)
                        split = dr["Split"].ToString();
                    if (dr.Table.Columns.Contains("Format") == true)
                        format = dr["Format"].ToString();
                    bool IsRowInt = int.TryParse(rowNo, out int R);
                    bool IsColInt = int.TryParse(colNo, out int C);
                    int startIndex = 0;
                    if (!string.IsNullOrEmpty(sheetName))
                    {
                        startIndex = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName).Select(s => s.Field<string>("StartRow")).FirstOrDefault());
                    }
                    if (!htSheetStartRow.ContainsKey(sheetName))
                        htSheetStartRow.Add(sheetName, startIndex);
                    if (sheetName != "" && counter == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                    {
                        // Counts non-blank rows of this mapping's own sheet, so on the first pass
                        // any sheet-bound mapping that points at an empty sheet stops the whole
                        // table before a row is added, even when it is not a detail mapping.
                        int notBlankRowCountAll = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                        if (notBlankRowCountAll <= 0)
                        {
                            blnBlankTable = true;
                            break;
                        }
                    }
                    flagCorrection = dr["FlagCorrection"].ToString();
                    AltcolNo = dr["AltColNo"].ToString();
                    defaultValue = dr["DefaultValue"].ToString();
                    AltcolNoFromExistingData = dr["ColNo"].ToString();
                    // AltSheetName is read without a guard, so the mapping config needs this
                    // column too; a non-empty value enables the alternate-sheet lookup.
                    AltSheetName = dr["AltSheetName"].ToString();
                    ColumnData = "";
                    switch (colNo.ToUpper())
                    {
                        case "STATICCOMPUTE":
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    // Requires FlagCorrection N and an AltSheetName, and reads the
                                    // primary sheet at zero-based index AltColNo; on the first
                                    // pass i is still 0 because no DETAILS mapping has moved it
                                    // yet.
                                    if (flagCorrection == "N" && !string.IsNullOrEmpty(AltSheetName))
                                    {
                                        //if alt colNo ==2 => file.column(3)
                                        ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNo)].ToString(), formatetype, format, split);
                                        if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltSheetName))
                                        {
                                            // The correction flag itself, not a column name, is
                                            // passed as the first argument.
                                            SalaryNoColNameSubmitted = flagCorrection;
                                            SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                            SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                            DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                            // blkuploadColName is not reset for each mapping row,
                                            // so here it holds the name set by the most recent
                                            // DETAILS lookup, or the empty string if none has run.
                                            GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                            ColumnData = FormattingData(ColumnData, formatetype, format, split);
                                        }
                                        dt[ColumnName] = ColumnData;
                                    }
                                    else
                                        dt[ColumnName] = "";
                                    break;
                                case "STATICCOMPUTE":
                                    if (flagCorrection == "N" && !string.IsNullOrEmpty(AltSheetName))
                                    {
                                        ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNo)].ToString(), formatetype, format, split);
                                        if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltSheetName))
                                        {
                                            SalaryNoColNameSubmitted = flagCorrection;
                                            SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                            SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                            DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                            GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                            ColumnData = FormattingData(ColumnData, formatetype, format, split);
                                        }
                                        dt[ColumnName] = ColumnData;

                                    }
                                    else
                                        dt[ColumnName] = "";
                                    break;
                            }
                            break;
                        // STATIC writes DefaultValue for RowNo DETAILS or STATIC and leaves the
                        // column untouched for any other RowNo.
                        case "STATIC":
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    dt[ColumnName] = defaultValue;
                                    break;
                                case "STATIC":
                                    dt[ColumnName] = defaultValue;
                                    break;
                            }
                            break;
                        default:
                            if (IsColInt == true) //Check whether colNo is numeric or not
                            {
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        C -= 1;
                                        if (counter == 1)
                                        {
                                            // First DETAILS mapping only: i is moved so that the
                                            // loop's increment lands on StartRow - 1, and counter
                                            // becomes this sheet's non-blank row count. With
                                            // StartRow 2, i becomes 0, the current pass stays on
                                            // row 0, and later passes read rows 1 up to count - 1.
                                            i = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            counter = dsAllSheet.Tables[sheetName].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();
                                        }
                                        // Needs the eTdsCorrMode column added at the top of the
                                        // method.
                                        dt["eTdsCorrMode"] = dsAllSheet.Tables[sheetName].Rows[i][0].ToString(); //ADD/AMEN/DELETE
                                        // ADD rows and other rows follow identical steps; the
                                        // split only tests the mode read from column 0.
                                        if (dsAllSheet.Tables[sheetName].Rows[i][0].ToString().ToUpper() != "ADD")
                                        {
                                            SalaryNoColNameSubmitted = flagCorrection;
                                            // With FlagCorrection Y and an alternate sheet, the
                                            // alternate lookup runs first. It is keyed on the
                                            // sheet's column A and passes column B as
                                            // blkuploadColName. The primary sheet's cell at
                                            // 1-based ColNo is only the fallback.
                                            if (flagCorrection == "Y" && !string.IsNullOrEmpty(AltSheetName))
                                            {
                                                SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                                blkuploadColName = dsAllSheet.Tables[AltSheetName].Columns[1].ColumnName.ToString();
                                                SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                                DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                                GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                                ColumnData = FormattingData(ColumnData, formatetype, format, split);

                                                // Example: ColNo 6 falls back to index 5 of the
                                                // current primary row.
                                                if (string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);

                                                // An empty NIL Challan Indicator value takes the
                                                // mapping's DefaultValue.
                                                if (SalaryNoColNameCorrected == "NIL Challan Indicator" && string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = defaultValue;
                                            }
                                            else
                                            {
                                                //First Priority with blank check
                                                ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                // Here the primary sheet comes first, and the
                                                // alternate sheet is used only when that value is
                                                // empty and an AltSheetName exists. This lookup
                                                // swaps the roles, passing column B as the key name
                                                // and column A as blkuploadColName.
                                                if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltSheetName))
                                                {
                                                    SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[1].ColumnName.ToString();
                                                    blkuploadColName = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                                    SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                                    DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                                    GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                                    ColumnData = FormattingData(ColumnData, formatetype, format, split);
                                                }

                                                // SalaryNoColNameCorrected keeps the name from the
                                                // last alternate lookup when none ran for this
                                                // mapping, so this default applies only when the
                                                // most recent lookup named that column and the value
                                                // is still empty.
                                                if (SalaryNoColNameCorrected == "NIL Challan Indicator" && string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = defaultValue;
                                            }

                                        }
                                        else
                                        {
                                            // The ADD branch repeats the non-ADD steps unchanged,
                                            // including the swap of columns A and B between the
                                            // two lookup orders.
                                            SalaryNoColNameSubmitted = flagCorrection;
                                            if (flagCorrection == "Y" && !string.IsNullOrEmpty(AltSheetName))
                                            {
                                                SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                                blkuploadColName = dsAllSheet.Tables[AltSheetName].Columns[1].ColumnName.ToString();
                                                SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                                DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                                GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                                ColumnData = FormattingData(ColumnData, formatetype, format, split);

                                                if (string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);

                                                if (SalaryNoColNameCorrected == "NIL Challan Indicator" && string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = defaultValue;
                                            }
                                            else
                                            {
                                                //First Priority with blank check
                                                ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[i][int.Parse(AltcolNoFromExistingData) - 1].ToString(), formatetype, format, split);
                                                if (string.IsNullOrEmpty(ColumnData) && !string.IsNullOrEmpty(AltSheetName))
                                                {
                                                    SalaryNoColNameOriginal = dsAllSheet.Tables[AltSheetName].Columns[1].ColumnName.ToString();
                                                    blkuploadColName = dsAllSheet.Tables[AltSheetName].Columns[0].ColumnName.ToString(); //col name of column no A
                                                    SalaryNoColNameCorrected = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].ColumnName.ToString(); //Col name of altcolno, if altcolno == 2 then file column 1
                                                    DataType = dsAllSheet.Tables[AltSheetName].Columns[int.Parse(AltcolNo) - 1].DataType.Name.ToString();
                                                    GetDataUsingCorrectionFlag(SalaryNoColNameSubmitted, AltSheetName, sheetName, dsAllSheet, dr, SalaryNoColNameOriginal, SalaryNoColNameCorrected, DataType, i, out ColumnData, blkuploadColName);
                                                    ColumnData = FormattingData(ColumnData, formatetype, format, split);
                                                }
                                                if (SalaryNoColNameCorrected == "NIL Challan Indicator" && string.IsNullOrEmpty(ColumnData))
                                                    ColumnData = defaultValue;
                                            }
                                        }
                                        dt[ColumnName] = ColumnData;
                                        break;
                                    default:
                                        if (IsRowInt == true)
                                        {
                                            // Example: RowNo 4, StartRow 2 and ColNo 3 read
                                            // Rows[2][2]; if that cell is empty on a row flagged
                                            // NotNullRow "Y", the value comes from Rows[2][1].
                                            R = R - startIndex;
                                            C = C - 1;
                                            OnlyEmployer = dsAllSheet.Tables[sheetName].Rows[R][C].ToString();
                                            if (string.IsNullOrEmpty(OnlyEmployer) && dsAllSheet.Tables[sheetName].Rows[R]["NotNullRow"].ToString() == "Y")
                                                ColumnData = FormattingData(dsAllSheet.Tables[sheetName].Rows[R][C - 1].ToString(), formatetype, format, split);
                                            else
                                                ColumnData = FormattingData(OnlyEmployer, formatetype, format, split);

                                            dt[ColumnName] = ColumnData;
                                            // For the Deductor sheet, a value in the mapped cell
                                            // or in the cell to its right marks the batch as
                                            // changed. Once set, the flags stay for this row
                                            // unless a later DETAILS mapping overwrites
                                            // eTdsCorrMode. The BatchHeader schema must have a
                                            // BatchUpdationIndicator column.
                                            if (table == "BatchHeader" && sheetName == "Deductor")
                                            {
                                                if (!string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[R][C + 1].ToString()) || !string.IsNullOrEmpty(OnlyEmployer))
                                                {
                                                    dt["eTdsCorrMode"] = "C1";           // flag for Activity Code change
                                                    dt["BatchUpdationIndicator"] = "1";  // flage for ChallanBatchNo change
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }


                // A blank sheet discards the row built so far and returns at once; otherwise the
                // row is appended and the next pass begins.
                if (blnBlankTable == false)
                    dsSchemaTable.Tables[table].Rows.Add(dt);
                else
                    return;
            }
        }
    }
}
