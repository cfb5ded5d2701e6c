/*
 * Builds a corrected copy of the eTDS data set. The FileHeader table is copied whole, and every
 * other table is rebuilt row by row, grouped first by correction mode (C1, C2, C3, C4, C5 or C9)
 * and then by a batch type, challan number or salary record number. Each source row is staged
 * alone in a one-row table. Config rows are picked from dtColumnScqConfig by table name, the
 * class's strFormNo and a mode flag column such as C3_A, and GetUpadtedCorrectionMode is called
 * with that config, the staged row and both data sets. The shared counter rowNumber tells the code
 * after each call which output row to patch with ModeOfCorrection, or with C2's extra C5 values.
 * Output tables are added in the same order as the source tables, so index i names the same table
 * in both data sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using eTdsWizard.CreateTextFile;
using eTdsWizard.ErrorTracing;

namespace eTdsWizard.CreateTextFile
{ 
    public partial class CreateeTDSFile
    {

        //Purpose:To get updated and corrected DataSet
        private DataSet GetUpadtedDataSetWithCorrectionData(List<string> lstSortedTranType, DataTable dtColumnScqConfig, DataSet dsFinalData, DataSet dsAllSheetData, ref List<string> lstOfAddNModify)
        {
            // The result data set. It starts empty and gets one table per source table in source
            // order, so Tables[i] here and in dsFinalData always refer to the same table.
            DataSet newdsFinalData = new DataSet();
            DataTable dtData = new DataTable();
            // dt holds the config rows chosen for the current source row. It is reset to null for
            // every row, so a branch that chooses nothing leaves it null.
            DataTable dt = new DataTable();          
            // One-row staging table. Each source row is added to it alone before the switch and
            // removed afterwards, so Rows[0] and FirstOrDefault() always mean the current row.
            DataTable dtTemp = new DataTable();           
            // Keys of the current table and mode: transaction types for the batch header, challan
            // numbers, or salary record numbers.
            List<string> lstChallanAndSalaryNumber = new List<string>();
            string salaryRecordNo = string.Empty;
            List<string> lstSAddIdsInCorrectionSheet = new List<string>();
            // Index of the output row being written in the current new table. It is reset to 0 for
            // each table and advanced once after each write.
            int rowNumber = 0;
            string tranType = string.Empty;
            // Tables["..."] returns null for a missing table, so these lines throw if FileHeader,
            // BatchHeader, ChallanDetails or DeducteeDetails is absent. They sit before the try
            // block, so such a failure is not logged by the catch below.
            string fileHeaderTablename = dsFinalData.Tables["FileHeader"].TableName; // "FileHeader" table name
            string batchHeaderTablename = dsFinalData.Tables["BatchHeader"].TableName; // "BatchHeader" table name
            string challanTablename = dsFinalData.Tables["ChallanDetails"].TableName;  //" ChallanDetails" table name
            string deducteeTablename = dsFinalData.Tables["DeducteeDetails"].TableName;  //" DeducteeDetails" table name
            // More than four tables is taken to mean salary tables are present, and then
            // SalaryDetails must exist. tranType is only used by the C5 batch header count.
            if (dsFinalData.Tables.Count > 4) //"SalaryDetails" table name,
                tranType = dsFinalData.Tables["SalaryDetails"].TableName;  
            
            #region To get column Name of particular table

            // Columns["..."] returns null for a missing column, so every lookup here throws if the
            // challan table lacks that column. Names read from the challan table are reused on
            // other tables. Every table except FileHeader needs a column named like eTdsCorrMode,
            // and the deductee table needs ChallanDetailRecordNumber.
            string deducteeTDSColumn = dsFinalData.Tables[challanTablename].Columns["DeducteeTDS"].ColumnName;
            string deducteeSCColumn = dsFinalData.Tables[challanTablename].Columns["DeducteeSC"].ColumnName;
            string deducteeCessColumn = dsFinalData.Tables[challanTablename].Columns["DeducteeCess"].ColumnName;
            string deducteeTotalTDSColumn = dsFinalData.Tables[challanTablename].Columns["DeducteeTotalTDS"].ColumnName;
            string totalAmtDepColumn = dsFinalData.Tables[challanTablename].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[challanTablename].Columns["eTdsCorrMode"].ColumnName;
            // TransactionType exists only in the batch header. It serves both as that table's key
            // and as its correction mode.
            string tranTypeFromBatchHeader = dsFinalData.Tables[batchHeaderTablename].Columns["TransactionType"].ColumnName;
            string challanNoFrommChallanDetails = dsFinalData.Tables[challanTablename].Columns["ChallanDetailRecordNumber"].ColumnName;

            #endregion
            try
            {
                // Tables are handled in source order. Because Tables.Add appends and
                // newdsFinalData starts empty, index i is valid in both data sets throughout the
                // loop.
                for (int i = 0; i < dsFinalData.Tables.Count; i++)
                {
                    // FileHeader rows go through unchanged, with no correction processing and no
                    // use of rowNumber.
                    if (dsFinalData.Tables[i].TableName == fileHeaderTablename)
                        newdsFinalData.Tables.Add(dsFinalData.Tables[i].Copy());
                    else
                    {
                        // Writes for each new table start again at output row 0.
                        rowNumber = 0;
                        List<string> lstChallanMode = new List<string>();
                        // Clone copies the schema only. Rows arrive later through
                        // GetUpadtedCorrectionMode.
                        newdsFinalData.Tables.Add(dsFinalData.Tables[i].Clone());
                        if (dsFinalData.Tables[i].TableName == batchHeaderTablename)
                        {
                            //Batch Header table goes here
                            for (int sortCounter = 0; sortCounter < lstSortedTranType.Count; sortCounter++)
                            {
                                // Blank entries are skipped and the order of lstSortedTranType is
                                // kept, so batch header rows are emitted in that order. For
                                // example, ["C5", "", "C3"] gives modes C5 then C3.
                                if (lstSortedTranType[sortCounter].ToString() != string.Empty)
                                {
                                    lstChallanMode.Add(lstSortedTranType[sortCounter].ToString());
                                }
                            }
                        }
                        else
                        {
                            // Each table is processed once per distinct correction mode it
                            // contains. Rows with a null mode are not looped.
                            lstChallanMode = dsFinalData.Tables[i].AsEnumerable().Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).Where(m => m != null).Distinct().ToList();
                        }


                        // Each mode is processed in turn, so the output rows of one table are
                        // grouped by mode in the order lstChallanMode lists them.
                        for (int j = 0; j < lstChallanMode.Count; j++)
                        {
                            // Cleared so that every branch below must assign the key list for this
                            // mode.
                            lstChallanAndSalaryNumber = null;

                            #region Get Distinct list of Challan and salary number

                            //Batch Header table goes here//Get count of distinct records for each type of transaction
                            if (dsFinalData.Tables[i].TableName == batchHeaderTablename)
                            {
                                // The result is either the mode itself as a single entry or empty.
                                // With ["C5", "C3"] and batch rows only of type C3, mode C5 yields
                                // no key, and no batch header row is written for it.
                                lstChallanAndSalaryNumber = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(tranTypeFromBatchHeader) == lstChallanMode[j].ToString()).Select(s => s.Field<string>(tranTypeFromBatchHeader)).Distinct().ToList();
                            }

                            //For Tables other than Batch Header, Challan and Deductee Detail, like Salary Details, Section16 and ChapVIA details
                            else if ((dsFinalData.Tables[i].TableName != batchHeaderTablename) &&
                                (dsFinalData.Tables[i].TableName != challanTablename) &&
                                (dsFinalData.Tables[i].TableName != deducteeTablename))
                            {
                                // The record number is taken by position: the fourth column of the
                                // table, whatever its name. Section16, ChapVIA and VIA tables
                                // compare it with employee serial numbers.
                                salaryRecordNo = dsFinalData.Tables[i].Columns[3].ColumnName; //Mandatory column for salary table other than salary header                            


                                // for all below condition table columns will have different record no so separate conditions
                                if ((dsFinalData.Tables[i].TableName == "Section16Details" || dsFinalData.Tables[i].TableName == "Section16Details#") ||
                                    (dsFinalData.Tables[i].TableName == "ChapVIADetails" || dsFinalData.Tables[i].TableName == "ChapVIADetails#" || dsFinalData.Tables[i].TableName == "ChapVIADetails##") ||
                                    (dsFinalData.Tables[i].TableName == "Section16Details##" || dsFinalData.Tables[i].TableName == "VIA" || dsFinalData.Tables[i].TableName == "VIA#") ||
                                    (dsFinalData.Tables[i].TableName == "VIA##" || dsFinalData.Tables[i].TableName == "VIA###" || dsFinalData.Tables[i].TableName == "VIA####" || dsFinalData.Tables[i].TableName == "VIA#####") ||
                                    (dsFinalData.Tables[i].TableName == "VIA######" || dsFinalData.Tables[i].TableName == "VIA#######" || dsFinalData.Tables[i].TableName == "VIA########") ||
                                    (dsFinalData.Tables[i].TableName == "VIA#########" || dsFinalData.Tables[i].TableName == "VIA##########" || dsFinalData.Tables[i].TableName == "VIA###########"))
                                {
                                    // For these sub-tables the keys come from SalaryDetails, not
                                    // from the sub-table. They are the employee serial numbers of
                                    // salary rows with Mode "A", the current correction mode and
                                    // ModeOfCorrection ADD, so only detail rows of added employees
                                    // are considered. SalaryDetails must exist here.
                                    lstSAddIdsInCorrectionSheet = dsFinalData.Tables["SalaryDetails"].AsEnumerable().Where(s => s.Field<string>("Mode") == "A" && s.Field<string>(eTDSCorrectionModeColumnName) == lstChallanMode[j].ToString() && s.Field<string>("ModeOfCorrection").ToUpper() == "ADD").Select(s => s.Field<string>("SerialNumberofEmployee")).ToList();
                                    lstChallanAndSalaryNumber = lstSAddIdsInCorrectionSheet;
                                }
                                else
                                {
                                    // For SalaryDetails and similar tables, the keys are the
                                    // distinct record numbers of the rows in this mode.
                                    lstChallanAndSalaryNumber = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == lstChallanMode[j].ToString()).Select(s => s.Field<string>(salaryRecordNo)).Distinct().ToList();
                                }
                            }

                            else
                            {
                                // Challan and deductee tables are keyed by challan record number,
                                // so all deductee rows of one challan in this mode are handled
                                // together.
                                lstChallanAndSalaryNumber = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == lstChallanMode[j].ToString()).Select(s => s.Field<string>(challanNoFrommChallanDetails)).Distinct().ToList();
                            }
                            #endregion

                            #region Insert the Records according to the correction mode

                            // The mode of the row group just fetched. The switch runs only when it
                            // equals the mode being processed.
                            string thisChallanCorrectionMode = string.Empty;
                            for (int k = 0; k < lstChallanAndSalaryNumber.Count; k++)
                            {
                                    #region Get Records on the basis of number(salary or challan number)

                                    // Cleared per key. A skipped sub-table key leaves dtData null,
                                    // and the continue below avoids using it.
                                    dtData = null;
                                    //For Batch Header table
                                    if (dsFinalData.Tables[i].TableName == batchHeaderTablename)
                                    {
                                        // OrderBy is stable and GroupBy keeps first-seen order, so
                                        // First() picks the row whose correction mode sorts lowest
                                        // within each TransactionType. For example, of two C3-type
                                        // rows with modes "C5" and "C3", the "C3" row is kept.
                                        IEnumerable<DataRow> firstRowOfEachTranType = dsFinalData.Tables[i].AsEnumerable().OrderBy(r => r.Field<string>(eTDSCorrectionModeColumnName)).GroupBy(r => r.Field<string>(tranTypeFromBatchHeader)).Select(g => g.First());
                                        dtData = firstRowOfEachTranType.CopyToDataTable();
                                        // Filtering to the key leaves exactly one row. Its
                                        // TransactionType equals the current mode, so the switch
                                        // below always runs for batch header rows and uses the
                                        // transaction type as the mode.
                                        dtData = dtData.AsEnumerable().Where(s => s.Field<string>(tranTypeFromBatchHeader) == lstChallanAndSalaryNumber[k].ToString()).CopyToDataTable();
                                        thisChallanCorrectionMode = dtData.Rows[0][tranTypeFromBatchHeader].ToString();
                                    }
                                    else
                                    {
                                        //For tables other than Batch Header, Challan and Deductee Detail, like Salary Details, Section16 and ChapVIA details
                                        if ((dsFinalData.Tables[i].TableName != batchHeaderTablename) &&
                                            (dsFinalData.Tables[i].TableName != challanTablename) &&
                                            (dsFinalData.Tables[i].TableName != deducteeTablename))
                                        {
                                            //for Section16, ChapVIA and VIA tables
                                            if ((dsFinalData.Tables[i].TableName == "Section16Details" || dsFinalData.Tables[i].TableName == "Section16Details#") ||
                                               (dsFinalData.Tables[i].TableName == "ChapVIADetails" || dsFinalData.Tables[i].TableName == "ChapVIADetails#" || dsFinalData.Tables[i].TableName == "ChapVIADetails##") ||
                                               (dsFinalData.Tables[i].TableName == "Section16Details##" || dsFinalData.Tables[i].TableName == "VIA" || dsFinalData.Tables[i].TableName == "VIA#") ||
                                               (dsFinalData.Tables[i].TableName == "VIA##" || dsFinalData.Tables[i].TableName == "VIA###" || dsFinalData.Tables[i].TableName == "VIA####" || dsFinalData.Tables[i].TableName == "VIA#####") ||
                                               (dsFinalData.Tables[i].TableName == "VIA######" || dsFinalData.Tables[i].TableName == "VIA#######" || dsFinalData.Tables[i].TableName == "VIA########") ||
                                               (dsFinalData.Tables[i].TableName == "VIA#########" || dsFinalData.Tables[i].TableName == "VIA##########" || dsFinalData.Tables[i].TableName == "VIA###########"))
                                            { 
                                                
                                            // Sub-table rows are matched by employee serial number
                                            // and ADD only, not by their own correction mode. A
                                            // key with no such rows is skipped. The else branch
                                            // handles other salary tables by record number and
                                            // mode.
                                            if (dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(salaryRecordNo) == lstChallanAndSalaryNumber[k].ToString() && s.Field<string>("ModeOfCorrection").ToUpper() == "ADD").Count() > 0)
                                                dtData = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(salaryRecordNo) == lstChallanAndSalaryNumber[k].ToString() &&
                                                    s.Field<string>("ModeOfCorrection").ToUpper() == "ADD").CopyToDataTable();
                                                else
                                                    continue;
                                                
                                            }
                                            else
                                                dtData = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(salaryRecordNo) == lstChallanAndSalaryNumber[k].ToString() &&
                                                    s.Field<string>(eTDSCorrectionModeColumnName) == lstChallanMode[j].ToString()).CopyToDataTable();
                                        }
                                        else
                                        {
                                            // Matches rows by challan number and mode. In the
                                            // deductee table this gives every deductee row of the
                                            // challan under this mode, and each is written in
                                            // turn.
                                            dtData = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(challanNoFrommChallanDetails) == lstChallanAndSalaryNumber[k].ToString() &&
                                                s.Field<string>(eTDSCorrectionModeColumnName) == lstChallanMode[j].ToString()).CopyToDataTable();

                                            //If any Challan have both 25 and Inc option then second Row have the record for Inc,So updating TDS, surcharge and Cess from Inc.
                                            if (dtData.Rows.Count > 1 && dsFinalData.Tables[i].TableName == challanTablename)
                                            {
                                                // The amounts are carried over only when all five of
                                                // them are filled in on the second row. Otherwise
                                                // the first row keeps its own values.
                                                if (!string.IsNullOrEmpty(dtData.Rows[1][deducteeTDSColumn].ToString()) &&
                                                    !string.IsNullOrEmpty(dtData.Rows[1][deducteeSCColumn].ToString()) &&
                                                    !string.IsNullOrEmpty(dtData.Rows[1][deducteeCessColumn].ToString()) &&
                                                    !string.IsNullOrEmpty(dtData.Rows[1][deducteeTotalTDSColumn].ToString()) &&
                                                    !string.IsNullOrEmpty(dtData.Rows[1][totalAmtDepColumn].ToString()))
                                                {
                                                    // Every pass makes the same assignments from row 1
                                                    // to row 0, so the result equals a single copy. For
                                                    // example, if row 1 has DeducteeTDS 500, row 0 ends
                                                    // with 500 whatever the row count.
                                                    foreach (var dtRow in dtData.Rows)
                                                    {
                                                        dtData.Rows[0][deducteeTDSColumn] = dtData.Rows[1][deducteeTDSColumn].ToString();
                                                        dtData.Rows[0][deducteeSCColumn] = dtData.Rows[1][deducteeSCColumn].ToString();
                                                        dtData.Rows[0][deducteeCessColumn] = dtData.Rows[1][deducteeCessColumn].ToString();
                                                        dtData.Rows[0][deducteeTotalTDSColumn] = dtData.Rows[1][deducteeTotalTDSColumn].ToString();
                                                        dtData.Rows[0][totalAmtDepColumn] = dtData.Rows[1][totalAmtDepColumn].ToString();
                                                    }
                                                }
                                            }
                                        }

                                        // For tables filtered by mode this always equals the
                                        // current mode. Only ADD-matched sub-table rows can carry
                                        // another mode, and then their rows are staged and dropped
                                        // without a write.
                                        thisChallanCorrectionMode = dtData.Rows[0][eTDSCorrectionModeColumnName].ToString();
                                    }

                                    #endregion

                                    #region Assign the records in datatable as is without update and correction to newdataset

                                    //assignment start

                                    dtTemp = dtData.Clone();
                                    // Each fetched row is staged and processed alone. A challan
                                    // with several rows stops after the first one, at the break
                                    // below.
                                    foreach (DataRow dtRow in dtData.Rows)
                                    {
                                        DataRow newRow;
                                        newRow = dtTemp.NewRow();
                                        // ItemArray copies the values into a row owned by dtTemp,
                                        // so removing it later leaves dtData untouched.
                                        newRow.ItemArray = dtRow.ItemArray;
                                        dtTemp.Rows.Add(newRow);
                                        // A case that chooses no config rows hands
                                        // GetUpadtedCorrectionMode a null dt.
                                        dt = null;

                                        /*Update and correct only when the record belongs to the current correction mode,
                                        for the correction modes C5, C4, C9, C2, C3 and C1.*/
                                        if (lstChallanMode[j].ToString() == thisChallanCorrectionMode)
                                        {
                                            // A mode with no case here, or a row failing the check
                                            // above, writes no output row, and rowNumber stays
                                            // where it was.
                                            switch (thisChallanCorrectionMode.ToString())
                                            {
                                                // C5 uses the columns flagged C5_M for this table
                                                // and form. CopyToDataTable throws when no config
                                                // row matches, and the outer catch then rethrows.
                                                case "C5":
                                                    //XC5

                                                    #region For C5

                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C5_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                    // On the batch header the salary record count is set
                                                    // before the write.
                                                    if (dsFinalData.Tables[i].TableName == batchHeaderTablename)
                                                    {
                                                        int countOfSalaryRecords = 0;
                                                        // Counts SalaryDetails rows in mode C5. For example,
                                                        // three such rows set the field to 3. With four or
                                                        // fewer tables it stays 0.
                                                        if (dsFinalData.Tables.Count > 4)
                                                            countOfSalaryRecords = dsFinalData.Tables[tranType].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == "C5").Count();
                                                        dtTemp.Rows[0]["CountofSalaryDetailsRecords"] = countOfSalaryRecords;
                                                    }
                                                    // rowNumber and i are passed by reference, so any
                                                    // change the call makes carries back into this loop.
                                                    // The next line writes into
                                                    // Tables[i].Rows[rowNumber], so a row must exist at
                                                    // that index after the call.
                                                    GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                    // A non-empty ModeOfCorrection on the staged row is
                                                    // copied onto the output row. This needs a
                                                    // ModeOfCorrection column in every processed table.
                                                    // The same step follows each write in the other
                                                    // cases.
                                                    if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    // Moves to the next output row. Every case advances
                                                    // exactly once per row written.
                                                    rowNumber++;

                                                    #endregion

                                                    break;

                                                // C4 picks add or delete columns from the row type
                                                // and its Mode.
                                                case "C4":
                                                    string modeOfCorrection = string.Empty;
                                                    // Any exception in this case is swallowed, including
                                                    // CopyToDataTable finding no config rows, a null
                                                    // ModeOfCorrection, or a failure inside
                                                    // GetUpadtedCorrectionMode. A failure before the
                                                    // increment leaves rowNumber unchanged.
                                                    try
                                                    {

                                                        // Non-batch rows read their correction mode, which
                                                        // is "C4" here. The batch header reads its
                                                        // ModeOfCorrection in upper case.
                                                        if (dtRow["RecordType"].ToString() != "BH")
                                                            modeOfCorrection = dtTemp.AsEnumerable().Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).FirstOrDefault().ToString();
                                                        else
                                                            modeOfCorrection = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString().ToUpper();


                                                        // Non-batch rows always pass this test, since their
                                                        // value is "C4". A batch header passes with ADD,
                                                        // DELETE, C4 or C1.
                                                        if (modeOfCorrection == "DELETE" || modeOfCorrection == "ADD" || modeOfCorrection == "C4" || modeOfCorrection == "C1")
                                                        {
                                                            #region For C4

                                                            // Section 16 and Chapter VI-A record types always
                                                            // use the C4 add columns, whatever their Mode.
                                                            if (dtRow["RecordType"].ToString() == "S16" || dtRow["RecordType"].ToString() == "C6A")
                                                            {
                                                                dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C4_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                            }
                                                            else if (dtRow["RecordType"].ToString() != "BH")
                                                            {
                                                                // Mode "A" selects add columns and Mode "D" selects
                                                                // delete columns. Any other Mode leaves dt null.
                                                                if (dtRow["Mode"].ToString() == "A")
                                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C4_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                                else if (modeOfCorrection == "C4" && dtRow["Mode"].ToString() == "D")
                                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C4_D") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                            }
                                                            else if (modeOfCorrection == "C4" || modeOfCorrection == "DELETE" || modeOfCorrection == "ADD")
                                                            {
                                                                // A batch header whose ModeOfCorrection is C1 passes
                                                                // the outer test but not this one, so dt stays null
                                                                // for it.
                                                                dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C4_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                            }
                                                        }
                                                        // Runs whether or not a branch above chose config
                                                        // rows.
                                                        GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                        if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                            newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                        rowNumber++;
                                                        #endregion

                                                    }
                                                    catch
                                                    {
                                                        // Only resets dt. The row is simply not patched or
                                                        // counted.
                                                        dt = new DataTable();
                                                    }
                                                    break;

                                                // C9 always uses the columns flagged C9_A.
                                                case "C9":
                                                    //XC9                                           

                                                    #region For C9

                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C9_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                    GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                    if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    rowNumber++;

                                                    #endregion

                                                    break;

                                                // C2 first writes the row with the C2_M columns.
                                                case "C2":
                                                    //XC2  

                                                    #region For C2

                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C2_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                    GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                    if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    rowNumber++;

                                                    // For non-batch rows a second output row may follow.
                                                    if (dtRow["RecordType"].ToString() != "BH")
                                                    {
                                                        // Reads the table after this one in dsFinalData,
                                                        // expected to hold detail rows keyed by the same
                                                        // challan number, and keeps those in mode C5.
                                                        List<DataRow> genUpdatedRecords = dsFinalData.Tables[i + 1].AsEnumerable().Where(s => s.Field<string>(challanNoFrommChallanDetails) == dtRow[challanNoFrommChallanDetails].ToString()
                                                            && s.Field<string>(eTDSCorrectionModeColumnName) == "C5").ToList();

                                                        // Lists every correction mode this challan number
                                                        // has in the current table.
                                                        List<string> modeOfChallan = dsFinalData.Tables[i].AsEnumerable().Where(s => s.Field<string>(challanNoFrommChallanDetails) == dtRow[challanNoFrommChallanDetails].ToString()).Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList();

                                                        // An extra row is written only when details are in
                                                        // C5 but the challan has no C5 row of its own. For
                                                        // example, if challan 12 appears only under C2 and
                                                        // two of its deductees are C5, challan 12 is emitted
                                                        // twice: once as C2 and once as C5.
                                                        if (genUpdatedRecords.Count() > 0 && !modeOfChallan.Contains("C5"))
                                                        {
                                                            dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C5_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                            GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                            if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                            {
                                                                // The extra row is relabelled C5 with
                                                                // ModeOfCorrection PAN_Update, but only when the
                                                                // staged row's ModeOfCorrection is non-empty.
                                                                // Otherwise it keeps what the call wrote.
                                                                newdsFinalData.Tables[i].Rows[rowNumber][eTDSCorrectionModeColumnName] = "C5";
                                                                newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = "PAN_Update";
                                                            }
                                                            // Advances past the extra row so the next write does
                                                            // not overwrite it.
                                                            rowNumber++;
                                                        }
                                                    }

                                                    #endregion

                                                    break;

                                                // C3 chooses add, modify or delete columns. Record
                                                // types other than BH and CD use the row's Mode, CD
                                                // uses the correction sheet, and BH uses modify
                                                // columns.
                                                case "C3":
                                                    //XC3      

                                                    #region For C3

                                                    if (dtTemp.Rows[0]["RecordType"].ToString() != "BH" && dtTemp.Rows[0]["RecordType"].ToString() != "CD")
                                                    {
                                                        // "A" selects add columns. "U" selects modify for
                                                        // MODIFY and delete otherwise. Any other Mode falls
                                                        // to the last else.
                                                        if (dtTemp.Rows[0]["Mode"].ToString() == "A")
                                                        {
                                                            //A
                                                            dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                        }
                                                        else if (dtTemp.Rows[0]["Mode"].ToString() == "U")
                                                        {
                                                            //U
                                                            if (dtTemp.Rows[0]["ModeOfCorrection"].ToString().ToUpper() == "MODIFY")
                                                                dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                            else
                                                                dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_D") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                        }
                                                        //Delete records in which On mode is blank or D
                                                        else
                                                            dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();

                                                    }
                                                    else
                                                    {
                                                        // Challan rows are checked against the
                                                        // Challan_Corrected sheet in dsAllSheetData.
                                                        if (dtTemp.Rows[0]["RecordType"].ToString() != "BH")
                                                        {
                                                            string deleteModifyColumn = string.Empty;

                                                            string challanNumber = dtTemp.Rows[0][challanNoFrommChallanDetails].ToString();
                                                            // The sheet's columns are taken by position: the
                                                            // first as mode of correction, the second as challan
                                                            // number.
                                                            string columnNameModeOfCorrection = dsAllSheetData.Tables["Challan_Corrected"].Columns[0].ColumnName;
                                                            string columnNameChallanNo = dsAllSheetData.Tables["Challan_Corrected"].Columns[1].ColumnName;
                                                            string columnDataTypeName = dsAllSheetData.Tables["Challan_Corrected"].Columns[columnNameChallanNo].DataType.Name;
                                                            // The sheet's challan number column may load as text
                                                            // or as a number, so the comparison depends on its
                                                            // .NET type name.
                                                            string columnDataType = dsAllSheetData.Tables["Challan_Corrected"].Columns[columnNameChallanNo].DataType.ToString().ToUpper();
                                                            List<string> modeOfCorrectionIn_Correction_Sheet = new List<string>();
                                                            // Any other column type leaves the list empty, and
                                                            // the fallback below decides.
                                                            switch (columnDataType)
                                                            {
                                                                case "SYSTEM.STRING":
                                                                    modeOfCorrectionIn_Correction_Sheet = dsAllSheetData.Tables["Challan_Corrected"].AsEnumerable().Where(s => s.Field<string>(columnNameChallanNo) == challanNumber.ToString()).Select(s => s.Field<string>(columnNameModeOfCorrection)).Distinct().ToList();
                                                                    break;

                                                                case "SYSTEM.DOUBLE":
                                                                    // A numeric cell is turned into text before
                                                                    // comparing. For example, 105.0 becomes "105" and
                                                                    // matches challan number "105", while a null cell
                                                                    // becomes an empty string.
                                                                    modeOfCorrectionIn_Correction_Sheet = dsAllSheetData.Tables["Challan_Corrected"].AsEnumerable().Where(s => Convert.ToString(s.Field<double?>(columnNameChallanNo)) == challanNumber.ToString()).Select(s => s.Field<string>(columnNameModeOfCorrection)).Distinct().ToList();
                                                                    break;

                                                            }
                                                            // A match in the sheet overrides the row's own
                                                            // ModeOfCorrection.
                                                            if (modeOfCorrectionIn_Correction_Sheet.Count >= 1)
                                                            {
                                                                // The C3 delete columns are used only when the sheet
                                                                // marks this challan as Delete and nothing else. Any
                                                                // Add or Modify for it selects the add columns.
                                                                // These comparisons ignore case, like the
                                                                // ToUpper checks elsewhere.
                                                                if (modeOfCorrectionIn_Correction_Sheet.Contains("Delete", StringComparer.OrdinalIgnoreCase) && !modeOfCorrectionIn_Correction_Sheet.Contains("Modify", StringComparer.OrdinalIgnoreCase) && !modeOfCorrectionIn_Correction_Sheet.Contains("Add", StringComparer.OrdinalIgnoreCase))
                                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_D") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable(); //Delete for C3
                                                                else
                                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_A") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable(); //Add for C3
                                                            }
                                                            else
                                                            {

                                                                // With no sheet match, a DELETE on the row selects
                                                                // the delete columns.
                                                                deleteModifyColumn = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                                if (deleteModifyColumn.ToUpper() == "DELETE")
                                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_D") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable(); //Delete for C3
                                                                else
                                                                {
                                                                    // An indicator of exactly "1" selects the modify
                                                                    // columns. Any other value selects delete.
                                                                    string challanUpdationIndicator = dtTemp.AsEnumerable().Select(s => s.Field<string>("ChallanUpdationIndicator")).FirstOrDefault().ToString();
                                                                    if (challanUpdationIndicator == "1")
                                                                        dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable(); //Modify
                                                                    else
                                                                        dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_D") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable(); //Delete
                                                                }
                                                            }
                                                        }
                                                        else
                                                            dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C3_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();

                                                    }

                                                    // Writes the row with the columns C3 chose.
                                                    GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);
                                                    if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    rowNumber++;

                                                    #endregion

                                                    break;

                                                // C1 always uses the columns flagged C1_M.
                                                case "C1":
                                                    //XC1

                                                    #region For C1

                                                    dt = dtColumnScqConfig.AsEnumerable().Where(s => s.Field<string>("TableName") == dsFinalData.Tables[i].TableName && s.Field<string>("C1_M") == "Y" && s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                                                    GetUpadtedCorrectionMode(dt, dtTemp, dsFinalData, newdsFinalData, ref rowNumber, ref i);


                                                    if (!string.IsNullOrEmpty(dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        newdsFinalData.Tables[i].Rows[rowNumber]["ModeOfCorrection"] = dtTemp.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    rowNumber++;

                                                    #endregion

                                                    break;

                                            }
                                        }
                                        // Removing the staged row keeps dtTemp at one row, so
                                        // Rows[0] on the next pass is the next source row.
                                        dtTemp.Rows.Remove(newRow);
                                        // For a challan with several rows in one mode, only the
                                        // first row is written. For example, with two C3 rows, row
                                        // 0 is written carrying row 1's amounts, and row 1 adds no
                                        // output.
                                        if (dtData.Rows.Count > 1 && dsFinalData.Tables[i].TableName == challanTablename)
                                        {
                                            break;
                                        }
                                    }

                                    #endregion
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {               
                // On any failure the error is logged and passed on to the caller, so a partly
                // built dataset is never returned.
                Logger.WriteLog(ex.Message);
                // throw; rethrows the same exception with its original stack trace.
                throw;
            }
            // Reached only when every table has been processed without a rethrown error.
            return newdsFinalData;
        }
    }
}
