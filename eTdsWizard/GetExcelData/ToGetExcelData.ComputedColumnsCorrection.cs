/*
 * Fills computed and placeholder columns of the dataset's tables before export, driven by the
 * "StaticCompute" rows of an Excel mapping configuration. For each configured table, each mapping
 * row names a target column and a DefaultValue token. Simple tokens copy the selected form,
 * quarter, year or today's date into every row, and "@LineNo" numbers the rows. "@Formula" builds
 * one Excel formula per row, writes them into a worksheet opened once through CreateExcelObject,
 * and reads the calculated values back. "@SrNoParentBased" numbers child rows per parent record
 * through the intIndex and colname fields and the UpdateColumnWithNextIndex and
 * UpdateColumnWithCurrentIndex callbacks; the workbook is then saved, closed and released, and the
 * BatchHeader Section 194P fields are set last.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Collections;
using System.Reflection;
namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        #region "Procedures"

        /// <summary>
        /// Changes dsSchemaTable in place and returns that same instance. Errors in the main loop
        /// are caught and reported through strErrorMessage instead of being thrown. A table with no
        /// matching mapping rows ends the method early and returns the dataset without running the
        /// BatchHeader step at the end. htSheetStartRow needs an entry for every SheetName used in
        /// the mapping, because that value is parsed as the sheet's first data row.
        /// </summary>
        private DataSet ComputingColumnValues(string strproductName, DataSet dsAllSheet, DataSet dsSchemaTable, DataTable dtExcelMapConfig, Hashtable htSheetStartRow, List<string> lstOfTablesFrmConfig, string selectedFormNo, string selectedQuarter, string selectedYear, string excelPath, out string strErrorMessage)
        {
            // An empty string means success; the outer catch replaces it with the exception
            // message.
            strErrorMessage = "";
            // Passed by reference to CreateExcelObject together with the three Excel objects.
            bool bool_FileOpened = false;
            // Offset added to the zero-based row index by "@LineNo", so that numbering starts at
            // 1.
            int intSummarySalarySrno = 1;
            // Set to true after the first "@Formula" mapping row, so Excel is started at most once
            // for the whole call, across all tables.
            bool bool_FormulaCheck = false;
            Excel.Application excelApp = null;
            // declaring for Excel ibject
            Excel.Workbook workBook = null;
            // declaring for Excel ibject
            Excel.Worksheet waorkSheet = null;

            // Holds the result of Worksheet.Evaluate for the sample formula and is reset before
            // each evaluation.
            object value = "";
            DataTable dtSourceViewTable;
            try
            {
                // looping for all the tables in form no 24Q  
                foreach (string table in lstOfTablesFrmConfig)
                {
                    //flush the memory  for better performance
                    oCls_Memory.flush_memory();

                    try
                    {   // first Copy the all the Computing values in to a new table( doing Computing with the help of datatable row collection gethering)
                        // Picks this table's mapping rows for the selected form where ColNo is
                        // "StaticCompute" and RowNo is "StaticCompute" or "Details".
                        // CopyToDataTable throws InvalidOperationException when the query yields
                        // no rows, and the catch below turns that into an early return.
                        dtSourceViewTable = (from mapRow in dtExcelMapConfig.AsEnumerable()
                                             where mapRow.Field<string>("TableName") == table && mapRow.Field<string>("FormNo") == selectedFormNo && (mapRow.Field<string>("RowNo") == "StaticCompute" && mapRow.Field<string>("ColNo") == "StaticCompute" || (mapRow.Field<string>("RowNo") == "Details" && mapRow.Field<string>("ColNo") == "StaticCompute"))
                                             select mapRow).CopyToDataTable();
                    }

                    catch (InvalidOperationException)
                    {
                        // Returning from inside the outer try still runs the finally block, so an
                        // Excel instance opened for an earlier table is closed. The BatchHeader
                        // section after the finally is skipped on this path.
                        return dsSchemaTable;
                    }

                    // Fillter 24 Q Q4 during Q4  there is no need to consider Table payableTax to insert
                    if (selectedFormNo == "24Q" && selectedQuarter == "Q4" && short.Parse(selectedYear.Substring(0, 4)) >= 2013)
                    {
                        // A table missing from the dataset is skipped, and the loop goes on with
                        // the next table.
                        if (!dsSchemaTable.Tables.Contains(table))
                            continue;
                    }
                    // checking the that perticular Table has content for compute  or not 
                    if (dtSourceViewTable.Rows.Count < 1)
                        break;


                    // The Formula column is rebuilt for each table so that every table starts with
                    // empty formula strings. It holds the per-row Excel formula text for
                    // "@Formula" mapping rows and is dropped again once the table is done.
                    if (dsSchemaTable.Tables[table].Columns.Contains("Formula")) 
                        dsSchemaTable.Tables[table].Columns.Remove("Formula");
                    dsSchemaTable.Tables[table].Columns.Add("Formula", typeof(System.String)).DefaultValue = string.Empty;
                    
                    // looping for each row to fill all the computing values in new table    
                    foreach (DataRow row in dtSourceViewTable.Rows)
                    {
                        
                        // Each mapping row describes one target column of the table, named by its
                        // Column field.
                        String strColumn = row["Column"].ToString();
                        String strSheetName = row["SheetName"].ToString();
                        String strFormula = "";
                        String strFormatType = "";
                        String strSplit = "";
                        String strFormat = "";
                        /* sometimes we need to add the defalut
                         value and formulers at the same t,e
                         in this scienrio we need to use a preix there on
                         therfore.*/
                        if (row.Table.Columns.Contains("Formula"))
                            strFormula = "=" + row["Formula"].ToString();

                        
                        // The optional formatting settings are read only when the mapping table
                        // has those columns, and they are passed to FormattingData for formula
                        // results. Format also serves as the .NET date format for "@TodaysDate".
                        if (row.Table.Columns.Contains("FormateType"))
                            strFormatType = row["FormateType"].ToString();


                        
                        if (row.Table.Columns.Contains("Split"))
                            strSplit = row["Split"].ToString();

                        if (row.Table.Columns.Contains("Format"))
                            strFormat = row["Format"].ToString();


                        //varible declared in local scope for performance 

                        int intStartRow = 1;
                        // The sheet's start row is the base for "@Row" numbering and for the VIA
                        // lookup below; without a sheet name it stays 1. A sheet missing from
                        // htSheetStartRow gives null, and ToString on it throws into the outer
                        // catch.
                        if (!String.IsNullOrEmpty(strSheetName))
                            intStartRow = int.Parse(htSheetStartRow[strSheetName].ToString());
                        // Each token fills the target column of every row in the table. Tokens not
                        // listed here leave the column untouched, apart from "@SrNoParentBased",
                        // which is handled after the switch.
                        switch (row["DefaultValue"].ToString())
                        {
                               
                           
                            case "@TodaysDate":
                                // In .NET format strings "mm" means minutes, so the configured
                                // "ddmmyyyy" is changed to "ddMMyyyy". The corrected format is
                                // also written back into the mapping row.
                                if (strFormat == "ddmmyyyy")
                                    row["Format"] = strFormat = "ddMMyyyy";
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    items[strColumn] = System.DateTime.Now.Date.ToString(strFormat);
                                }
                                break;
                            case "@FormNo":
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    items[strColumn] = selectedFormNo;
                                }
                                break;
                            case "@Quarter":
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    items[strColumn] = selectedQuarter;
                                }
                                break;
                            case "@FinancialYear":
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    // Joins the two parts of the financial year without the dash
                                    // or spaces, so "2019-20" becomes "201920".
                                    items[strColumn] = selectedYear.Split('-').First().Trim() + selectedYear.Split('-').Last().Trim();
                                }
                                break;
                            case "@FinancialYearAsItIs":
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    items[strColumn] = selectedYear;
                                }
                                break;
                            case "@AssessmentYear":
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                {
                                    // Adds one to each part of the financial year and pads the
                                    // second part to two digits. For "2019-20", 2019 + 1 gives
                                    // 2020 and 20 + 1 gives 21, so the result is "202021".
                                    items[strColumn] = (int.Parse(selectedYear.Split('-').First().Trim()) + 1).ToString() + (int.Parse(selectedYear.Split('-').Last().Trim()) + 1).ToString("00");
                                }
                                break;
                            // This token is matched but writes nothing, so its column keeps its
                            // current value.
                            case "@DedSrNoChallanBased":
                                break;
                            case "@LineNo":
                                // The row's zero-based position plus intSummarySalarySrno gives 1,
                                // 2, 3, ... down the table.
                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                    items[strColumn] = int.Parse(items.Table.Rows.IndexOf(items).ToString()) + intSummarySalarySrno;
                                    
                                    break;
                            case "@Formula":
                                
                                    #region "compute all the Formula based on Cell value holding Formula"
                                    
                                    

                                    // Excel is opened only when a table actually has a formula
                                    // mapping, using the workbook at excelPath.
                                    if (!bool_FormulaCheck)
                                        CreateExcelObject(excelPath, ref excelApp, ref workBook, ref waorkSheet, ref bool_FileOpened);
                                    bool_FormulaCheck = true;
                                    #region "Executing with cell grouping"
                                    //cell value with Formula all the are stored in a new tables by bellow code 

                                    /* Here we are combining  the all the complux
                                     Formula into a Excel column with Cell addess, this is for formance tuning*/

                                    /*unsing replace menthod for Formula modifeing and taking respective values
                                    @row,@FY,@FormNo is replce by respective value on fly
                                    and it will compute the  perticular Formula.
                                    Intcremnting the   operation of @row with each row value
                                    *   The defection of "@row" was  is to add 1 with each row value:
                                    for exaple  if Formula written is "=@row-2805" the result should be: "B1 =@row-2805"
                                    so, will add 1 with each row  value of "@row".
                                    e.g.
                                    B1-2803
                                    B2-2804
                                    B3-2805
                                     * */

                                    String NewFormula = String.Empty;

                                    // Two forms of each formula are built. The per-row version
                                    // goes into the Formula column, and NewFormula, the first
                                    // row's version, is evaluated once below to test whether the
                                    // formula yields anything. "@Row" becomes the row's position
                                    // plus the sheet start row, so with start row 5 the third row
                                    // (index 2) gets 7.
                                    if (strFormula.Contains("@Row"))
                                    {
                                        //Excpetional case for Corrction Section 16 details
                                        if (strproductName == "Correction" && strFormula.Contains("@Sub"))
                                        {
                                            // For Correction formulas that also use "@Sub", the
                                            // sample keeps the start row and uses 1 for "@Sub".
                                            // Each row instead gets its ChallanDetailRecordNumber
                                            // + 1, so a row with record number 3 refers to 4. A
                                            // non-numeric record number makes int.Parse throw into
                                            // the outer catch.
                                            NewFormula = strFormula.Replace("@Row", intStartRow.ToString());
                                            foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                items["Formula"] = strFormula.Replace("@Row", (items.Table.Rows.IndexOf(items) + intStartRow).ToString());
                                            String sampleStr = NewFormula.Replace("@Sub", "1");
                                            foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                items["Formula"] = items["Formula"].ToString().Replace("@Sub", (int.Parse(items["ChallanDetailRecordNumber"].ToString()) + 1).ToString());
                                            NewFormula = sampleStr;
                                        }
                                        else
                                        {
                                            foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                items["Formula"] = strFormula.Replace("@Row", (items.Table.Rows.IndexOf(items) + intStartRow).ToString());
                                            NewFormula = strFormula.Replace("@Row", intStartRow.ToString());
                                        }

                                    }
                                    else if (strFormula.Contains("@Sub") && !strFormula.Contains("@Row"))
                                    {
                                        // A failed int.Parse on ChallanDetailRecordNumber is
                                        // passed on to the outer catch, which reports it through
                                        // strErrorMessage.
                                        try
                                        {
                                            // The sample uses 1 for "@Sub", and each row uses its
                                            // ChallanDetailRecordNumber + 1, the same rule as in
                                            // the Correction branch above.
                                            String sampleStr = strFormula.Replace("@Sub", "1");

                                            foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                items["Formula"] = strFormula.Replace("@Sub", (int.Parse(items["ChallanDetailRecordNumber"].ToString()) + 1).ToString());

                                            NewFormula = sampleStr;
                                        }
                                        catch { throw; }
                                    }
                                    else
                                    {
                                        // A formula with no row tokens is copied unchanged to
                                        // every row. NewFormula stays empty here and is set to the
                                        // same text just below.
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = strFormula;
                                    }
                                    if (String.IsNullOrEmpty(NewFormula))
                                        NewFormula = strFormula;
                                    // Each remaining token is detected in the sample and then
                                    // replaced both in the sample and in every row's formula. Both
                                    // come from the same strFormula, so they carry the same
                                    // tokens.
                                    if (NewFormula.Contains("@FY"))
                                    {
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = items["Formula"].ToString().Replace("@FY", selectedYear);
                                        
                                        NewFormula = NewFormula.Replace("@FY", selectedYear);
                                    }
                                    if (NewFormula.Contains("@FormNo"))
                                    {
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = items["Formula"].ToString().Replace("@FormNo", selectedFormNo);

                                        NewFormula = NewFormula.Replace("@FormNo", selectedFormNo);
                                    }
                                    if (NewFormula.Contains("@Quarter"))
                                    {
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = items["Formula"].ToString().Replace("@Quarter", selectedQuarter);

                                        NewFormula = NewFormula.Replace("@Quarter", selectedQuarter);
                                    }
                                    /*For Satement 4 and 5 need to get Challan and deducteeDetails count*/                                    
                                        if (NewFormula.Contains("@ChallanCount"))
                                        {
                                            // "@ChallanCount" and "@DeducteeCount" become the row
                                            // counts of the ChallanDetails and DeducteeDetails
                                            // tables. These tables must exist in the dataset when
                                            // a formula uses them, or the lookup throws into the
                                            // outer catch.
                                            foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                items["Formula"] = items["Formula"].ToString().Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());

                                            NewFormula = NewFormula.Replace("@ChallanCount", dsSchemaTable.Tables["ChallanDetails"].Rows.Count.ToString());
                                        }

                                    if (NewFormula.Contains("@DeducteeCount"))
                                    {
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = items["Formula"].ToString().Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());

                                        NewFormula = NewFormula.Replace("@DeducteeCount", dsSchemaTable.Tables["DeducteeDetails"].Rows.Count.ToString());
                                    }

                                    /* taking current system date taking with respect 
                                     to Formua and formatting back go MM/dd/yyyy */
                                    if (NewFormula.Contains("@TodaysDate"))
                                    {

                                    // Today's date is used directly, so the machine's short date
                                    // format does not affect day and month.
                                    string[] dateFormats = { "d/M/yyyy", "d/M/yyyy hh:mm:ss tt",
                                "M/d/yyyy", "M/d/yyyy hh:mm:ss tt",
                                "d-M-yyyy", "d-M-yyyy hh:mm:ss tt",
                                "M-d-yyyy", "M-d-yyyy hh:mm:ss tt" };
                                    var result = System.DateTime.Today.Date;
                                        // Today's date is inserted as "yyyy/MM/dd" text into both
                                        // the sample and the rows.
                                        String sampleStr = result.ToString("yyyy/MM/dd");
                                        NewFormula = NewFormula.Replace("@TodaysDate", sampleStr);
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            items["Formula"] = items["Formula"].ToString().Replace("@TodaysDate", sampleStr);
                                    }



                                    value = "";
                                    // When the table has no rows, nothing is evaluated and the
                                    // column stays as it is.
                                    int intCount = dsSchemaTable.Tables[table].Rows.Count;
                                    if (intCount > 0)
                                    {
                                        #region "Storing Formula in object array for Performance issue"
                                        // The formulas go into a column-shaped 2-D array, one
                                        // entry per data row, so they can be written to the
                                        // worksheet in a single Range assignment instead of cell
                                        // by cell.
                                        object[,] objArrayFormulas = new object[intCount, 1];
                                        int iFor = -1;
                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                            objArrayFormulas[++iFor, 0] = items["Formula"].ToString();
                                        #endregion

                                        /*
                                        Computing value of formulaes at the last because the ccell with
                                        Formula/computig values are linking each other
                                        the last row and subsequence cell's value is
                                        computed by Microsoft's excel Computing ingne
                                        */

                                        try
                                        {
                                            // The sample formula is evaluated first. An empty
                                            // result, including null, which Convert.ToString turns
                                            // into "", blanks the target column in every row and
                                            // skips writing the range. Any error here is logged,
                                            // and the table goes on with the next mapping row.
                                            if (string.IsNullOrEmpty(Convert.ToString(value = waorkSheet.Evaluate(NewFormula))))
                                            {
                                                #region "executing value for invalid Computation"
                                                foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                    items[strColumn] = "";
                                                #endregion
                                            }

                                            else
                                            {
                                                #region "Fill all the formunelresults of a cell in new column
                                                // For Correction, 24Q, Q4 and financial years not
                                                // starting with 2010, 2011 or 2012,
                                                // CountofSalaryDetails_ChapterVIA is not taken from
                                                // Excel. It is counted from the Chapter VI-A detail
                                                // tables instead.
                                                if (strproductName == "Correction" && strColumn == "CountofSalaryDetails_ChapterVIA" &&  selectedFormNo == "24Q" &&   selectedQuarter == "Q4" && short.Parse(selectedYear.Substring(0, 4)) != 2010 && short.Parse(selectedYear.Substring(0, 4)) != 2011 && short.Parse(selectedYear.Substring(0, 4)) != 2012 )
                                                {
                                                    // When any of the three ChapVIADetails tables
                                                    // exists, row i is matched to SalaryDetails row i by
                                                    // position. The count is the sum of rows in the
                                                    // three tables whose SalaryDetailRecordNo, compared
                                                    // as text, matches that row's
                                                    // SerialNumberofEmployee.
                                                    if ((dsSchemaTable.Tables.Contains("ChapVIADetails") || dsSchemaTable.Tables.Contains("ChapVIADetails#")) || dsSchemaTable.Tables.Contains("ChapVIADetails##"))
                                                    {
                                                        DataView dv_Sect80C = new DataView(dsSchemaTable.Tables["ChapVIADetails"]);
                                                        DataView dv_Sect80CCC = new DataView(dsSchemaTable.Tables["ChapVIADetails#"]);
                                                        DataView dv_Sect80Z = new DataView(dsSchemaTable.Tables["ChapVIADetails##"]);

                                                        for (int i = 0; i < dsSchemaTable.Tables[table].Rows.Count; i++)
                                                        {
                                                            DataRow dr_MainTable = dsSchemaTable.Tables[table].Rows[i];
                                                            // Builds a filter such as
                                                            // "Convert(SalaryDetailRecordNo,'System.String')
                                                            // LIKE '7'" for serial number 7. Without a wildcard,
                                                            // LIKE acts as a text equality test.
                                                            dv_Sect80C.RowFilter = string.Format(string.Format("Convert({0},'{1}')", "SalaryDetailRecordNo", "System.String") + " LIKE '{0}'", dsSchemaTable.Tables["SalaryDetails"].Rows[i]["SerialNumberofEmployee"]);
                                                            dv_Sect80CCC.RowFilter = string.Format(string.Format("Convert({0},'{1}')", "SalaryDetailRecordNo", "System.String") + " LIKE '{0}'", dsSchemaTable.Tables["SalaryDetails"].Rows[i]["SerialNumberofEmployee"]);
                                                            dv_Sect80Z.RowFilter = string.Format(string.Format("Convert({0},'{1}')", "SalaryDetailRecordNo", "System.String") + " LIKE '{0}'", dsSchemaTable.Tables["SalaryDetails"].Rows[i]["SerialNumberofEmployee"]);
                                                            dr_MainTable[strColumn] = dv_Sect80C.Count + dv_Sect80CCC.Count + dv_Sect80Z.Count;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the count comes from the VIA table,
                                                        // keyed by SalaryRecNo. The SalaryDetails row is
                                                        // taken at intStartRow - 2, and then intStartRow is
                                                        // increased. With a start row of 2, the table's rows
                                                        // map to SalaryDetails rows 0, 1, 2, ... This
                                                        // changes intStartRow only for the rest of this
                                                        // mapping row.
                                                        DataView dv_Sect16 = new DataView(dsSchemaTable.Tables["VIA"]);
                                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                        {
                                                            dv_Sect16.RowFilter = string.Format(string.Format("Convert({0},'{1}')", "SalaryRecNo", "System.String") + " LIKE '{0}'", dsSchemaTable.Tables["SalaryDetails"].Rows[intStartRow++ - 2]["SerialNumberofEmployee"]);
                                                            items[strColumn] = dv_Sect16.Count.ToString();

                                                        }
                                                    }
                                                }
                                                //storing multiple cell value in toa datarow
                                                else
                                                { var dpArray = (Excel.Range)waorkSheet.Range[waorkSheet.Cells[1, 1], waorkSheet.Cells[intCount, 1]];
                                                    // Writing the formulas into A1 down to A{count} lets
                                                    // Excel calculate them, including references between
                                                    // them, and Value2 then returns the calculated
                                                    // values. Three rows, for example, fill A1:A3.
                                                    dpArray.Value = objArrayFormulas;
                                                    // A one-cell range returns a scalar from Value2, not
                                                    // an array, so the single-row case is read
                                                    // separately into row 0.
                                                    if (dpArray.Count == 1)
                                                    {
                                                        dsSchemaTable.Tables[table].Rows[0][strColumn] = FormattingData(dpArray.Value2.ToString(), strFormatType, strFormat, strSplit);
                                                    }
                                                    else
                                                    {
                                                    // storing values in respectcol or new col
                                                    List<string> computedValues = ((object[,])dpArray.Value2).Cast<object>().Select(Convert.ToString).ToList();

                                                    // Cast enumerates the 2-D array in row order, and
                                                    // because there is only one column, list index i
                                                    // maps to data row i.
                                                    if (table.ToString() == "SalaryDetails" && strColumn == "CountOfSalaryDetails")
                                                    {
                                                        // Rows with Taxation115BAC = "Y" get a salary
                                                        // details count of "0". The exception is 24Q Q4 of
                                                        // 2023-24, where these rows keep the computed value
                                                        // like all other rows.
                                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                            if (items["Taxation115BAC"].ToString() == "Y" && !(selectedYear == "2023-24" && selectedFormNo == "24Q" && selectedQuarter == "Q4"))
                                                            {
                                                                items[strColumn] = "0";
                                                            }
                                                            else
                                                            {
                                                                items[strColumn] = FormattingData((computedValues[items.Table.Rows.IndexOf(items)].ToString()), strFormatType, strFormat, strSplit);
                                                            }
                                                    }
                                                    else
                                                    {
                                                        foreach (DataRow items in dsSchemaTable.Tables[table].Rows)
                                                            items[strColumn] = FormattingData((computedValues[items.Table.Rows.IndexOf(items)].ToString()), strFormatType, strFormat, strSplit);
                                                    }
                                                    }
                                                }



                                                #endregion



                                            }

                                        }
                                        catch(Exception ex) {
                                            // Evaluation and range errors are only logged. The
                                            // column keeps whatever it held, and processing goes
                                            // on.
                                            eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message);
                                        }
                                    }
                                        #endregion
                                
                                break;

                        }

                        // Setting default value for those column which need to compute  later.
                        if (row["DefaultValue"].ToString() == "@SrNoParentBased")
                        {
                            // Counts parent rows, so it is always the current parent row's
                            // position. Section16Details## uses it to pick the SalaryDetails row
                            // at the same position.
                            int intPlaceHolder = 0;
                            // For each parent row, the child rows in the current table are
                            // collected, compared as text, where the ChildKey value equals the
                            // parent's ParentKey value. These child rows are then numbered from an
                            // index set below.
                            foreach (DataRow setValue in dsSchemaTable.Tables[row["ParentTable"].ToString()].Rows)
                            {
                                string strPK = setValue[row["ParentKey"].ToString()].ToString();
                                Tuple<DataRow>[] arrChildRows = (from childRow in dsSchemaTable.Tables[table].AsEnumerable()
                                                            where childRow.Field<string>(row["ChildKey"].ToString()) == strPK
                                                            select new Tuple<DataRow>(childRow)).ToArray();
                                // intIndex and colname are fields set here right before
                                // Array.ForEach, so UpdateColumnWithNextIndex and UpdateColumnWithCurrentIndex read them for this parent
                                // only. They must be assigned before each call.
                                intIndex = 0;
                                if (table.Contains("Section16Details##"))
                                {
                                    // The starting index is SalaryDetails' CountOfSalaryDetails at
                                    // the parent's position. This relies on SalaryDetails rows
                                    // lining up with the parent table's rows.
                                    intIndex = int.Parse(dsSchemaTable.Tables["SalaryDetails"].Rows[intPlaceHolder]["CountOfSalaryDetails"].ToString());
                                    colname = strColumn;
                                    Array.ForEach(arrChildRows, UpdateColumnWithCurrentIndex);

                                }
                                else
                                {
                                    // For other tables whose names contain '#', the starting index
                                    // depends on the rows of a related table. Tables without '#'
                                    // start at 0.
                                    if (table.Contains("#"))
                                    {
                                        String strtablename = table.Replace("#", "");
                                        if (table == "ChapVIADetails##" || table == "ChapVIADetails#")
                                        {
                                            // For the two ChapVIADetails copies, the start index
                                            // is read from the fifth column (ItemArray[4]) of the
                                            // first matching row in the table named by
                                            // ReplaceFirst. If that table has no match,
                                            // ReplaceFirst is applied again and the resulting
                                            // table is searched. A matching row whose fifth column
                                            // is null gives 0, and Convert.ToInt32 on non-numeric
                                            // text throws into the outer catch.
                                            strtablename = ReplaceFirst(table, "#");
                                            DataRow[] drr = (from childRow in dsSchemaTable.Tables[strtablename].AsEnumerable()
                                                             where childRow.Field<string>(row["ChildKey"].ToString()) == strPK
                                                             select childRow).ToArray();
                                            if (drr.Length != 0 && drr[0].ItemArray[4] != null)
                                                intIndex = Convert.ToInt32(drr[0].ItemArray[4].ToString());
                                            else if (drr.Length == 0)
                                            {
                                                strtablename = ReplaceFirst(strtablename, "#");
                                                DataRow[] drr1 = (from childRow in dsSchemaTable.Tables[strtablename].AsEnumerable()
                                                                  where childRow.Field<string>(row["ChildKey"].ToString()) == strPK
                                                                  select childRow).ToArray();
                                                if (drr1.Length != 0 && drr1[0].ItemArray[4] != null)
                                                    intIndex = Convert.ToInt32(drr1[0].ItemArray[4].ToString());
                                                else
                                                    intIndex = 0;

                                            }
                                            else
                                                intIndex = 0;
                                        }
                                        else
                                        {
                                            // count is the number of '#' characters, reduced by
                                            // one when the table name without its last character
                                            // is not in the dataset. The start index is count
                                            // times the matching rows in the table named without
                                            // any '#'. For "X##" with "X#" present and 3 matching
                                            // rows in "X", this gives 2 × 3 = 6.
                                            int count = table.Length - strtablename.Length;
                                            if (!dsSchemaTable.Tables.Contains(table.Substring(0, table.Length - 1)))
                                                count--;
                                            DataRow[] drr = (from childRow in dsSchemaTable.Tables[strtablename].AsEnumerable()
                                                             where childRow.Field<string>(row["ChildKey"].ToString()) == strPK
                                                             select childRow).ToArray();

                                            intIndex = (drr.Length * count);
                                        }


                                    }
                                    // colname is set after intIndex, and UpdateColumnWithNextIndex
                                    // then writes into that column for each child row.
                                    colname = strColumn;
                                    Array.ForEach(arrChildRows, UpdateColumnWithNextIndex);
                                }


                                // Moves to the next parent position in step with the foreach.
                                intPlaceHolder++;
                            }

                        }
                    }

                    // The temporary Formula column is removed so it is not exported with the
                    // table.
                    if (dsSchemaTable.Tables[table].Columns.Contains("Formula")) 
                        dsSchemaTable.Tables[table].Columns.Remove("Formula");
                }
                    #endregion
                // saving the excel objest to handle lock section
                if (excelApp != null && waorkSheet != null)
                {
                    // Alerts are turned off so that Save runs without Excel prompts; the workbook
                    // is saved only when Excel was actually opened.
                    excelApp.DisplayAlerts = false;
                    workBook.Save();
                }
            }


            catch (Exception ex)
            {
                // Any exception from the loop stops processing of all remaining tables. This
                // includes failed parsing of the year, start row or record numbers. The message is
                // reported, and the dataset is returned as filled so far.
                strErrorMessage = ex.Message;
            }
            finally
            {// cleaning up the excel Object  
                // Cleanup runs on success, on error and on the early return alike. The workbook is
                // closed without saving again, Excel is quit, and then commonModule.KillProcess
                // and releaseObject are called for the sheet, workbook and application in that
                // order.
                if (excelApp != null)
                {
                    workBook.Close(false, System.Type.Missing, System.Type.Missing);
                    excelApp.Quit();
                    commonModule.KillProcess();
                    commonModule.releaseObject(waorkSheet);
                    commonModule.releaseObject(workBook);
                    commonModule.releaseObject(excelApp);
                }
            }


            #region "epsilon derivation"

            // Runs after the Excel cleanup on every path except the early return, and needs a
            // BatchHeader table with at least one row. For 24Q Q4, the Section 194P count and
            // total become 0 and "0.00"; for all other forms and quarters they become empty
            // strings. The "&" on two bools acts as logical and, with both sides evaluated.
            if (selectedFormNo == "24Q" & selectedQuarter == "Q4")
            {
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["CountofSection_194PDetailsRecords"] = 0;
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["BatchTotalofGrossTotalIncome_asperSection194PDetailRecords"] = "0.00";
            }
            else
            {
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["CountofSection_194PDetailsRecords"] = "";
                dsSchemaTable.Tables["BatchHeader"].Rows[0]["BatchTotalofGrossTotalIncome_asperSection194PDetailRecords"  ]= "";
            }
            #endregion


            // The same dataset instance that was passed in, now with the computed columns filled.
            return dsSchemaTable;
        }

        #endregion
    }
}
