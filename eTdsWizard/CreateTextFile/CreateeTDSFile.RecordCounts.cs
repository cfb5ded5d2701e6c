/*
 * Fills in the counts, money totals and batch numbers of an eTDS dataset in place, just before a
 * text file is built from it. Batch numbers are the 1-based positions of the correction modes in
 * the sorted list from the caller. They are written first to BatchHeader rows, then copied to the
 * salary tables, and last to ChallanDetails and DeducteeDetails. The order matters because the
 * last pass reads each mode's number back from BatchHeader, so a header row left unstamped leaves
 * its challans unnumbered. Modes are strings such as "C1", "C2" or "C4", matched against
 * BatchHeader's TransactionType and the eTdsCorrMode column of the other tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Expects FileHeader with at least one row, plus BatchHeader, ChallanDetails and
        /// DeducteeDetails tables whose fields are read as strings. When the dataset holds more
        /// than four tables, a table named SalaryDetails is expected as well. lstSortedTranType
        /// decides both the batch total and each mode's batch number.
        /// </summary>
        private void UpdateRecordCountInDataSet(DataSet dsFinalData, List<string> lstSortedTranType)
        {
            List<string> lstChallanNo = new List<string>();

            List<string> lstChallanNoForOLTAS = new List<string>();

            string tableNameFileHeader = dsFinalData.Tables["FileHeader"].TableName;
            string tableNameBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;
            string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;
            string tableNameDeducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;

            string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
            string challanNoFrommChallanDetails = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string challanNoFrommDeducteeDetails = dsFinalData.Tables[tableNameDeducteeDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string tranTypeFromBatchHeader = dsFinalData.Tables[tableNameBatchHeader].Columns["TransactionType"].ColumnName;

            // Grows by one for each entry of lstSortedTranType, so a mode's batch number is its
            // position in that list.
            int batchNo = 0;
            // Any exception, such as a missing table or column, is logged and passed on to the
            // caller, which reports the failure instead of writing a file from a part-updated
            // dataset.
            try
            {

                lstChallanNo = null;
                lstChallanNoForOLTAS = null;

                lstChallanNo = dsFinalData.Tables[tableNameBatchHeader].AsEnumerable().Select(r => r["TransactionType"].ToString()).Distinct().Reverse().ToList();

                for (int i = 0; i < lstChallanNo.Count; i++)
                {
                    if (lstChallanNo[i].Contains(","))
                    {
                        lstChallanNo.RemoveAt(i);
                        i = 0;
                    }
                }

                // BatchTotal is the number of entries in lstSortedTranType, empty entries
                // included.
                dsFinalData.Tables[tableNameFileHeader].Rows[0]["BatchTotal"] = lstSortedTranType.Count;

                // update the BatchTotal_TotDepositAmtAsPerChallan

                if (dsFinalData.Tables[tableNameChallanDetails].Rows.Count >= 1)
                {
                    // Keeps one row per challan number and mode, so a challan spread over several
                    // rows adds its deposit only once. CopyToDataTable needs at least one row,
                    // which the Rows.Count check above ensures.
                    var onlyOLT = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().GroupBy(r => new
                    {
                        ChallanNo = r.Field<string>("ChallanDetailRecordNumber"),
                        eTdsCorrMode = r.Field<string>("eTdsCorrMode")
                    }).Select(g => g.First()).CopyToDataTable();

                    // A challan filed unchanged has blank OLTAS amounts; a blank counts as 0.
                    Func<DataRow, string, double> amount = (r, c) => Convert.ToDouble(String.IsNullOrEmpty(r.Field<string>(c)) ? "0.0" : r.Field<string>(c));
                    // Sums the six deposit columns over the unique challans of each mode. Example:
                    // mode C2 with challan 1 (OLTAS_TDS "100", Fee "10") and challan 2 (OLTAS_TDS
                    // "50", others blank) gives 160, written as "160.00" by the "F" format.
                    var OLTASChallanDetail = onlyOLT.AsEnumerable()
                              .GroupBy(p => p.Field<string>("eTdsCorrMode"))
                              .Select(t => new
                              {
                                  eTdsCorrMode = t.Key,
                                  Total_OLTAS = t.Sum(j => amount(j, "OLTAS_TDS")) + t.Sum(j => amount(j, "OLTAS_SC"))
                                 + t.Sum(j => amount(j, "OLTAS_INT")) + t.Sum(j => amount(j, "Fee"))
                                 + t.Sum(j => amount(j, "OLTAS_OTH")) + t.Sum(j => amount(j, "OLTAS_CESS"))
                              });

                    // Each mode's total goes to every BatchHeader row with that TransactionType;
                    // header rows of a mode with no challans keep what they held.
                    foreach (var arrangedOLTROllUp in OLTASChallanDetail)
                    {
                        for (int i = 0; i < dsFinalData.Tables[tableNameBatchHeader].Rows.Count; i++)
                        {
                            if (arrangedOLTROllUp.eTdsCorrMode == dsFinalData.Tables[tableNameBatchHeader].Rows[i][tranTypeFromBatchHeader].ToString())
                                dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchTotal_TotDepositAmtAsPerChallan"] = arrangedOLTROllUp.Total_OLTAS.ToString("F");
                        }
                    }

                }

                // batchNo grows before the empty check, so an empty entry still uses up a number:
                // for ["C2", "", "C4"], C2 gets 1 and C4 gets 3.
                foreach (var mode in lstSortedTranType)
                {
                    // count is the scan position in BatchHeader, shared by all challan groups of
                    // this mode.
                    int count = 0;
                    batchNo = batchNo + 1;



                    if (mode != "")
                    {
                        // One group per distinct challan number of this mode, so
                        // eachModeRows.Count is the challan count written to the header: rows for
                        // challans 1, 1 and 2 give two groups and "2".
                        var eachModeRows = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where(s => s.Field<string>("eTdsCorrMode") == mode).GroupBy(s => new
                        {
                            Mode = s.Field<string>("eTdsCorrMode"),
                            ChallanNo = s.Field<string>("ChallanDetailRecordNumber"),
                        })
                                    .ToList();

                        if (eachModeRows.Count > 0)
                        {
                            foreach (var CON in eachModeRows)
                            {
                                int j = 0;

                                int max = CON.Count();

                                // count is not reset between groups, so each group resumes the
                                // scan where the previous one stopped and stamps up to as many
                                // matching header rows as it has challan rows. Every group writes
                                // the same values, so this only bounds how many header rows of the
                                // mode receive them.
                                for (; count < dsFinalData.Tables[tableNameBatchHeader].Rows.Count; count++)
                                {
                                    if (CON.Key.Mode == dsFinalData.Tables[tableNameBatchHeader].Rows[count][tranTypeFromBatchHeader].ToString())
                                    {
                                        if (j == max)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            dsFinalData.Tables[tableNameBatchHeader].Rows[count]["Challan_TfrVoucher_Count"] = eachModeRows.Count.ToString();
                                            dsFinalData.Tables[tableNameBatchHeader].Rows[count]["BatchNumber"] = batchNo.ToString();
                                            j++;
                                        }
                                    }
                                }
                            }
                        }

                        if (eachModeRows.Count == 0 && dsFinalData.Tables.Count > 4)
                        {
                            //to write the batch no in the case of no TDS challans and instead only the salary details

                            if (dsFinalData.Tables["SalaryDetails"].TableName != "SalaryDetails")
                                dsFinalData.Tables[tableNameBatchHeader].Rows[count]["BatchNumber"] = batchNo.ToString();
                        }

                        // C1 header rows get a blank challan count here; the count becomes "0"
                        // below if the mode also has salary rows.
                        if (mode == "C1")
                        {
                            for (count = 0; count < dsFinalData.Tables[tableNameBatchHeader].Rows.Count; count++)
                            {
                                if (mode == dsFinalData.Tables[tableNameBatchHeader].Rows[count][tranTypeFromBatchHeader].ToString())
                                {
                                    dsFinalData.Tables[tableNameBatchHeader].Rows[count]["Challan_TfrVoucher_Count"] = "";
                                    dsFinalData.Tables[tableNameBatchHeader].Rows[count]["BatchNumber"] = batchNo.ToString();
                                }
                            }
                        }

                        // check here if there are any salary details at all
                        if (dsFinalData.Tables.Count > 4)
                        {
                            string salaryDetailsTableName = dsFinalData.Tables["SalaryDetails"].TableName;
                            // Counts this mode's salary rows; when there are none, the header
                            // keeps its earlier values and no salary totals or salary batch
                            // numbers are written for this mode.
                            int cntRowSalaryMode = dsFinalData.Tables[salaryDetailsTableName].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == mode).Count();

                            if (cntRowSalaryMode >= 1)
                            {
                                // Builds gross-income totals for every correction mode in the
                                // salary table, not only the current one. The branches below pick
                                // the total of their batch's mode.
                                var OLTASRollUpSal = dsFinalData.Tables[salaryDetailsTableName].AsEnumerable()
                                                 .GroupBy(p => p.Field<string>(eTDSCorrectionModeColumnName))
                                                 .Select(t => new
                                                 {
                                                     eTdsCorrMode = t.Key,
                                                     Total_OLTAS = t.Sum(j => Convert.ToDouble(j.Field<string>("GrossTotalIncome"))),
                                                 });

                                // Each BatchHeader row of this mode gets the salary count and
                                // gross total; with several such rows the same values are
                                // repeated.
                                for (int i = 0; i < dsFinalData.Tables[tableNameBatchHeader].Rows.Count; i++)
                                {


                                    if (mode == dsFinalData.Tables[tableNameBatchHeader].Rows[i][tranTypeFromBatchHeader].ToString())
                                    {
                                        // In C4 batches the total is the gross total income of all
                                        // the batch's salary records, deleted and added alike. The
                                        // salary rows are scanned until one has Mode "D"; if any
                                        // does, the challan count is cleared as well (a C4 header
                                        // holds no challans and its count starts blank).
                                        if (mode == "C4")
                                        {

                                            dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchNumber"] = batchNo.ToString();
                                            dsFinalData.Tables[tableNameBatchHeader].Rows[i]["CountofSalaryDetailsRecords"] = dsFinalData.Tables[salaryDetailsTableName].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == mode).Count();

                                            for (int j = 0; j < dsFinalData.Tables[salaryDetailsTableName].Rows.Count; j++)
                                            {
                                                // The test reads the Mode column of every salary
                                                // row, whatever its correction mode, so a "D" row
                                                // anywhere clears this C4 count. The gross total
                                                // written is the same in both branches.
                                                if (dsFinalData.Tables[salaryDetailsTableName].Rows[j]["Mode"].ToString() == "D")
                                                {
                                                    dsFinalData.Tables[tableNameBatchHeader].Rows[i]["Challan_TfrVoucher_Count"] = "";
                                                    dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = OLTASRollUpSal.Where(s => s.eTdsCorrMode == mode).Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");
                                                    break;
                                                }
                                                else
                                                {
                                                    dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = OLTASRollUpSal.Where(s => s.eTdsCorrMode == mode).Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");

                                                }
                                            }
                                        }

                                        else
                                        {
                                            // An empty challan count, as left for C1, becomes "0".
                                            // Any other value is the number of distinct challans of
                                            // this mode, as written earlier.
                                            if (dsFinalData.Tables[tableNameBatchHeader].Rows[i]["Challan_TfrVoucher_Count"].ToString() == "")
                                            {
                                                dsFinalData.Tables[tableNameBatchHeader].Rows[i]["Challan_TfrVoucher_Count"] = "0";
                                            }
                                            else
                                            {
                                                dsFinalData.Tables[tableNameBatchHeader].Rows[i]["Challan_TfrVoucher_Count"] = eachModeRows.Count.ToString();
                                            }

                                            dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchNumber"] = batchNo.ToString();

                                            dsFinalData.Tables[tableNameBatchHeader].Rows[i]["CountofSalaryDetailsRecords"] = dsFinalData.Tables[salaryDetailsTableName].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == mode).Count();
                                            dsFinalData.Tables[tableNameBatchHeader].Rows[i]["BatchTotal_GrossTotIncAsPerSalDetail"] = OLTASRollUpSal.Where(s => s.eTdsCorrMode == mode).Select(s => s.Total_OLTAS).FirstOrDefault().ToString("F");
                                        }

                                        // Stamps this batch number on rows of this mode in
                                        // SalaryDetails and every table after it, which therefore
                                        // all need eTdsCorrMode and BatchNumber columns. It runs
                                        // again for each matching header row, writing the same
                                        // value.
                                        for (int k = dsFinalData.Tables.IndexOf(salaryDetailsTableName); k <= dsFinalData.Tables.Count - 1; k++)
                                        {
                                            foreach (DataRow eachRow in dsFinalData.Tables[k].Rows)
                                            {
                                                if (eachRow[eTDSCorrectionModeColumnName].ToString() == mode)
                                                {
                                                    eachRow["BatchNumber"] = batchNo.ToString();
                                                }
                                            }
                                        }
                                    }




                                }
                            }
                        }
                    }
                }

                // Groups challan rows by number and mode; each group key stands for one challan as
                // it appears in one mode.
                var eachChallanModeChallanNoCorr = dsFinalData.Tables[tableNameChallanDetails]
                    .AsEnumerable().GroupBy(r => new { ChallanNo = r.Field<string>("ChallanDetailRecordNumber"), Mode = r.Field<string>("eTDSCorrMode") }).Distinct().ToList();

                // Only correction modes starting with "C" are numbered here.
                var onlyCChallanMode = eachChallanModeChallanNoCorr.AsEnumerable().Where(s => s.Key.Mode.StartsWith("C")).Select(s => new { Mode = s.Key.Mode, ChallanNo = s.Key.ChallanNo }).ToList();

                int challanNum = 0;

                foreach (var eachChallan in onlyCChallanMode)
                {
                    int j = 0;

                    // max is the length of the challan number's first character as a string, which
                    // is 1: for "12" the first character is '1', and "1" has one character. So the
                    // body below runs once per challan and then breaks.
                    int max = (eachChallan.ChallanNo.FirstOrDefault().ToString()).Count();

                    for (challanNum = 0; challanNum <= dsFinalData.Tables[tableNameChallanDetails].Rows.Count; challanNum++)
                    {
                        if (j == max)
                        {
                            break;
                        }
                        else
                        {
                            // Counts deductee rows bearing this challan number, whatever their
                            // mode; this becomes the challan's CountofDeducteeRecords.
                            int deducteeTableRecords = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(s => s.Field<string>("ChallanDetailRecordNumber") == eachChallan.ChallanNo).Distinct().Count();

                            int challanTableRecords = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(s => s.Field<string>("ChallanDetailRecordNumber") == challanNum.ToString()).Distinct().Count();

                            if (challanTableRecords != 0 && deducteeTableRecords == 0)
                            {
                                deducteeTableRecords = dsFinalData.Tables[tableNameDeducteeDetails].AsEnumerable().Where(s => s.Field<string>("ChallanDetailRecordNumber") == eachChallan.ChallanNo).Distinct().Count();
                            }

                            // Reads BatchNumber from the batch header row of the challan's mode.
                            // When no header row matches or its batch number is null, this challan
                            // is left unnumbered and later challans still go on.
                            var FileHeaderBatchNumber = dsFinalData.Tables[tableNameBatchHeader].AsEnumerable().Where(s => s.Field<string>(eTDSCorrectionModeColumnName) == eachChallan.Mode)
                                .Select(s => s.Field<string>("BatchNumber")).FirstOrDefault();
                            if (FileHeaderBatchNumber == null)
                                break;


                            // Every challan row with this number and mode receives the batch
                            // number and the deductee count.
                            for (int i = 0; i < dsFinalData.Tables[tableNameChallanDetails].Rows.Count; i++)
                            {


                                if (eachChallan.ChallanNo == dsFinalData.Tables[tableNameChallanDetails].Rows[i][challanNoFrommChallanDetails].ToString()
                                    && eachChallan.Mode == dsFinalData.Tables[tableNameChallanDetails].Rows[i][eTDSCorrectionModeColumnName].ToString())
                                {
                                    dsFinalData.Tables[tableNameChallanDetails].Rows[i]["BatchNumber"] = FileHeaderBatchNumber.ToString();
                                    dsFinalData.Tables[tableNameChallanDetails].Rows[i]["CountofDeducteeRecords"] = deducteeTableRecords;

                                    // Deductee rows with the same mode and challan number get the
                                    // batch number.
                                    for (int k = 0; k < dsFinalData.Tables[tableNameDeducteeDetails].Rows.Count; k++)
                                    {
                                        if (dsFinalData.Tables[tableNameChallanDetails].Rows[i][eTDSCorrectionModeColumnName].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][eTDSCorrectionModeColumnName].ToString()
                                            && dsFinalData.Tables[tableNameChallanDetails].Rows[i][challanNoFrommChallanDetails].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][challanNoFrommDeducteeDetails].ToString())
                                        {
                                            // updating the BatchNumber in deductee details
                                            dsFinalData.Tables[tableNameDeducteeDetails].Rows[k]["BatchNumber"] = FileHeaderBatchNumber.ToString();
                                        }

                                        // For a C2 challan, deductee rows with the same number get
                                        // the batch number even when their own mode differs.
                                        if (dsFinalData.Tables[tableNameChallanDetails].Rows[i][challanNoFrommChallanDetails].ToString() == dsFinalData.Tables[tableNameDeducteeDetails].Rows[k][challanNoFrommDeducteeDetails].ToString()
                                            && dsFinalData.Tables[tableNameChallanDetails].Rows[i][eTDSCorrectionModeColumnName].ToString() == "C2")
                                        {
                                            dsFinalData.Tables[tableNameDeducteeDetails].Rows[k]["BatchNumber"] = FileHeaderBatchNumber.ToString();
                                        }

                                    }

                                }
                            }
                            j++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + GetType().FullName + " UpdateRecordCountInDataSet()");
                throw;
            }
        }


    }
}
