/*
 * Fills one schema DataTable from workbook sheets already loaded into a DataSet, following the
 * mapping rows configured for that table and form number. Each pass of the outer loop builds one
 * new row by walking the mapping rows. Each target column gets a fixed default, a single header
 * cell, or a cell from the current detail row, and every value read is passed through
 * FormattingData. When the primary cell is empty, or the correction flag asks for it,
 * GetDataUsingCorrectionFlag looks the value up in an alternate sheet by matching key columns.
 * Sheet start rows are cached in the caller's hashtable and used to turn worksheet row numbers
 * into DataTable row indexes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Windows.Forms;

namespace eTDSWizard.GetExcelData
{
    /// <summary>
    /// Description of ToGetExcelData.
    /// </summary>
    public partial class ToGetExcelData
    {
        #region Function to read excel file and get data in Dataset
        /// <summary>
        /// Adds rows to dsSchemaTable.Tables[table], one per pass. dsAllSheet must hold a
        /// Challan_Corrected table and every sheet the mapping names. Each of those tables needs a
        /// NotNullRow column holding "Y" on the rows that count as data. The mapping must have at
        /// least one row for this table and form, because CopyToDataTable throws
        /// InvalidOperationException on an empty result.
        /// </summary>
        private void GetDataFromExcelToDataTableBatchHeader(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            // Clears the incoming value so the blank-sheet test below starts unset on every call.
            blnBlankTable = false;
            string columnName = string.Empty;
            string ddNo = string.Empty;
            string ConcatenateColumn = string.Empty;
            string value = string.Empty;
            string rowType = string.Empty;
            string columnDataType = string.Empty;
            string column = string.Empty;
            string sheetName = string.Empty;
            string colNo = string.Empty;
            string concatenateChar = string.Empty;
            string correctionFlag = string.Empty;
            string altColNo = string.Empty;
            string defaultValue=string.Empty;
            string altSheetName=string.Empty;
            string formatTpe=string.Empty;
            string split=string.Empty;
            string format=string.Empty;
            DataRow rows = null;
            // Only the mapping rows for this table and form drive the loop. Their order decides
            // which mapping is processed first, and so which DETAILS mapping resets the row index.
            DataTable dtSheetColumns = (from s in dtExcelMapConfig.AsEnumerable()
                                        where s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo
                                        select s).CopyToDataTable();

            // The eTdsCorrMode column is added only for the Correction product and never for
            // FileHeader. The DETAILS branch and the BatchHeader/Deductor check write to this
            // column, so those paths need it.
            if (strproductName =="Correction" )
                if (table!="FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))
                    dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");

            int noOfRows = (from s in dsAllSheet.Tables["Challan_Corrected"].AsEnumerable()
                            where s.Field<string>("NotNullRow") == "Y"
                            select s).Count();
            int outLooprun = 1;
            // The loop starts with one pass. The first DETAILS mapping with a numeric column
            // resets both rowCount and outLooprun, so later passes walk that sheet's data rows.
            // For example, with StartRow 5 and 10 rows flagged NotNullRow = "Y", the index is set
            // to 3, the loop increments it, and passes run while it stays below 13.
            for (int rowCount = 0; rowCount < outLooprun; rowCount++)
            {
                // A fresh row is created on every pass. Columns that no mapping assigns keep their
                // DataTable default, and the row reaches the table only after all mappings have
                // run.
                rows = dsSchemaTable.Tables[table].NewRow();
                foreach (DataRow row in dtSheetColumns.Rows)
                {
                    column = row["Column"].ToString();
                    sheetName = row["SheetName"].ToString();
                    rowType = row["RowNo"].ToString();
                    colNo = row["ColNo"].ToString();
                    // FormateType, Split and Format are optional mapping columns. When a column is
                    // missing they stay empty strings for every mapping.
                    if (row.Table.Columns.Contains("FormateType"))
                        formatTpe = row["FormateType"].ToString();
                    if (row.Table.Columns.Contains("Split"))
                        split = row["Split"].ToString();
                    if (row.Table.Columns.Contains("Format"))
                        format = row["Format"].ToString();

                    int rwNo, clNo;
                    // RowNo and ColNo hold either a number or a keyword such as DETAILS, STATIC or
                    // STATICCOMPUTE. TryParse separates the two cases, and the switch below
                    // decides from them.
                    bool boolRow = int.TryParse(rowType, out rwNo);
                    bool boolCol = int.TryParse(colNo, out clNo);

                    int extrarow =0;
                    // StartRow is read from the sheet list for this sheet and form. If no config
                    // row matches, FirstOrDefault yields null and int.Parse throws. A mapping with
                    // no sheet name keeps an offset of 0.
                    if (!string.IsNullOrEmpty(sheetName))
                        extrarow = int.Parse((from s in dtSheetListConfig.AsEnumerable()
                                              where s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo
                                              select s.Field<string>("StartRow")).FirstOrDefault());

                    // The first start row stored for a sheet name wins. The hashtable belongs to
                    // the caller, so values stored here stay in place for later calls that pass
                    // the same table in, and the DETAILS branch reads its start row from here.
                    if (!htSheetStartRow.ContainsKey(sheetName))
                        htSheetStartRow.Add(sheetName, extrarow);

                    // This check runs only while outLooprun is still 1 and skips STATICCOMPUTE
                    // rows. It guards a sheet that has no row flagged "Y" before any of its cells
                    // are indexed.
                    if (sheetName != "" && outLooprun == 1 && rowType.ToUpper() != "STATICCOMPUTE")
                        if (!((from s in dsAllSheet.Tables[sheetName].AsEnumerable()
                              where s.Field<string>("NotNullRow") == "Y"
                              select s).Count() > 0))
                        {
                            // Leaving the mapping loop here skips the remaining mappings. The
                            // check after the loop then returns without adding the partly filled
                            // row and without running further passes.
                            blnBlankTable = true;
                            break;
                        }

                    // The correction settings are read only after the blank test, so a blank sheet
                    // never touches AltColNo or AltSheetName.
                    correctionFlag = row["FlagCorrection"].ToString();
                    altColNo= row["AltColNo"].ToString();
                    defaultValue= row["DefaultValue"].ToString();
                    colNo = row["ColNo"].ToString();
                    altSheetName = row["AltSheetName"].ToString();

                    // Both values are cleared for each mapping. The NIL Challan Indicator test
                    // therefore matches only when this mapping itself went through the
                    // alternate-sheet lookup.
                    value = "";
                    columnName = string.Empty;

                    // The ColNo keyword picks how the value is obtained. A numeric ColNo falls to
                    // the default case, where RowNo then picks between a detail row and a single
                    // header cell.
                    switch (colNo.ToUpper())
                    { 
                        case "STATICCOMPUTE":
                            
                            // Only DETAILS and STATICCOMPUTE row types are handled here. With any
                            // other RowNo the column is left at its default.
                            switch (rowType.ToUpper())
                            {
                                case "DETAILS":
                                    // A value is produced only when the flag is "N" and an
                                    // alternate sheet is named. Every other combination writes an
                                    // empty string.
                                    if (correctionFlag == "N" && !string.IsNullOrEmpty(altSheetName))
                                    {
                                        // Reads row rowCount of the main sheet at index AltColNo,
                                        // used as is. On the first pass, before a DETAILS mapping
                                        // has reset the index, rowCount is 0.
                                        value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(altColNo)].ToString(), formatTpe, format, split);
                                        if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(altSheetName))
                                        {
                                            concatenateChar = correctionFlag;
                                            // As in the detail path without flag "Y", the alternate
                                            // sheet's second column is passed as challanNo and its
                                            // first column as ddNo.
                                            ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                            ddNo = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                            columnName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].ColumnName;
                                            columnDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].DataType.Name;
                                            // concatenateChar is "N" here, so
                                            // GetDataUsingCorrectionFlag takes its branch for
                                            // flags other than "Y".
                                            GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                            value = FormattingData(value, formatTpe, format, split);
                                        }
                                        // TO DEFAULT VALUE NOT USED IN SCHEMA - STATIC COMPUTE AND ROW NO -DETAILS
                                        rows[column] = value;
                                    }
                                    else
                                    {
                                        rows[column] = "";
                                    }
                                    break;
                                // Runs the same steps as the DETAILS case above, including the
                                // fallback to the alternate sheet.
                                case "STATICCOMPUTE":
                                    if (correctionFlag == "N" && !string.IsNullOrEmpty(altSheetName))
                                    {
                                        value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(altColNo)].ToString(), formatTpe, format, split);
                                        if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(altSheetName))
                                        {
                                            concatenateChar = correctionFlag;
                                            ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                            ddNo = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                            columnName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].ColumnName;
                                            columnDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].DataType.Name;
                                            GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                            value = FormattingData(value, formatTpe, format, split);
                                            // TO DEFAULT VALUE NOT USED IN SCHEMA - STATIC COMPUTE AND ROW NO -STATICCOMPUTE
                                        }
                                        rows[column] = value;
                                    }
                                    else
                                    {
                                        rows[column] = "";
                                    }
                                    break;
                            }
                            break;
                        // The configured DefaultValue is copied as is for DETAILS or STATIC row
                        // types. Any other row type leaves the column untouched.
                        case "STATIC":
                            switch (rowType.ToUpper())
                            {
                                case "DETAILS":
                                case "STATIC":
                                    rows[column] = defaultValue;
                                    break;
                            }
                            break;
                        default:
                            // A ColNo that is neither numeric nor one of the keywords above
                            // assigns nothing for this mapping.
                            if (boolCol)
                            {
                                switch (rowType.ToUpper())
                                {
                                    case "DETAILS":
                                        // The decremented clNo is not read again in this case. The
                                        // cell index below is computed again from colNo.
                                        clNo--;
                                        if (outLooprun == 1)
                                        {
                                            // Later passes reuse the index set here. Mappings that
                                            // came before this one in the first pass were
                                            // evaluated with rowCount 0.
                                            rowCount = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            outLooprun = rowCount + (from s in dsAllSheet.Tables[sheetName].AsEnumerable()
                                                          where s.Field<string>("NotNullRow") == "Y"
                                                          select s).Count();
                                        }
                                        // The first column of each detail row holds the correction
                                        // mode, which is copied into eTdsCorrMode.
                                        rows["eTdsCorrMode"] = dsAllSheet.Tables[sheetName].Rows[rowCount][0].ToString();
                                        // The ADD branch and the other branch below run the same
                                        // steps. The mode affects the output row only through
                                        // eTdsCorrMode.
                                        if (dsAllSheet.Tables[sheetName].Rows[rowCount][0].ToString().ToUpper() !="ADD")
                                        {
                                            concatenateChar = correctionFlag;
                                            // With flag "Y" the alternate sheet is read first and
                                            // the main sheet is only the fallback.
                                            if (correctionFlag == "Y" && !string.IsNullOrEmpty(altSheetName))
                                            {
                                                // Alternate column 0 is passed as challanNo and
                                                // column 1 as ddNo. Traced through
                                                // GetDataUsingCorrectionFlag, column 0 is compared
                                                // with main column 1, and on Deductee sheets column
                                                // 1 is also compared with main column 2.
                                                ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                ddNo = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                // AltColNo is 1-based. For example, AltColNo 5
                                                // selects alternate column index 4, and its DataType
                                                // name chooses the typed read.
                                                columnName = dsAllSheet.Tables[altSheetName].Columns[int.Parse(altColNo)-1].ColumnName;
                                                columnDataType = dsAllSheet.Tables[altSheetName].Columns[int.Parse(altColNo)-1].DataType.Name;
                                                GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                                value = FormattingData(value, formatTpe, format, split);
                                                if (string.IsNullOrEmpty(value))
                                                {
                                                    // ColNo is 1-based as well, so ColNo 4 reads index 3
                                                    // of the current detail row.
                                                    value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(colNo) - 1].ToString(), formatTpe, format, split);
                                                }
                                                // An empty NIL Challan Indicator taken from the
                                                // alternate sheet gets the configured DefaultValue.
                                                if (columnName == "NIL Challan Indicator" && string.IsNullOrEmpty(value))
                                                    value = defaultValue;
                                            }
                                            else
                                            {
                                                // Without flag "Y" the main sheet is read first. The
                                                // alternate sheet is consulted only when that cell
                                                // formats to an empty value and an alternate sheet
                                                // is named.
                                                value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(colNo) - 1].ToString(), formatTpe, format, split);
                                                if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(altSheetName))
                                                {
                                                    // The keys are swapped compared with the "Y" path.
                                                    // GetDataUsingCorrectionFlag also swaps its
                                                    // comparisons in its branch for flags other than
                                                    // "Y", so alternate column 0 still meets main column
                                                    // 1.
                                                    ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                    ddNo = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                    columnName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].ColumnName;
                                                    columnDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo)-1].DataType.Name;
                                                    GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                                    value = FormattingData(value, formatTpe, format, split);
                                                }
                                                if (columnName == "NIL Challan Indicator" && string.IsNullOrEmpty(value))
                                                    value = defaultValue;
                                            }
                                        }
                                        else
                                        {
                                            // These steps repeat those of the branch above for
                                            // rows whose mode is ADD.
                                            concatenateChar = correctionFlag;
                                            if (correctionFlag == "Y" && !string.IsNullOrEmpty(altSheetName))
                                            {
                                                ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                ddNo = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                columnName = dsAllSheet.Tables[altSheetName].Columns[int.Parse(altColNo) - 1].ColumnName;
                                                columnDataType = dsAllSheet.Tables[altSheetName].Columns[int.Parse(altColNo) - 1].DataType.Name;
                                                GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                                value = FormattingData(value, formatTpe, format, split);
                                                if (string.IsNullOrEmpty(value))
                                                {
                                                    value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(colNo) - 1].ToString(), formatTpe, format, split);
                                                }
                                                if (columnName == "NIL Challan Indicator" && string.IsNullOrEmpty(value))
                                                    value = defaultValue;
                                            }
                                            else
                                            {
                                                value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rowCount][int.Parse(colNo) - 1].ToString(), formatTpe, format, split);
                                                if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(altSheetName))
                                                {
                                                    ConcatenateColumn = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                    ddNo = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                    columnName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo) - 1].ColumnName;
                                                    columnDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(altColNo) - 1].DataType.Name;
                                                    GetDataUsingCorrectionFlag(concatenateChar, altSheetName, sheetName, dsAllSheet, row, ConcatenateColumn, columnName, columnDataType, rowCount, out value, ddNo);
                                                    value = FormattingData(value, formatTpe, format, split);
                                                }
                                                if (columnName == "NIL Challan Indicator" && string.IsNullOrEmpty(value))
                                                    value = defaultValue;
                                            }
                                        }
                                        // The last value computed for this mapping is written. An
                                        // empty result stays empty unless the NIL Challan
                                        // Indicator default applied.
                                        rows[column] = value;
                                        break;
                                    default:
                                        // A non-numeric RowNo other than DETAILS assigns nothing.
                                        if (boolRow)
                                        {
                                            rwNo = rwNo - extrarow; // Excel sheet header row reduced to till Details row only 
                                            clNo--; // Excel column count starts from first index 0 hence substracted by 1
                                            // For example, RowNo 7 with StartRow 5 gives row index
                                            // 2, and ColNo 4 gives column index 3.
                                            string cellValue = dsAllSheet.Tables[sheetName].Rows[rwNo][clNo].ToString();
                                            // An empty cell after the first column on a row flagged
                                            // "Y" takes the value one column to its left, which is
                                            // index 2 in the example above.
                                            if(clNo > 0 && string.IsNullOrEmpty(cellValue) && dsAllSheet.Tables[sheetName].Rows[rwNo]["NotNullRow"].ToString()=="Y" )
                                                value = FormattingData(dsAllSheet.Tables[sheetName].Rows[rwNo][clNo - 1].ToString(), formatTpe, format, split);
                                            else
                                               value = FormattingData(cellValue, formatTpe, format, split);
                                            // For the Deductor sheet, the cell to the right is
                                            // checked as well as this cell.
                                            rows[column] = value;
                                            // Check whether Batch Updation Indicator is NULL
                                            if (table == "BatchHeader" && sheetName == "Deductor")
                                            {
                                                // The check uses the raw cell, before any value was
                                                // borrowed from the left. Reading clNo + 1 needs a
                                                // column after this one. When either cell has text,
                                                // the row is marked as a C1 correction with
                                                // BatchUpdationIndicator 1.
                                                if (!string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[rwNo][clNo+ 1].ToString()) || !string.IsNullOrEmpty(cellValue))
                                                {
                                                    rows["eTdsCorrMode"] = "C1";
                                                    rows["BatchUpdationIndicator"] = "1";
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
                // A blank sheet ends the whole method, so no later pass adds a row.
                if (!blnBlankTable)
                    dsSchemaTable.Tables[table].Rows.Add(rows);
                else
                    return;
            }
        }

        /// <summary>
        /// Looks up one value in the alternate correction sheet for row i of sheetName. Keys are
        /// compared as the string form of a double. A DBNull key in the alternate sheet compares
        /// as an empty string. A cell that does not fit the typed read is reported as an
        /// ApplicationException naming the sheet and column.
        /// </summary>
        private void GetDataUsingCorrectionFlag(string correctionFlag, string alterNativeSheetName, string sheetName, DataSet dsAllSheet, DataRow row, string challanNo, string columnName, string columnDataType, int i, out string value, string DDSerialNo=null)
        {
            //*******************************
            // Indication for method below **GetDataUsingCorrectionFlag: 
            // Name CorrectionFlag - for checking data in alternative sheet, currently using correction tabs
            // Name alterNativeSheetName - for checking data in Alternative_sheetName 
            // Name sheetName  - Original sheet name which is currently ready for wizard file generation i.e. 26QSalaryCorrection ,Deductee27Q 
            //*******************************
            try
            {
                // Starts from an empty string. A lookup in the default case can still set it to
                // null when no row matches or the cell is DBNull.
                value = "";
                // Deductee sheets are matched on two keys, main columns 1 and 2. Every other sheet
                // is matched only on main column 1.
                if (sheetName.StartsWith("Deductee"))
                {
                    // The caller passes alternate column 0 as challanNo and column 1 as DDSerialNo
                    // for "Y". Traced through the comparisons here, alternate column 1 meets main
                    // column 2 and alternate column 0 meets main column 1.
                    if (correctionFlag == "Y")
                    {
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":
                                // FirstOrDefault on a nullable gives a null value when nothing
                                // matches, and its ToString returns an empty string. A match is
                                // written with the current culture's DateTime format.
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                        && s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                               break;
                            case "DOUBLE":
                                // Same match as the DateTime case. A numeric cell is returned as
                                // its double ToString text, for example "12" for 12.0.
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                        && s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<double?>(columnName)).FirstOrDefault().ToString();
                               break;
                            default:
                                // A string read returns null, not an empty string, when no row
                                // matches or the cell is DBNull.
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                        && s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<string>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                    else
                    {
                        // For flags other than "Y" the caller swaps the key columns, passing
                        // alternate column 1 as challanNo and column 0 as DDSerialNo. The
                        // comparisons here are swapped too, so alternate column 1 still meets main
                        // column 2 and column 0 meets main column 1.
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                         && s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                         && s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<double?>(columnName)).FirstOrDefault().ToString();
                                break;
                            default:
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][2].ToString()
                                         && s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<string>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                }
                else
                {
                    // With "Y", challanNo is alternate column 0, which is compared with main
                    // column 1. When several alternate rows match, the first one is used.
                    if (correctionFlag == "Y")
                    { 
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                               break;
                            case "DOUBLE":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<double?>(columnName)).FirstOrDefault().ToString();
                               break;
                            default:
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                        where s.Field<double?>(challanNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                        select s.Field<string>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                    else
                    {
                        // Without "Y", DDSerialNo is alternate column 0, which is compared with
                        // main column 1, so both flag paths use the same key pair.
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<double?>(columnName)).FirstOrDefault().ToString();
                                break;
                            default:
                                value = (from s in dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                         where s.Field<double?>(DDSerialNo).ToString() == dsAllSheet.Tables[sheetName].Rows[i][1].ToString()
                                         select s.Field<string>(columnName)).FirstOrDefault();
                                break;
                        }
                    }

                }
            }
            catch (InvalidCastException)
            {
                // The challanNo argument holds an alternate column name, so the message names
                // columns rather than a challan value.
                throw new ApplicationException("Invalid data in sheet " + sheetName + "Column name " + columnName + "Challan No " + challanNo);
            }
        }
        #endregion
    }
}
