/*
 * Builds rows of a schema table from correction sheets already loaded into a DataSet, with one
 * method for deductee rows and one for salary rows. Each method filters the mapping configuration
 * by table and form number. It then creates one schema row per corrected-sheet pass and fills each
 * mapped column from a default value, the corrected row, a matching previously submitted row (or a
 * challan row for deductee additions) or a fixed cell of a named sheet, passing values through
 * FormattingData. The caller's htSheetStartRow hashtable caches each sheet's configured start row.
 * Errors are logged and rethrown to the caller.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.OleDb;

namespace eTDSWizard.GetExcelData
{
  public partial class    ToGetExcelData
    {
        /// <summary>
        /// Adds one row to dsSchemaTable.Tables[table] for each corrected deductee row, or no row
        /// when the Deductee_Corrected sheet has no row marked NotNullRow = "Y" and a mapping names
        /// a sheet. It reads the Deductee_Corrected, Deductee_Submitted and Challan_Submitted
        /// tables from dsAllSheet, so all three must exist there.
        /// </summary>
        private void GetDataFromExcelToDataTableDeductee(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, System.Collections.Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            // blnBlankTable is a value parameter, so this reset and the later assignment only
            // steer this method's loops; the caller's variable is not changed.
            blnBlankTable = false;
            string column = string.Empty; 
            string rowno = string.Empty; 
            string colno = string.Empty;
            string flagcorrection = string.Empty; 
            string altcolno = string.Empty;
            string value = string.Empty; 
            string addRow = string.Empty; 
            string sheetName = string.Empty;
            string strSplit = string.Empty;
            string strFormat = string.Empty;
            string result = string.Empty;
            string strFormateType = string.Empty;
            System.Data.DataRow drSchemaTable = null;
            System.Data.DataRow drExcelSheet = null;
            System.Data.DataRow drExcelSheetSub = null;
            System.Data.DataRow drExcelSheetColrecSub = null;

            try
            {
                // CopyToDataTable throws when no mapping row matches this table and form. The
                // outer catch then logs the error and passes it on.
                DataTable dtConfigTextFormat = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                // Only Correction runs of non-FileHeader tables get the eTdsCorrMode column; the
                // DETAILS branch later writes to it and depends on it existing.
                if (strproductName == "Correction" && table != "FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))
                    dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");

                // Only rows flagged NotNullRow = "Y" are counted. This count decides whether any
                // row is built at all, and it becomes the loop bound once the first DETAILS
                // mapping is seen.
                int cntCorrectedData = dsAllSheet.Tables["Deductee_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();

                // In the submitted deductee sheet, column 0 holds the PAN and column 1 the serial
                // number. Their names are read here so the Select filters below can name them in
                // brackets.
                string strEmpSlNoColName = dsAllSheet.Tables["Deductee_Submitted"].Columns[1].ColumnName;
                string strEmpPANColName = dsAllSheet.Tables["Deductee_Submitted"].Columns[0].ColumnName;
                string strChallanSerialNoColName = dsAllSheet.Tables["Challan_Submitted"].Columns[0].ColumnName;
                DataRow[] drsub=null;
                DataRow[] drsubColrec = null;
                
                // The submitted tables are copied, so setting a primary key acts on the copies and
                // leaves the DataSet's own tables unchanged.
                DataTable dtSub = dsAllSheet.Tables["Deductee_Submitted"].Copy();
                // Setting the key requires unique, non-null PAN and serial pairs in the submitted
                // sheet; duplicates make the assignment throw, and the outer catch ends the build.
                dtSub.PrimaryKey = new DataColumn[] { dtSub.Columns[0], dtSub.Columns[1] };
                DataTable dtSubColrec = dsAllSheet.Tables["Challan_Submitted"].Copy();

                // cntSheet starts at 1 so that a first pass runs before the row count is applied;
                // see the DETAILS branch, where it is widened.
                int cntSheet = 1;
                
                for (int sheetcnt = 0; sheetcnt < cntSheet; sheetcnt++)
                {
                    // Without corrected rows, drExcelSheetColrecSub stays null. In that case only
                    // mappings that never read it can run before the blank rule stops the pass.
                    if (cntCorrectedData > 0)
                    {
                        // The corrected row is picked by position. Column 0 holds the mode ("ADD"
                        // or another value), column 1 the PAN and column 2 a serial number that is
                        // matched against either the deductee or the challan sheet.
                        drExcelSheetColrecSub = dsAllSheet.Tables["Deductee_Corrected"].Rows[sheetcnt];

                        // Rows that are not additions are matched to a submitted deductee row by
                        // PAN and serial number; additions are matched to a challan instead.
                        if (drExcelSheetColrecSub[0].ToString().ToUpper() != "ADD")
                        {
                            try
                            {
                                // Single quotes are doubled so that a value such as AB'C becomes
                                // the literal 'AB''C' and the filter expression stays valid.
                                drsub = dtSub.Select("[" + strEmpPANColName + "]='" + drExcelSheetColrecSub[1].ToString().Replace("'", "''") + "' and [" + strEmpSlNoColName + "]='" + drExcelSheetColrecSub[2].ToString().Replace("'", "''") + "'");


                                if (drsub.Count() > 0)
                                {
                                    drExcelSheetSub = drsub[0];
                                }
                                else
                                {
                                    drExcelSheetSub = null;
                                }
                            }
                            catch (Exception)
                            {
                                // A filter that fails to evaluate is handled like no match, so
                                // this row is built without submitted fallback values instead of
                                // ending the build.
                                drExcelSheetSub = null;
                            }
                        }
                        else
                        {
                            // For additions, corrected column 2 is looked up in the challan serial
                            // column (column 0 of Challan_Submitted). The matched challan row is
                            // used only for DateofDepositAsPerDeductee.
                            drsubColrec = dtSubColrec.Select("[" + strChallanSerialNoColName + "]='" + drExcelSheetColrecSub[2].ToString().Replace("'", "''") + "'");
                            if (drsubColrec.Count() > 0)
                            {
                                drExcelSheet = drsubColrec[0];
                            }
                            else
                            {
                                drExcelSheet = null;
                            }
                            drExcelSheetSub = null;
                        }
                    }

                    // NewRow gives a detached row with the schema's columns. It joins the table
                    // only at the end of the pass, and only if the blank rule has not fired.
                    drSchemaTable = dsSchemaTable.Tables[table].NewRow();

                    // Each mapping row describes one schema column: its source sheet, RowNo and
                    // ColNo keywords or numbers, AltColNo, FlagCorrection and DefaultValue.
                    foreach (DataRow dr in dtConfigTextFormat.Rows)
                    {
                        column = dr["Column"].ToString();
                        sheetName = dr["SheetName"].ToString();
                        rowno = dr["RowNo"].ToString();
                        colno = dr["ColNo"].ToString();

                        // These three settings are optional columns of the mapping table. When a
                        // column is absent, its variable keeps its empty start value for every
                        // mapping.
                        if (dr.Table.Columns.Contains("FormateType"))
                            strFormateType = dr["FormateType"].ToString();

                        if (dr.Table.Columns.Contains("Split"))
                            strSplit = dr["Split"].ToString();

                        if (dr.Table.Columns.Contains("Format"))
                            strFormat = dr["Format"].ToString();


                        int intRowNo;
                        int intColNo;
                        // Keyword values such as DETAILS, STATIC and STATICCOMPUTE fail to parse.
                        // The two flags later keep the cell-reading branches from using unparsed
                        // numbers.
                        bool blnRowNo = int.TryParse(rowno, out intRowNo);
                        bool blnColNo = int.TryParse(colno, out intColNo);


                        int sheetcntRow = 0;
                        // A sheet with no StartRow entry for this form yields null, so int.Parse
                        // throws and the outer catch rethrows it.
                        if (!string.IsNullOrEmpty(sheetName)) sheetcntRow = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                        // Only the first start row seen for each sheet name is stored. An empty
                        // sheet name is stored with 0.
                        if (!htSheetStartRow.ContainsKey(sheetName)) htSheetStartRow.Add(sheetName, sheetcntRow);

                        // While still in the first pass, any sheet-bound mapping not marked RowNo
                        // STATICCOMPUTE ends the mapping loop when no corrected rows exist. The
                        // flag then drops the half-built row and stops the outer loop.
                        if (sheetName != "" && cntSheet == 1 && rowno.ToUpper() != "STATICCOMPUTE")
                        { if (!(cntCorrectedData > 0)) { blnBlankTable = true; break; } }

                        flagcorrection = dr["FlagCorrection"].ToString();
                        altcolno = dr["AltColNo"].ToString();
                        value = dr["DefaultValue"].ToString();
                        // addRow repeats the ColNo text. In the DETAILS branch it is used as a
                        // 1-based column position in the corrected row, read as addRow - 1.
                        addRow = dr["ColNo"].ToString();
                        result = "";


                        // The row is chosen by ColNo first, then by RowNo. STATICCOMPUTE derives
                        // the value from AltColNo, STATIC uses DefaultValue, and a numeric ColNo
                        // reads the current corrected row (RowNo DETAILS) or a fixed sheet cell
                        // (numeric RowNo). Any other combination leaves the column at its default.
                        switch (colno.ToUpper())
                        {
                            case "STATICCOMPUTE":
                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        // Values are computed only when FlagCorrection is "N" and
                                        // AltColNo is set; otherwise the column is written as an
                                        // empty string.
                                        if (flagcorrection == "N" && !string.IsNullOrEmpty(altcolno))
                                        {
                                            // The corrected row has the mode as an extra leading
                                            // column, so the same AltColNo reaches one index
                                            // further there. For example, AltColNo 3 reads
                                            // corrected[3], and falls back to submitted[2] when
                                            // that result is empty and a submitted row matched.
                                            result = FormattingData(drExcelSheetColrecSub[int.Parse(altcolno)].ToString(), strFormateType, strFormat, strSplit);
                                            if (drExcelSheetSub != null && string.IsNullOrEmpty(result)) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            drSchemaTable[column] = result;
                                        }
                                        else
                                            drSchemaTable[column] = "";

                                        break;
                                    // RowNo STATICCOMPUTE behaves like DETAILS here, and it is
                                    // also exempt from the blank rule above.
                                    case "STATICCOMPUTE":
                                        if (flagcorrection == "N" && !string.IsNullOrEmpty(altcolno))
                                        {
                                            result = FormattingData(drExcelSheetColrecSub[int.Parse(altcolno)].ToString(), strFormateType, strFormat, strSplit);
                                            if (drExcelSheetSub != null && string.IsNullOrEmpty(result)) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            drSchemaTable[column] = result;
                                        }
                                        else
                                            drSchemaTable[column] = "";

                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case "STATIC":
                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        drSchemaTable[column] = value;
                                        break;
                                    case "STATIC":
                                        drSchemaTable[column] = value;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:
                                // A ColNo that is neither a keyword nor a number maps nothing.
                                if (!blnColNo) { break; }

                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        intColNo -= 1;
                                        if (cntSheet == 1)
                                        {
                                            // The first DETAILS mapping resets the loop. With
                                            // StartRow 2 and 3 corrected rows, the first pass
                                            // builds from row 0, sheetcnt is set to 0 and cntSheet
                                            // to 3, and the increments then build passes for rows
                                            // 1 and 2. Without any DETAILS mapping, cntSheet stays
                                            // 1 and only one row is built.
                                            sheetcnt = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            cntSheet = cntCorrectedData;
                                        }
                                        // This write needs the eTdsCorrMode column added at the
                                        // top. In any other run, the DataRow indexer throws for
                                        // the unknown column and the build ends.
                                        drSchemaTable["eTdsCorrMode"] = drExcelSheetColrecSub[0].ToString();
                                        if (drExcelSheetColrecSub[0].ToString().ToUpper() != "ADD")
                                        {
                                            // With FlagCorrection "Y", the submitted value wins
                                            // over the corrected one, except for LastDeducteePAN.
                                            // For example, with corrected "X" and submitted "Y",
                                            // LastDeducteePAN gets X and other columns get Y; an
                                            // empty or unmatched submitted value falls back to the
                                            // corrected one.
                                            if (flagcorrection == "Y" && !string.IsNullOrEmpty(altcolno))
                                            {
                                                // result is reset to "" for each mapping, so for
                                                // other columns the first check below always sees it
                                                // empty and tries the submitted row first.
                                                if (column == "LastDeducteePAN") result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow)-1].ToString(), strFormateType, strFormat, strSplit);

                                                if (drExcelSheetSub != null && string.IsNullOrEmpty(result)) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);

                                                if (string.IsNullOrEmpty(result))  result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                            else
                                            {
                                                // The serial number comes from column 2 of the
                                                // matched submitted row; without a match it stays
                                                // blank.
                                                if (column == "EmployeeSerialNo")
                                                {
                                                    if (drExcelSheetSub != null)
                                                        result = FormattingData(drExcelSheetSub[2].ToString(), strFormateType, strFormat, strSplit);
                                                }
                                                else
                                                {
                                                    // Other columns take the corrected value first. The
                                                    // submitted value is used only when that value is
                                                    // empty, a submitted row matched and AltColNo is
                                                    // given.
                                                    result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                    if (string.IsNullOrEmpty(result) && drExcelSheetSub != null && !string.IsNullOrEmpty(altcolno)) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // Additions have no submitted deductee row, so values
                                            // come mainly from the corrected row.
                                            if (column == "DateofDepositAsPerDeductee")
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);

                                                // When the corrected deposit date is empty and
                                                // corrected column 11 is 0 or less, the matched
                                                // challan's column 11 is used. Column 11 must parse
                                                // as a decimal: an empty value makes
                                                // Convert.ToDecimal throw FormatException, and the
                                                // build ends. The check runs only when the date is
                                                // empty.
                                                if (string.IsNullOrEmpty(result) && (Convert.ToDecimal(drExcelSheetColrecSub[11].ToString()) <= 0) && drExcelSheet != null)
                                                {
                                                    result = FormattingData(drExcelSheet[11].ToString(), strFormateType, strFormat, strSplit);
                                                }
                                            }
                                            else if (flagcorrection == "Y" && !string.IsNullOrEmpty(altcolno))
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                if (string.IsNullOrEmpty(result) && drExcelSheetSub != null) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                            else
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                if (string.IsNullOrEmpty(result) && drExcelSheetSub != null && !string.IsNullOrEmpty(altcolno)) result = FormattingData(drExcelSheetSub[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                        }
                                        // The column is written even when every source gave an
                                        // empty string.
                                        drSchemaTable[column] = result;
                                        break;

                                    default:
                                        // A numeric ColNo with a RowNo that is neither DETAILS nor
                                        // a number maps nothing.
                                        if (!blnRowNo) { break; }
                                        // Sheet tables start at the sheet's StartRow. For example,
                                        // RowNo 5 with StartRow 2 reads table row 3, and ColNo 4
                                        // reads index 3.
                                        intRowNo -= sheetcntRow;
                                        intColNo -= 1;

                                        string strVal = dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo].ToString();

                                        // An empty cell in a row marked NotNullRow = "Y" takes the
                                        // value of the cell to its left (index 2 in the example
                                        // above).
                                        if (string.IsNullOrEmpty(strVal) && dsAllSheet.Tables[sheetName].Rows[intRowNo]["NotNullRow"].ToString() == "Y")
                                            result = FormattingData(dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo - 1].ToString(), strFormateType, strFormat, strSplit);
                                        else
                                            result = FormattingData(strVal, strFormateType, strFormat, strSplit);

                                        drSchemaTable[column] = result;

                                        break;
                                }
                                break;
                        }

                    }

                    // Each full pass adds exactly one row. After a blank pass, the outer loop
                    // stops without adding one.
                    if (!blnBlankTable)
                        dsSchemaTable.Tables[table].Rows.Add(drSchemaTable);
                    else break;
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the build. The message is logged and the exception is passed
                // on to the caller.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message);
                throw;
            }
           
        }

        /// <summary>
        /// Builds salary schema rows the same way from Salary_Corrected and Salary_Submitted.
        /// Submitted rows are matched by PAN alone, there is no challan lookup, and some value
        /// priorities differ as noted below.
        /// </summary>
        private void GetDataFromExcelToDataTableSalary(DataTable dtExcelMapConfig, string table, string selectedFormNo, string strproductName, DataSet dsSchemaTable, DataTable dtSheetListConfig, System.Collections.Hashtable htSheetStartRow, DataSet dsAllSheet, bool blnBlankTable)
        {
            // As in the deductee method, this value parameter only controls the loops here and
            // does not reach the caller.
            blnBlankTable = false;
            string column = string.Empty;
            string rowno = string.Empty; 
            string colno = string.Empty; 
            string flagcorrection = string.Empty;
            string altcolno = string.Empty; 
            string value = string.Empty; 
            string addRow = string.Empty;
            string sheetName = string.Empty; 
            string strSplit = string.Empty;
            string strFormat = string.Empty; 
            string result = string.Empty; 
            string strFormateType = string.Empty;
            System.Data.DataRow drSchemaTable = null;
            System.Data.DataRow drExcelSheet = null;
            System.Data.DataRow drExcelSheetColrecSub = null;
   
            try
            {
                DataTable dtConfigTextFormat = dtExcelMapConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == table && s.Field<string>("FormNo") == selectedFormNo).CopyToDataTable();

                if (strproductName == "Correction" && table != "FileHeader" && !dsSchemaTable.Tables[table].Columns.Contains("eTdsCorrMode"))
                    dsSchemaTable.Tables[table].Columns.Add("eTdsCorrMode");

                // The count of corrected salary rows marked NotNullRow = "Y" decides the blank
                // rule and, after the first DETAILS mapping, the number of rows built.
                int cntCorrectedData = dsAllSheet.Tables["Salary_Corrected"].AsEnumerable().Where(s => s.Field<string>("NotNullRow") == "Y").Count();

                // Column 0 of the submitted salary sheet holds the PAN, and it is matched against
                // column 1 of each corrected row.
                string strEmpPANColName = dsAllSheet.Tables["Salary_Submitted"].Columns[0].ColumnName;
                DataRow[] drsub = null;
             
                DataTable dtSub = dsAllSheet.Tables["Salary_Submitted"].Copy();
                // The key is the PAN alone, so each PAN may appear at most once, without nulls, in
                // the submitted salary sheet; otherwise setting the key throws and the build ends.
                dtSub.PrimaryKey = new DataColumn[] { dtSub.Columns[0] };

                int cntSheet = 1;

                // The loop starts with one pass and is widened to the corrected row count by the
                // first DETAILS mapping, in the same way as for deductees.
                for (int sheetcnt = 0; sheetcnt < cntSheet; sheetcnt++)
                {
                    if (cntCorrectedData > 0)
                    {
                        // The corrected salary row is picked by position. Column 0 holds the mode
                        // and column 1 the PAN.
                        drExcelSheetColrecSub = dsAllSheet.Tables["Salary_Corrected"].Rows[sheetcnt];

                        // Additions get no submitted row, so drExcelSheet is null for them and
                        // every submitted fallback below is skipped.
                        if (drExcelSheetColrecSub[0].ToString().ToUpper() != "ADD")
                        {
                            // Quotes are doubled for the filter literal. Unlike the deductee
                            // lookup, a failing Select here is not caught locally, so it ends the
                            // build.
                            drsub = dtSub.Select("[" + strEmpPANColName + "]='" + drExcelSheetColrecSub[1].ToString().Replace("'", "''") + "'");
                            if (drsub.Count() > 0)
                            {
                                drExcelSheet = drsub[0];
                            }
                            else
                            {
                                drExcelSheet = null;
                            }
                        }
                        else
                            drExcelSheet = null;

                       
                    }

                    // A detached row is created here; it is added only after every mapping has run
                    // without the blank rule firing.
                    drSchemaTable = dsSchemaTable.Tables[table].NewRow();

                    foreach (DataRow dr in dtConfigTextFormat.Rows)
                    {
                        column = dr["Column"].ToString();
                        sheetName = dr["SheetName"].ToString();
                        rowno = dr["RowNo"].ToString();
                        colno = dr["ColNo"].ToString();

                        if (dr.Table.Columns.Contains("FormateType"))
                            strFormateType = dr["FormateType"].ToString();

                        if (dr.Table.Columns.Contains("Split"))
                            strSplit = dr["Split"].ToString();

                        if (dr.Table.Columns.Contains("Format"))
                            strFormat = dr["Format"].ToString();

                        int intRowNo;
                        int intColNo;
                        bool blnRowNo = int.TryParse(rowno, out intRowNo);
                        bool blnColNo = int.TryParse(colno, out intColNo);


                        int sheetcntRow = 0;
                        // A missing StartRow entry makes int.Parse throw on null, and the outer
                        // catch rethrows it.
                        if (!string.IsNullOrEmpty(sheetName)) sheetcntRow = int.Parse(dtSheetListConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == sheetName && s.Field<string>("FormNo") == selectedFormNo).Select(s => s.Field<string>("StartRow")).FirstOrDefault());

                        // The first start row stored for a sheet name is kept for all later
                        // mappings and passes.
                        if (!htSheetStartRow.ContainsKey(sheetName)) htSheetStartRow.Add(sheetName, sheetcntRow);

                        // With no corrected salary rows, the first sheet-bound mapping that is not
                        // STATICCOMPUTE stops the build of this row, and no row is added.
                        if (sheetName != "" && cntSheet == 1 && rowno.ToUpper() != "STATICCOMPUTE")
                        { if (!(cntCorrectedData > 0)) { blnBlankTable = true; break; } }

                        flagcorrection = dr["FlagCorrection"].ToString();
                        altcolno = dr["AltColNo"].ToString();
                        value = dr["DefaultValue"].ToString();
                        // The ColNo text doubles as a 1-based column position in the corrected row
                        // for the DETAILS branch.
                        addRow = dr["ColNo"].ToString();
                        result = "";

                        // The same keyword dispatch as for deductees: computed, default or cell
                        // values, chosen by ColNo and then RowNo.
                        switch (colno.ToUpper())
                        {
                            case "STATICCOMPUTE":
                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        if (flagcorrection == "N" && !string.IsNullOrEmpty(altcolno))
                                        {
                                            // The AltColNo offset works the same way: for example,
                                            // AltColNo 4 reads corrected[4] and falls back to
                                            // submitted[3], because the corrected row has the
                                            // extra leading mode column.
                                            result = FormattingData(drExcelSheetColrecSub[int.Parse(altcolno)].ToString(), strFormateType, strFormat, strSplit);
                                            if (drExcelSheet != null && string.IsNullOrEmpty(result)) result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            drSchemaTable[column] = result;
                                        }
                                        else
                                            drSchemaTable[column] = "";

                                        break;
                                    case "STATICCOMPUTE":
                                        if (flagcorrection == "N" && !string.IsNullOrEmpty(altcolno))
                                        {
                                            result = FormattingData(drExcelSheetColrecSub[int.Parse(altcolno)].ToString(), strFormateType, strFormat, strSplit);
                                            if (drExcelSheet != null && string.IsNullOrEmpty(result)) result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            drSchemaTable[column] = result;
                                        }
                                        else
                                            drSchemaTable[column] = "";

                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case "STATIC":
                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        // Both keyword rows copy the mapping's DefaultValue
                                        // unchanged, without formatting.
                                        drSchemaTable[column] = value;
                                        break;
                                    case "STATIC":
                                        drSchemaTable[column] = value;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            default:

                                // Non-numeric ColNo values other than the two keywords leave the
                                // column untouched.
                                if (!blnColNo) { break; }

                                switch (rowno.ToUpper())
                                {
                                    case "DETAILS":
                                        intColNo -= 1;
                                        if (cntSheet == 1)
                                        {
                                            // This resets the loop as in the deductee method: with
                                            // StartRow 2, passes run for corrected rows 0 through
                                            // cntCorrectedData - 1.
                                            sheetcnt = int.Parse(htSheetStartRow[sheetName].ToString()) - 2;
                                            cntSheet = cntCorrectedData;
                                        }
                                        // This needs the eTdsCorrMode column, which exists only
                                        // for Correction runs of non-FileHeader tables; otherwise
                                        // the indexer throws.
                                        drSchemaTable["eTdsCorrMode"] = drExcelSheetColrecSub[0].ToString();
                                        if (drExcelSheetColrecSub[0].ToString().ToUpper() != "ADD")
                                        {
                                            // Unlike deductees, the corrected value comes first
                                            // here, and the submitted value is used only when it
                                            // is empty and a submitted row matched.
                                            if (flagcorrection == "Y" && !string.IsNullOrEmpty(altcolno))
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                if (string.IsNullOrEmpty(result) && drExcelSheet != null) result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                            else
                                            {
                                                // Income under the head Salaries in SalaryDetails is
                                                // taken only from the corrected row, even when it is
                                                // empty.
                                                if (column == "IncomechargeableundertheheadSalaries" && table == "SalaryDetails")
                                                {
                                                    result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                }
                                                else
                                                {
                                                    result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                    if (string.IsNullOrEmpty(result) && drExcelSheet != null && !string.IsNullOrEmpty(altcolno)) result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // For additions drExcelSheet is null, so both branches
                                            // end up with the corrected value.
                                            if (flagcorrection == "Y" && !string.IsNullOrEmpty(altcolno))
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);

                                                if (string.IsNullOrEmpty(result) && drExcelSheet != null)

                                                    result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                            else
                                            {
                                                result = FormattingData(drExcelSheetColrecSub[int.Parse(addRow) - 1].ToString(), strFormateType, strFormat, strSplit);
                                                if (string.IsNullOrEmpty(result) && drExcelSheet != null && !string.IsNullOrEmpty(altcolno)) result = FormattingData(drExcelSheet[int.Parse(altcolno) - 1].ToString(), strFormateType, strFormat, strSplit);
                                            }
                                        }
                                        // The value is stored even when empty, so the column
                                        // always gets a string for DETAILS mappings.
                                        drSchemaTable[column] = result;
                                        break;

                                    default:
                                        if (!blnRowNo) { break; }
                                        // Fixed cells are offset by the sheet's StartRow: RowNo 6
                                        // with StartRow 3 reads table row 3, and ColNo 2 reads
                                        // index 1.
                                        intRowNo -= sheetcntRow;
                                        intColNo -= 1;

                                        string strVal = dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo].ToString();

                                        // An empty cell in a row marked NotNullRow = "Y" takes the
                                        // cell to its left; in the example above, that is index 0.
                                        if (string.IsNullOrEmpty(strVal) && dsAllSheet.Tables[sheetName].Rows[intRowNo]["NotNullRow"].ToString() == "Y")
                                            result = FormattingData(dsAllSheet.Tables[sheetName].Rows[intRowNo][intColNo - 1].ToString(), strFormateType, strFormat, strSplit);
                                        else
                                            result = FormattingData(strVal, strFormateType, strFormat, strSplit);

                                        drSchemaTable[column] = result;

                                        break;
                                }
                                break;
                        }

                    }

                    // A blank pass adds nothing and stops the loop; otherwise one salary row is
                    // added per pass.
                    if (!blnBlankTable)
                        dsSchemaTable.Tables[table].Rows.Add(drSchemaTable);
                    else break;
                }
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is passed on to the caller.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message);
                throw;
            }
            
        }
    }
}
