/*
 * Numbers the batches of a tax-deduction return held in a DataSet and fills the per-batch counts
 * and totals on its header, challan, deductee and salary tables, editing the DataSet in place. One
 * method makes several passes in a fixed order. First it sets the file header's batch total, then
 * an amount per correction mode on the batch header rows. Next it gives each entry of the sorted
 * transaction types a batch number, written to the batch header rows and, when there are more than
 * four tables, to the salary table and the tables after it. A last pass copies each mode's batch
 * number from the batch header down to the challan and deductee rows, so it depends on the passes
 * before it.
 */
namespace eTdsWizard.CreateTextFile
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Data.Common;

    /// <summary>
    /// Create eTDS File 
    /// </summary>
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Updated Record count for Batchheader details table
        /// </summary>
        /// <param name="dsFinalData">DataSet want to update the record</param>
        /// <param name="lstSortedTranType">Sorted datas by tran type</param>
        private void UpdateRecordCountInDataSet(DataSet dsFinalData, List<string> lstSortedTranType)
        {
            List<string> lstTranType = new List<string>();
            List<string> batchHeadertranType = new List<string>();

            // Each lookup throws when its table or column is absent. These lines sit before the
            // try, so such a failure reaches the caller before any row is changed.
            string fileHeader = dsFinalData.Tables["FileHeader"].TableName;
            string batchheadertable = dsFinalData.Tables["BatchHeader"].TableName;
            string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;
            string tableNameDeducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
            string challanNoFrommChallanDetails = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string challanNoFrommDeducteeDetails = dsFinalData.Tables[tableNameDeducteeDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string tranTypeFromBatchHeader = dsFinalData.Tables[batchheadertable].Columns["TransactionType"].ColumnName;

            // BatchNumber Record Count Starts with 0 In String Start with 1
            int iStartBatchNo = 0;
            // Any exception inside is passed on to the caller, whose catch reports the failure
            // instead of building the file from a partly updated DataSet.
            try
            {
                //update BatchNumber               
                batchHeadertranType.Clear();
                lstTranType.Clear();
                batchHeadertranType = dsFinalData.Tables[batchheadertable].AsEnumerable().Select(s => s.Field<string>(tranTypeFromBatchHeader)).Distinct().Reverse().ToList();

                for (int bBatchno = 0; bBatchno < batchHeadertranType.Count; bBatchno++)
                {
                    if (batchHeadertranType[bBatchno].Contains(","))
                    {
                        batchHeadertranType.RemoveAt(bBatchno);
                        bBatchno = 0;
                    }
                }

                // The batch total is the number of entries in lstSortedTranType, empty strings
                // included, which matches the batch numbers handed out below. An empty FileHeader
                // table throws here, and the catch ends the whole update.
                dsFinalData.Tables[fileHeader].Rows[0]["BatchTotal"] = lstSortedTranType.Count;              
                
                //update batchtotal and mode count we get from DB in challan table
                if (!(dsFinalData.Tables[tableNameChallanDetails].Rows.Count < 1))
                {
                    // The first grouping keeps only the first challan row of each correction mode,
                    // so after regrouping every Count is 1 and Total_OLTAS is that one row's
                    // GrossTotInc, not a sum: C3 rows with 100 and 250 give C3 a total of 100.
                    // CopyToDataTable throws when it gets no rows, which the row check above rules
                    // out.
                    var eachCorrectionModeData = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                        .GroupBy(p => new { MODE = p.Field<string>(eTDSCorrectionModeColumnName) })
                        .Select(g => g.First()).CopyToDataTable()
                         .AsEnumerable()
                            .GroupBy(p => p.Field<string>(eTDSCorrectionModeColumnName))
                            .Select(s => new { eTdsCorrMode = s.Key, Count = s.Count(), Total_OLTAS = s.Sum(l => l.Field<double>("GrossTotInc")) });

                    foreach (var j in eachCorrectionModeData)
                    {
                        for (int i = 0; i < dsFinalData.Tables[batchheadertable].Rows.Count; i++)
                        {

                            // Batch header rows are matched by their TransactionType text, and
                            // every row of that mode gets the same amount in fixed-point form. For
                            // example, 100 becomes "100.00" under the culture's usual two decimal
                            // digits.
                            if (j.eTdsCorrMode == dsFinalData.Tables[batchheadertable].Rows[i][tranTypeFromBatchHeader].ToString())
                                dsFinalData.Tables[batchheadertable].Rows[i]["BatchTotal_TotDepositAmtAsPerChallan"] = j.Total_OLTAS.ToString("F");
                        }
                    }
                }

                //update batchnumber count
                foreach (var mode in lstSortedTranType)
                {
                    // index is reset once per mode but shared by all challans of that mode, so
                    // each challan resumes scanning the batch header rows where the previous
                    // challan stopped.
                    int index = 0;
                    // The number is raised before the empty check, so the first entry gets batch 1
                    // and an empty entry still uses up a number: ["C1", "", "C3"] gives C1 batch 1
                    // and C3 batch 3.
                    iStartBatchNo++;

                    if (mode != "")
                    {
                        // This makes one group per distinct challan number within the mode, so
                        // corrMode.Count is the number of challans in the mode and each group's
                        // Count is how many challan rows share that number.
                        var corrMode = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == mode).GroupBy(g => new { Mode = g.Field<string>(eTDSCorrectionModeColumnName), ChallanNo = g.Field<string>(challanNoFrommChallanDetails) }).ToList();
                        
                        if (corrMode.Count > 0)
                        {                           
                                    foreach (var s in corrMode)
                                    {
                                        int i = 0;
                                        int counts = s.Count();
                                        // Each challan claims as many matching batch header rows
                                        // as it has challan rows. The break fires before index
                                        // advances, so the row that stopped one challan is the
                                        // first one the next challan sees. With challan A in two
                                        // rows, B in one, and three C3 batch header rows, A takes
                                        // the first two rows and B the third.
                                        for (; index < dsFinalData.Tables[batchheadertable].Rows.Count; index++)
                                        {
                                            if ((s.Key.Mode == dsFinalData.Tables[batchheadertable].Rows[index][tranTypeFromBatchHeader].ToString()))
                                            {
                                                if (i == counts)
                                                    break;

                                                // Every claimed row gets the mode's total challan
                                                // count, not the row count of its own challan, so
                                                // all three rows in that example get "2".
                                                dsFinalData.Tables[batchheadertable].Rows[index]["Challan_TfrVoucher_Count"] = corrMode.Count.ToString();
                                                dsFinalData.Tables[batchheadertable].Rows[index]["BatchNumber"] = iStartBatchNo.ToString();
                                                i++;
                                            }
                                        }
                                    }                                                            
                        }
                        //update batchnumber for form24 data and form26Q data
                        if (corrMode.Count == 0 && dsFinalData.Tables.Count > 4)                        
                        {
                            if (dsFinalData.Tables["SalaryDetails"].TableName != "SalaryDetails")
                                dsFinalData.Tables[batchheadertable].Rows[index]["BatchNumber"] = iStartBatchNo.ToString();
                        }
                      
                        // batch number should be same for all remittance done on same day, so set same value for mode "C1" irrespective of bsrCode, only set count as empty
                        if (mode == "C1")
                        { 
                            // This runs after the challan pass and overwrites it: every C1 batch
                            // header row ends up with this same batch number and an empty challan
                            // count.
                            for (int i = 0; i < dsFinalData.Tables[batchheadertable].Rows.Count; i++)
                            {
                                if (mode == dsFinalData.Tables[batchheadertable].Rows[i][tranTypeFromBatchHeader].ToString())
                                {
                                    dsFinalData.Tables[batchheadertable].Rows[i]["Challan_TfrVoucher_Count"] = "";
                                    dsFinalData.Tables[batchheadertable].Rows[i]["BatchNumber"] = iStartBatchNo.ToString();
                                }
                            }
                        }
                      
                        

                        // For Form 24, update count of salary detail records, give same batch number for 'C4' mode provided some challans of 'C4' are valid
                         if (dsFinalData.Tables.Count > 4)
                        {
                            // This holds the SalaryDetails table name, and having more than four
                            // tables is what this code takes to mean that table is present. If no
                            // table by that name exists, the lookup yields null and the catch ends
                            // the update.
                            string BatchHeaderTable = dsFinalData.Tables["SalaryDetails"].TableName;
                            // Salary work for any mode needs at least one salary row whose
                            // ErrorType is "E". The same count becomes CountofSalaryDetailsRecords
                            // on each matching batch header row.
                            int checkSalaryDetl = dsFinalData.Tables[BatchHeaderTable].AsEnumerable().Where(p => p.Field<string>("ErrorType") == "E").Count();
                            if (checkSalaryDetl >= 1)
                            {
                                // Salary rows are grouped by their Mode value, with
                                // TotalTaxDeducted summed per group. A lookup below that finds no
                                // group gets 0 from FirstOrDefault and writes "0.00".
                                var eachModeData = dsFinalData.Tables[BatchHeaderTable].AsEnumerable()
                                                        .GroupBy(p => p.Field<string>("Mode"))
                                                        .Select(s => new { Mode = s.Key, Count = s.Count(), Total_OLTAS = s.Sum(l => l.Field<double>("TotalTaxDeducted")) });


                                for (int i = 0; i < dsFinalData.Tables[batchheadertable].Rows.Count; i++)
                                {
                                    if (mode == dsFinalData.Tables[batchheadertable].Rows[i][tranTypeFromBatchHeader].ToString())
                                    {                                      

                                        // For C4, salary rows are scanned until one has Mode "D".
                                        // If any does, the gross total comes from the TRF_Mode-D
                                        // group and the challan count is blanked; otherwise the
                                        // Mode-D group gives the gross total.
                                        if (mode == "C4")
                                        {
                                            dsFinalData.Tables[batchheadertable].Rows[i]["BatchNumber"] = iStartBatchNo.ToString();
                                            dsFinalData.Tables[batchheadertable].Rows[i]["CountofSalaryDetailsRecords"] = dsFinalData.Tables[BatchHeaderTable].AsEnumerable().Where(p => p.Field<string>("ErrorType") == "E").Count();
                                            // for showing batchtotal amount in console slected from eachModeData object list
                                            int i1 = 0;
                                            for (; i1 < dsFinalData.Tables[BatchHeaderTable].Rows.Count; i1++)
                                            {
                                                if (dsFinalData.Tables[BatchHeaderTable].Rows[i1]["Mode"].ToString() == "D")
                                                {
                                                    dsFinalData.Tables[batchheadertable].Rows[i]["Challan_TfrVoucher_Count"] = "";
                                                    dsFinalData.Tables[batchheadertable].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = eachModeData.AsEnumerable().Where(s => s.Mode == "TRF_Mode-D").Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");
                                                    break;
                                                }

                                                else
                                                {
                                                    dsFinalData.Tables[batchheadertable].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = eachModeData.AsEnumerable().Where(s => s.Mode == "Mode-D").Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");
                                                }

                                            }
                                        }
                                        else
                                        {

                                            // for showing batchtotal amount in console slected from eachModeData object list
                                            if (dsFinalData.Tables[batchheadertable].Rows[i]["Challan_TfrVoucher_Count"].ToString() == "")
                                                dsFinalData.Tables[batchheadertable].Rows[i]["Challan_TfrVoucher_Count"] = "0";
                                            else
                                                dsFinalData.Tables[batchheadertable].Rows[i]["Challan_TfrVoucher_Count"] = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where(p => p.Field<string>("ErrorType") == "E" && p.Field<string>(eTDSCorrectionModeColumnName) == mode).Count();

                                            // Before this line, a non-C4 row's empty challan count
                                            // became "0", and any other value was replaced by the
                                            // number of ErrorType "E" challan rows of this mode.
                                            dsFinalData.Tables[batchheadertable].Rows[i]["BatchNumber"] = iStartBatchNo.ToString();
                                            dsFinalData.Tables[batchheadertable].Rows[i]["CountofSalaryDetailsRecords"] = dsFinalData.Tables[BatchHeaderTable].AsEnumerable().Where(p => p.Field<string>("ErrorType") == "E").Count();
                                            // For a non-C4 mode, the gross total is the
                                            // TotalTaxDeducted sum of the salary group whose Mode
                                            // equals the transaction type. For example, C3 salary
                                            // rows taxed 40 and 60 give "100.00".
                                            dsFinalData.Tables[batchheadertable].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = eachModeData.AsEnumerable().Where(s => s.Mode == mode).Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");
                                        }
                                        // Walks from the salary table to the last table in the
                                        // DataSet and stamps the batch number on each row whose
                                        // eTdsCorrMode equals this mode. Every one of those tables
                                        // needs that column, or the row access throws and the
                                        // catch ends the update.
                                        for (int j = dsFinalData.Tables.IndexOf(BatchHeaderTable) ; j <= dsFinalData.Tables.Count - 1; j++)
                                        {
                                            foreach (DataRow row in dsFinalData.Tables[j].Rows)
                                            {
                                                if (row[eTDSCorrectionModeColumnName].ToString() == mode)
                                                {
                                                    row["BatchNumber"] = iStartBatchNo.ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                         }                      
                        
                    }
                }

                // There is one entry per distinct pair of correction mode and challan number in
                // the challan table, kept only when the mode starts with "C". This pass reads the
                // batch numbers the loop above left on the batch header rows.
                var eachCorrectionMode = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().GroupBy(p => new { Mode = p.Field<string>(eTDSCorrectionModeColumnName), ChallanNo = p.Field<string>(challanNoFrommChallanDetails) }).ToList().Distinct()
                    .ToList().AsEnumerable().Where(s => s.Key.Mode.StartsWith("C")).Select(s => new { Mode = s.Key.Mode, ChallanNo = s.Key.ChallanNo }).ToList();

                int challanNum = 0;
                foreach (var eachChallan in eachCorrectionMode)
                {
                    int i = 0;
                    // The first character of the challan number becomes a one-character string, so
                    // countLength is always 1 and the loop below runs its body once per challan. A
                    // null challan number throws here.
                    int countLength = eachChallan.ChallanNo.FirstOrDefault().ToString().Count();
                    challanNum = 0;
                    for (; challanNum <= dsFinalData.Tables[tableNameChallanDetails].Rows.Count; challanNum++)
                    {
                        if (i == countLength)
                            break;

                        //Count for Unique deductee records in challan
                        int countofDeducteeRecord = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(
                            p => p.Field<string>("ErrorType") == "E" &&
                            p.Field<string>(eTDSCorrectionModeColumnName) == eachChallan.Mode &&
                                               p.Field<string>(challanNoFrommDeducteeDetails) == eachChallan.ChallanNo).Distinct().Count();

                        //Count for Valid deductee records in challan
                        int countValidDetail = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(
                           p => p.Field<string>(eTDSCorrectionModeColumnName) == eachChallan.Mode &&
                                              p.Field<string>(challanNoFrommDeducteeDetails) == eachChallan.ChallanNo).Distinct().Count();

                        //Count for Invalid deductee records in challan
                        if (countValidDetail != 0)
                        {
                            // CountofDeducteeRecords counts the deductee rows of this mode and
                            // challan whose ErrorType is "E", and falls back to all deductee rows
                            // of the pair only when there are none. Three rows with two marked "E"
                            // give 2, three with none marked give 3, and no rows give 0.
                            if (countofDeducteeRecord == 0)
                                countofDeducteeRecord = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(p => p.Field<string>(eTDSCorrectionModeColumnName) == eachChallan.Mode &&
                                                 p.Field<string>(challanNoFrommDeducteeDetails) == eachChallan.ChallanNo).Distinct().Count();
                        }
                        // Takes the BatchNumber of the first batch header row whose eTdsCorrMode
                        // equals the challan's mode. If no row matches or its batch number is
                        // null, this challan is left unnumbered and later challans still go on.
                        string Batchvalue = dsFinalData.Tables[batchheadertable].AsEnumerable().Where(p => p.Field<string>(eTDSCorrectionModeColumnName) == eachChallan.Mode).Select(s => s.Field<string>("BatchNumber")).FirstOrDefault();
                        if (Batchvalue == null)
                            break;

                        for (int j = 0; j < dsFinalData.Tables[tableNameChallanDetails].Rows.Count; j++)
                        {
                            //update Batchnumber for ChallanDetails table
                            if (eachChallan.ChallanNo == dsFinalData.Tables[tableNameChallanDetails].Rows[j][challanNoFrommChallanDetails].ToString()
                                && eachChallan.Mode == dsFinalData.Tables[tableNameChallanDetails].Rows[j][eTDSCorrectionModeColumnName].ToString())
                            {
                                // Every challan row with this challan number and mode gets the
                                // same batch number and deductee count, so repeated challan rows
                                // stay consistent.
                                dsFinalData.Tables[tableNameChallanDetails].Rows[j]["BatchNumber"] = Batchvalue.ToString();
                                dsFinalData.Tables[tableNameChallanDetails].Rows[j]["CountofDeducteeRecords"] = countofDeducteeRecord;

                                //update Batchnumber for deducteeDetails table
                                for (int k = 0; k < dsFinalData.Tables[tableNameDeducteeDetails].Rows.Count; k++)
                                {


                                    //update batchnumber for valid records in deductee table
                                    if (dsFinalData.Tables[tableNameChallanDetails].Rows[j][eTDSCorrectionModeColumnName].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][eTDSCorrectionModeColumnName].ToString() &&
                                        dsFinalData.Tables[tableNameChallanDetails].Rows[j][challanNoFrommChallanDetails].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][challanNoFrommDeducteeDetails].ToString())
                                    {
                                        // A deductee row is tied to a challan row by both
                                        // correction mode and challan number.
                                        dsFinalData.Tables[tableNameDeducteeDetails].Rows[k]["BatchNumber"] = Batchvalue.ToString();
                                    }

                                    //update batchnumber for form24Q records in deductee table
                                    if (dsFinalData.Tables[tableNameChallanDetails].Rows[j][challanNoFrommChallanDetails].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][challanNoFrommDeducteeDetails].ToString()
                                        && dsFinalData.Tables[tableNameChallanDetails].Rows[j][eTDSCorrectionModeColumnName].ToString() == "C2")
                                    {
                                        // For a C2 challan the mode is not compared, so deductee
                                        // rows of any mode that share the challan number also take
                                        // this batch number.
                                        dsFinalData.Tables[tableNameDeducteeDetails].Rows[k]["BatchNumber"] = Batchvalue.ToString();
                                    }
                                }
                            }
                        }
                        // Counting this pass lets the break above end the loop once it reaches
                        // countLength.
                        i++;
                    }
                }
            }


            catch (Exception)
            {
                throw;
            }
        }
    }
}
