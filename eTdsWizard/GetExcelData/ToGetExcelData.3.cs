/*
 * Fills typed schema tables from worksheet tables already loaded into a DataSet, then puts the
 * corrected deductee and salary tables into key order. GetDataFromExcelToDataTableFileHeader
 * filters the mapping configuration to one table and builds one DataRow per pass. Each column
 * comes from a fixed cell, a configured default, or the current row of a detail sheet, with
 * fallback to an alternate sheet through GetDataUsingCorrectionFlag and formatting through
 * FormattingData. Sheets must carry a NotNullRow column marking rows with data, and the caller's
 * Hashtable caches each sheet's start row across calls. GetDataInAscendingOrder runs on the
 * finished DataSet, replacing each corrected table with a sorted copy.
 */
namespace eTDSWizard.GetExcelData
{
    #region using
    using System;
    using System.Collections;   

    using System.Data;

    using System.Linq;
    using eTdsWizard.ErrorTracing;
    



    #endregion
    /// <summary>
    /// ToGetExcelData Class 
    /// </summary>
    public partial class ToGetExcelData
    {

        


        #region GetDataInAscendingOrder
        /// <summary>
        /// A method 
        /// </summary>
        /// <param name="dsSchemaTable"></param>
        public void GetDataInAscendingOrder(DataSet dsSchemaTable)
        {
            // Any exception is logged below and passed on to the caller. An empty sequence is not
            // copied, since CopyToDataTable throws on one.
            try
            { 
            for (int i = 0; i < dsSchemaTable.Tables.Count; i++)
            {
                // Only the two corrected tables are reordered, and the name test ignores case
                // because the table name is upper-cased before comparing.
                if (dsSchemaTable.Tables[i].TableName.ToUpper() == "DEDUCTEE_CORRECTED" || dsSchemaTable.Tables[i].TableName.ToUpper() == "SALARY_CORRECTED")
                {
                    // Clone copies the schema but no rows, so dtTemp stays empty unless C2 rows
                    // exist, and the later Merge then adds nothing.
                    DataTable dtStatic = dsSchemaTable.Tables[i].Clone();
                    DataTable dtTemp = dsSchemaTable.Tables[i].Clone();

                    // Columns are taken by position: index 0 holds the mode, index 1 the sort key
                    // and index 2 the challan number, so the corrected tables must keep that
                    // column order.
                    string strColumnName = dsSchemaTable.Tables[i].Columns[1].ColumnName;
                    string strColumnNameChallan = dsSchemaTable.Tables[i].Columns[2].ColumnName;

                    string strColumNameMode = dsSchemaTable.Tables[i].Columns[0].ColumnName;

                    // A string key column gets a single sort on that key over every row, with no
                    // separate handling of C2 rows.
                    if (dsSchemaTable.Tables[i].Columns[1].DataType.Name.ToUpper() == "STRING")
                    {
                        if (dsSchemaTable.Tables[i].Rows.Count > 0)
                        dtStatic =
                        (from s in dsSchemaTable.Tables[i].AsEnumerable()
                         orderby s.Field<string>(strColumnName)
                            ascending
                         select s).CopyToDataTable();

                    }
                    else
                    {
                         // Consecutive orderby clauses become two OrderBy calls, and the second
                         // re-sorts the whole sequence by the key. Because OrderBy is stable, rows
                         // with equal keys stay in challan order: keys B, A, A with challans 7, 9,
                         // 3 come out as A/3, A/9, B/7. Key and challan are read as the type their
                         // columns hold.
                         if (dsSchemaTable.Tables[i].AsEnumerable().Any(s => s.Field<string>(strColumNameMode) != "C2"))
                         dtStatic =
                        (from s in dsSchemaTable.Tables[i].AsEnumerable()
                         where s.Field<string>(strColumNameMode) != "C2"
                         orderby s.Field<object>(strColumnNameChallan) ascending
                         orderby s.Field<object>(strColumnName)
                            ascending
                         select s).CopyToDataTable();


                        // C2 rows are kept apart from the rest and ordered by challan number
                        // alone, so they end up after all other rows instead of being interleaved
                        // by key.
                        OrderedEnumerableRowCollection<DataRow> forderc2 = (from s in dsSchemaTable.Tables[i].AsEnumerable()
                                     where s.Field<string>(strColumNameMode) == "C2"
                                     orderby s.Field<object>(strColumnNameChallan) ascending
                                     select s);
                         // CopyToDataTable throws on an empty sequence, so the C2 copy is made
                         // only when at least one such row exists.
                         if (forderc2.Any())
                         {
                             dtTemp =
                             (from s in dsSchemaTable.Tables[i].AsEnumerable()
                          where s.Field<string>(strColumNameMode) == "C2"
                          orderby s.Field<object>(strColumnNameChallan) ascending
                          select s).CopyToDataTable();
                         }
                        // Merge adds the challan-ordered C2 rows after the key-ordered rows, since
                        // both tables share the cloned schema.
                        dtStatic.Merge(dtTemp);
                    }
                    // The sorted copy takes the source table's name so it can stand in for it
                    // under the same name.
                    dtStatic.TableName = dsSchemaTable.Tables[i].TableName;

                    // An empty result leaves the original table in place.
                    if (dtStatic.Rows.Count > 0)
                    {
                        // The original must go first because a DataSet cannot hold two tables with
                        // the same name, and Add would throw otherwise.
                        if (dsSchemaTable.Tables.Contains(dsSchemaTable.Tables[i].TableName))
                        dsSchemaTable.Tables.Remove(dsSchemaTable.Tables[i].TableName);
                        dsSchemaTable.Tables.Add(dtStatic);
                        // AcceptChanges marks every row as unchanged, so the copied rows are not
                        // reported as added by later change tracking.
                        dsSchemaTable.AcceptChanges();
                    }

                }
            }
        }
            catch (Exception ex)
            {
                // The message is written to the log and the exception is passed on to the caller.
                Logger.WriteLog(ex.Message);
                throw;
            }

        }
        #endregion

        #region GetDataFromExcelToDataTableFileHeader
        /// <summary>
        /// GetDataFromExcelToDataTableFileHeader function
        /// </summary>
        /// <param name="dtExcelMapConfig">dtExcelMapConfig is a Datatable</param>
        /// <param name="table">table is a string</param>
        /// <param name="selectedFormNo">selectedFormNo is a string</param>
        /// <param name="strproductName">strproductName is a string</param>
        /// <param name="dsSchemaTable">dsSchemaTable is a Dataset</param>
        /// <param name="dtSheetListConfig">dtSheetListConfig is a Datatable</param>
        /// <param name="htSheetStartRow">htSheetStartRow is a Hashtable</param>
        /// <param name="dsAllSheet">dsAllSheet is a Dataset</param>
        /// <param name="blnBlankTable">blnBlankTable is a bool</param>
        private void GetDataFromExcelToDataTableFileHeader(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            // The flag starts false on every call. Only the empty-sheet check sets it, and that
            // makes the method return without adding the current row.
            blnBlankTable = false;
            #region Variable Declaration

            // These working values are declared once for the whole method. A mapping row that does
            // not assign one of them sees the value left by an earlier mapping row or pass.
            String strChaColName = string.Empty;
            String strDedColName = string.Empty;
            String strChaAltColName = string.Empty;
            String strCorMode = string.Empty;
            String sheetName = string.Empty;
            String altSheetName = string.Empty;
            String rowNo = string.Empty;
            String colNo = string.Empty;
            String strDataType = string.Empty;
            String strAltDataType = string.Empty;
            String strFormat = string.Empty;
            String _strAltColNo = string.Empty;
            string strNILChallanIndicator = string.Empty;

            string strcolumn = string.Empty;
            #endregion


            DataRow dtRow = null;
            // Only mapping rows whose TableName equals table are used. CopyToDataTable throws if
            // none match, so every table passed in needs at least one mapping row.
            DataTable dtSheetConfig = dtExcelMapConfig.AsEnumerable().Where(schemaTable => schemaTable.Field<string>("TableName") == table).CopyToDataTable();


            // Correction runs need an extra eTdsCorrMode column on every table except FileHeader
            // to carry each row's mode. The column is added once and reused on later calls.
            bool blnCorrectionColumnNameExist = (strproductName == "Correction" && table != "FileHeader");

            if (blnCorrectionColumnNameExist)
            {
                if (!dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))
                    dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");
            }

            int intRow;
            int iMaxRow;
            // intRow is the number of rows to build and iMaxRow the current source row index.
            // Starting at 1 and 0 guarantees one pass, so a table with no DETAILS mapping gets
            // exactly one row.
            intRow = 1;
            iMaxRow = 0;

            while (iMaxRow < intRow)
            {
                // A fresh row is built each pass and added only after every mapping row has filled
                // its column.
                dtRow = dsSchemaTable.Tables[table].NewRow();
                foreach (DataRow drExcelMapRow in dtSheetConfig.Rows)
                {
                    // Each mapping row describes one target column: its source sheet, and either
                    // numeric RowNo/ColNo values or keywords such as STATIC, STATICCOMPUTE and
                    // DETAILS.
                    strcolumn = drExcelMapRow["Column"].ToString();
                    sheetName = drExcelMapRow["SheetName"].ToString();
                    rowNo = drExcelMapRow["RowNo"].ToString();
                    colNo = drExcelMapRow["ColNo"].ToString();

                    // These optional columns are checked on the mapping table itself, so when one
                    // is absent its variable stays empty for every mapping row.
                    if (drExcelMapRow.Table.Columns.Contains("FormateType"))
                        strDataType = drExcelMapRow["FormateType"].ToString();

                    if (drExcelMapRow.Table.Columns.Contains("Split"))
                        strNILChallanIndicator = drExcelMapRow["Split"].ToString();

                    if (drExcelMapRow.Table.Columns.Contains("Format"))
                        strFormat = drExcelMapRow["Format"].ToString();

                    int intRowNo;
                    int intColNo;
                    // The TryParse results tell numeric cell positions apart from keywords. A
                    // keyword leaves its flag false and its number zero.
                    bool blnRowNo = Int32.TryParse(rowNo, out intRowNo);
                    bool blnColNo = Int32.TryParse(colNo, out intColNo);
                    int intStartRow = 0;

                    // The start row comes from the sheet list, so the sheet must be listed there
                    // with a numeric StartRow; int.Parse throws on a null or non-numeric value.
                    if (string.IsNullOrEmpty(sheetName) == false)
                    {
                        intStartRow =
                        int.Parse((from s in dtSheetListConfig.AsEnumerable() where s.Field<string>("SheetName") == sheetName select s.Field<string>("StartRow")).FirstOrDefault());
                    }

                    // The caller's Hashtable keeps the first start row seen for each sheet name,
                    // including an empty name mapped to 0, and the DETAILS handling reads it from
                    // there.
                    if (htSheetStartRow.ContainsKey(sheetName) == false)
                        htSheetStartRow.Add(sheetName, intStartRow);


                    // While intRow is still 1, a mapped sheet with no row flagged NotNullRow = Y
                    // marks the table as blank. The break skips the remaining mapping rows, and
                    // the method then returns without adding anything.
                    if (sheetName != "" && intRow == 1 && rowNo.ToUpper() != "STATICCOMPUTE")
                    {
                        if ((from s in dsAllSheet.Tables[sheetName].AsEnumerable() where s.Field<string>("NotNullRow") == "Y" select s).Count() <= 0)
                        {
                            blnBlankTable = true;
                            break;
                        }

                    }
                    #region
                    //CorrectionMode
                    strCorMode = drExcelMapRow["FlagCorrection"].ToString();
                    //Altcolumn values
                    _strAltColNo = drExcelMapRow["AltColNo"].ToString();
                    // DefaultValue feeds STATIC columns and also fills an empty NIL Challan
                    // Indicator.
                    string strDefaultValue = drExcelMapRow["DefaultValue"].ToString();

                    altSheetName = drExcelMapRow["AltSheetName"].ToString();
                    string strNewData = "";

                    // The column keyword picks the source. STATICCOMPUTE reads the current detail
                    // row or the alternate sheet, STATIC writes the configured default, and a
                    // numeric column reads a sheet cell.
                    switch (colNo.ToUpper())
                    {
                        #region GetStaticFromDetails
                        case "STATICCOMPUTE":
                            // RowNo values other than DETAILS and STATICCOMPUTE leave this column
                            // unassigned.
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    // A value is computed only for mappings flagged N that name an
                                    // alternate sheet. Any other combination stores an empty
                                    // string.
                                    if (strCorMode == "N" && !string.IsNullOrEmpty(altSheetName))
                                    {

                                        // Here AltColNo is used directly as a zero-based index
                                        // into the main sheet, while the alternate-sheet lookup
                                        // below subtracts 1 from it.
                                        strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(_strAltColNo)].ToString(), strDataType, strFormat, strNILChallanIndicator);

                                        // When the main sheet's value formats to empty,
                                        // GetDataUsingCorrectionFlag fetches it from the alternate
                                        // sheet and it is formatted again. That sheet's column 0
                                        // is the challan column, and the AltColNo column, counted
                                        // from 1, holds the value.
                                        if (string.IsNullOrEmpty(strNewData) && !string.IsNullOrEmpty(altSheetName))
                                        {

                                            strChaColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                            strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].ColumnName;
                                            strAltDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].DataType.Name;
                                            // strDedColName is not set on this path, so it carries
                                            // whatever an earlier DETAILS mapping assigned, or
                                            // stays empty.
                                            GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                            strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                        }
                                        dtRow[strcolumn] = strNewData;
                                    }
                                    else
                                    {
                                        dtRow[strcolumn] = "";
                                    }

                                    break;

                                // This case runs the same steps as the DETAILS case above.
                                case "STATICCOMPUTE":
                                    if (strCorMode == "N" && !string.IsNullOrEmpty(altSheetName))
                                    {

                                        strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(_strAltColNo)].ToString(), strDataType, strFormat, strNILChallanIndicator);

                                        if (string.IsNullOrEmpty(strNewData) && !string.IsNullOrEmpty(altSheetName))
                                        {

                                            strChaColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                            strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].ColumnName;
                                            strAltDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].DataType.Name;
                                            GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                            strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                        }
                                        dtRow[strcolumn] = strNewData;
                                    }
                                    else
                                    {
                                        dtRow[strcolumn] = "";
                                    }

                                    break;
                            }
                            break;
                        #endregion
                        #region GetStatic
                        case "STATIC":
                            switch (rowNo.ToUpper())
                            {
                                case "DETAILS":
                                    // STATIC columns take DefaultValue for either row keyword, so
                                    // every row built gets the same value.
                                    dtRow[strcolumn] = strDefaultValue;

                                    break;

                                case "STATIC":
                                    dtRow[strcolumn] = strDefaultValue;
                                    break;
                            }
                            break;
                        #endregion
                        default:
                            // Only a numeric ColNo is read from the sheet, and any other
                            // unrecognised keyword leaves the column unassigned.
                            if (blnColNo == true)
                            {
                                switch (rowNo.ToUpper())
                                {
                                    case "DETAILS":
                                        if (intRow == 1)
                                        {
                                            // The first DETAILS mapping sets the row range:
                                            // iMaxRow starts at the start row minus 2, and the
                                            // loop runs until it reaches the count of NotNullRow =
                                            // Y rows. A start row of 2 with 5 flagged rows builds
                                            // rows from indexes 0 to 4.
                                            iMaxRow = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            intRow = (from s in dsAllSheet.Tables[sheetName].AsEnumerable() where s.Field<string>("NotNullRow") == "Y" select s).Count();
                                        }

                                        // Writing the mode needs the eTdsCorrMode column, which is
                                        // added only for correction runs on tables other than
                                        // FileHeader.
                                        dtRow["eTdsCorrMode"] = dsAllSheet.Tables[sheetName].Rows[iMaxRow][0].ToString(); //0 index because first column of transactional data is Mode column
                                        if (dsAllSheet.Tables[sheetName].Rows[iMaxRow][0].ToString().ToUpper() != "ADD")
                                        {
                                            // With FlagCorrection Y and an alternate sheet, that
                                            // sheet is tried first. Its column 0 is the challan
                                            // column, column 1 the deductee column, and the
                                            // AltColNo column (counted from 1) holds the value.
                                            if (strCorMode == "Y" && !string.IsNullOrEmpty(altSheetName))
                                            {

                                                strChaColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                strDedColName = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[int.Parse(_strAltColNo) - 1].ColumnName;
                                                strAltDataType = dsAllSheet.Tables[altSheetName].Columns[int.Parse(_strAltColNo) - 1].DataType.Name;
                                                GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                                strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                                // If the alternate sheet yields nothing, the main
                                                // sheet's cell is used. ColNo counts from 1, so
                                                // ColNo 3 reads index 2 of the current row.
                                                if (string.IsNullOrEmpty(strNewData))
                                                    strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(colNo) - 1].ToString(), strDataType, strFormat, strNILChallanIndicator);
                                                // An empty NIL Challan Indicator falls back to the
                                                // configured default.
                                                if (strChaAltColName == "NIL Challan Indicator" && string.IsNullOrEmpty(strNewData))
                                                    strNewData = strDefaultValue;
                                            }
                                            else
                                            {
                                                // Otherwise the main sheet is read first, and the
                                                // alternate sheet is tried only when that formats to
                                                // empty. In that lookup the roles swap, with column
                                                // 1 as challan and column 0 as deductee.
                                                strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(colNo) - 1].ToString(), strDataType, strFormat, strNILChallanIndicator);
                                                if (string.IsNullOrEmpty(strNewData) && !string.IsNullOrEmpty(altSheetName))
                                                {
                                                    strChaColName = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                    strDedColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                    strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].ColumnName;
                                                    strAltDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].DataType.Name;
                                                    GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                                    strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                                }
                                                if (strChaAltColName == "NIL Challan Indicator" && string.IsNullOrEmpty(strNewData))
                                                    strNewData = strDefaultValue;
                                            }
                                        }
                                        else
                                        {
                                            // ADD rows follow the same lookup order as the non-ADD
                                            // branch above.
                                            if (strCorMode == "Y" && !string.IsNullOrEmpty(altSheetName))
                                            {

                                                strChaColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                strDedColName = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[int.Parse(_strAltColNo) - 1].ColumnName;
                                                strAltDataType = dsAllSheet.Tables[altSheetName].Columns[int.Parse(_strAltColNo) - 1].DataType.Name;
                                                GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                                strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                                if (string.IsNullOrEmpty(strNewData))
                                                    strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(colNo) - 1].ToString(), strDataType, strFormat, strNILChallanIndicator);
                                                if (strChaAltColName == "NIL Challan Indicator" && string.IsNullOrEmpty(strNewData))
                                                    strNewData = strDefaultValue;
                                            }
                                            else
                                            {
                                                strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[iMaxRow][int.Parse(colNo) - 1].ToString(), strDataType, strFormat, strNILChallanIndicator);
                                                if (string.IsNullOrEmpty(strNewData) && !string.IsNullOrEmpty(altSheetName))
                                                {
                                                    strChaColName = dsAllSheet.Tables[altSheetName].Columns[1].ColumnName;
                                                    strDedColName = dsAllSheet.Tables[altSheetName].Columns[0].ColumnName;
                                                    strChaAltColName = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].ColumnName;
                                                    strAltDataType = dsAllSheet.Tables[altSheetName].Columns[Convert.ToInt32(_strAltColNo) - 1].DataType.Name;
                                                    GetDataUsingCorrectionFlag(strCorMode, altSheetName, sheetName, dsAllSheet, drExcelMapRow, strChaColName, strChaAltColName, strAltDataType, iMaxRow, out strNewData, strDedColName);
                                                    strNewData = FormattingData(strNewData, strDataType, strFormat, strNILChallanIndicator);
                                                }
                                                if (strChaAltColName == "NIL Challan Indicator" && string.IsNullOrEmpty(strNewData))
                                                    strNewData = strDefaultValue;
                                            }
                                        }


                                        // The value the branch produced, possibly empty, becomes
                                        // the column value.
                                        dtRow[strcolumn] = strNewData;
                                        break;

                                    default:

                                        if (blnRowNo == true)
                                        {
                                            // A numeric RowNo and ColNo address one fixed cell,
                                            // and the sheet table begins at the configured start
                                            // row. So RowNo 5 with start row 3 reads table row 2,
                                            // and ColNo 4 reads index 3.
                                            intRowNo = intRowNo - intStartRow;
                                            intColNo = intColNo - 1;
                                            string str = dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo].ToString();
                                            // An empty cell in a row flagged NotNullRow = Y is
                                            // replaced by the cell one column to its left.
                                            // Otherwise the cell's own text is formatted.
                                            if (string.IsNullOrEmpty(str) && dsAllSheet.Tables[sheetName].Rows[intRowNo]["NotNullRow"].ToString() == "Y")
                                                strNewData = FormattingData(dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo - 1].ToString(), strDataType, strFormat, strNILChallanIndicator);
                                            else
                                                strNewData = FormattingData(str, strDataType, strFormat, strNILChallanIndicator);
                                            dtRow[strcolumn] = strNewData;

                                            //For Batch Updation
                                            if (table == "BatchHeader")
                                            {
                                                if (sheetName == "Deductor")
                                                {
                                                    // A Deductor cell feeding BatchHeader marks the row
                                                    // as a C1 batch update when the raw cell or the cell
                                                    // to its right has text. The flags stay unset only
                                                    // when both cells are empty.
                                                    if (!(string.IsNullOrEmpty(dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo + 1].ToString()) && string.IsNullOrEmpty(str)))
                                                    {

                                                        dtRow["eTdsCorrMode"] = "C1";
                                                        dtRow["BatchUpdationIndicator"] = "1";//To Identify Batchheader data

                                                    }
                                                }

                                            }
                                        }

                                        break;
                                }
                            }
                            break;
                    }
                }
                    #endregion
                // For a blank table, the half-built row is dropped and the method returns, so no
                // rows are written for that table.
                if (!blnBlankTable)
                    dsSchemaTable.Tables[table].Rows.Add(dtRow);
                else
                    return;

                // Advancing iMaxRow moves to the next detail row. For a table without a DETAILS
                // mapping, this ends the loop after one row.
                iMaxRow++;
            }
        }
        #endregion
    }
}
