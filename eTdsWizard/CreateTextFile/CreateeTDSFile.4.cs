/*
 * Rebuilds a correction data set table by table: the file header is copied whole, while every
 * other table is re-created empty and filled one source row at a time through
 * GetUpadtedCorrectionMode. For each table, rows are grouped first by correction mode and then by
 * a per-table key such as the deposit record number, the deductee reference number or an employee
 * serial. The batch header takes its modes from lstSortedTranType and the other tables from
 * ModeOfCorrection. Each row's own correction code then picks a column layout from
 * dtColumnScqConfig by its TranType, and after each call the output row at index incr receives the
 * row's ModeOfCorrection. Extra steps add PAN-update rows after C2 rows, merge challan totals and
 * count salary records for the batch header, and any exception inside the loop is logged while the
 * partly built set is returned.
 */
using eTds;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using eTdsWizard.ErrorTracing;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// dsFinalData must hold FileHeader, BatchHeader, ChallanDetails and DeducteeDetails
        /// tables, plus SalaryDetails when it has more than four tables; dtColumnScqConfig needs a
        /// TranType column, and dsAllSheetData needs a Challan_Corrected table when a challan row
        /// takes the C3 path. This method itself only reads dsFinalData and returns a new set.
        /// </summary>
        private DataSet GetUpadtedDataSetWithCorrectionData(List<string> lstSortedTranType, DataTable dtColumnScqConfig, DataSet dsFinalData, DataSet dsAllSheetData)
        {
            // dsReturnData gets exactly one table per table of dsFinalData, added in the same
            // order, so index i names matching tables in both sets; every later Tables[i] write
            // depends on this.
            DataSet dsReturnData = new DataSet();
            // Holds the group of source rows that share one key for the current mode.
            DataTable dtWithCorrectionValues = new DataTable();
            // Schema clone of the group that holds only the row being processed, so the callee
            // always sees a one-row table whose Rows[0] is the current row.
            DataTable dtWithoutCorrectionValues = new DataTable();
            // Layout rows chosen from dtColumnScqConfig for the current row; reset to null before
            // each row, and in the C4 branch some paths leave it null and still hand it to
            // GetUpadtedCorrectionMode.
            DataTable dtttemp = new DataTable();

            // Grouping keys for the current mode, whatever the table: deposit record numbers,
            // employee serials, column-3 values or deductee reference numbers.
            List<string> challanNo = new List<string>();

            string salaryRecordNo = string.Empty;

            List<string> lstSalaryRecordId = new List<string>();
            // Index of the next row in the current output table; it restarts at 0 for each table
            // and rises by one per written row, or by two for a C2 row that also gets a PAN-update
            // row.
            int incr = 0;
            // Holds the name of the SalaryDetails table when the set has more than four tables and
            // stays empty otherwise; it is only used after the same count check passes again.
            string crctnMode = string.Empty;
            // These lookups sit outside the try block, so a missing table makes Tables[...] return
            // null and the NullReferenceException goes to the caller instead of the log.
            string filesheader = dsFinalData.Tables["FileHeader"].TableName;
            string batchHeaderTable = dsFinalData.Tables["BatchHeader"].TableName;
            string chalDetailsTable = dsFinalData.Tables["ChallanDetails"].TableName;
            string deducteeDetailsTable = dsFinalData.Tables["DeducteeDetails"].TableName;

            if(dsFinalData.Tables.Count > 4)
                crctnMode = dsFinalData.Tables["SalaryDetails"].TableName;

            // Reading ColumnName back gives the same text but fails early, again outside the try,
            // when ChallanDetails lacks the column; the eTdsCorrMode name is later used to read
            // the correction code from salary, deductee and challan rows alike.
            string totalDeducteeTDS = dsFinalData.Tables[chalDetailsTable].Columns["DeducteeTDS"].ColumnName;
            string totalDeducteeSC = dsFinalData.Tables[chalDetailsTable].Columns["DeducteeSC"].ColumnName;
            string totalDeducteeCess = dsFinalData.Tables[chalDetailsTable].Columns["DeducteeCess"].ColumnName;
            string totalDeducteetotaltds = dsFinalData.Tables[chalDetailsTable].Columns["DeducteeTotalTDS"].ColumnName;
            string totalTaxDepositedAmtAsPerdeducteeAnnexure = dsFinalData.Tables[chalDetailsTable].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[chalDetailsTable].Columns["eTdsCorrMode"].ColumnName;
            // Names the batch header column that both groups the batch rows and is compared with
            // each key in the inner loop.
            string tranTypeFromBatchHeader = dsFinalData.Tables[batchHeaderTable].Columns["TransactionType"].ColumnName;
            // Only read on the C3 challan path, to find the row's entries in the Challan_Corrected
            // sheet.
            string challanNoFrommChallanDetails = dsFinalData.Tables[chalDetailsTable].Columns["ChallanDetailRecordNumber"].ColumnName;
            try
            {
                // Tables are visited in the order they sit in dsFinalData; the C2 path reads
                // Tables[i + 1], so that order matters.
                for (int i = 0; i < dsFinalData.Tables.Count; i++)
                {
                    if (dsFinalData.Tables[i].TableName == filesheader)
                    {
                        // The file header is copied with its rows and gets no mode handling.
                        dsReturnData.Tables.Add(dsFinalData.Tables[i].Copy());
                    }
                    else
                    {
                        // Every other table starts as an empty clone with the same columns, and
                        // incr restarts so row indexes count from zero in the new table.
                        incr = 0;
                        List<string> lstChalMode = new List<string>();
                        dsReturnData.Tables.Add(dsFinalData.Tables[i].Clone());

                        if (dsFinalData.Tables[i].TableName == batchHeaderTable)
                        {
                            // The batch header takes its modes from lstSortedTranType in the given
                            // order, skipping empty entries; duplicates are kept, so a repeated
                            // mode processes its rows again.
                            for (int mode = 0; mode < lstSortedTranType.Count; mode++)
                            {
                                if (lstSortedTranType[mode].ToString() != "")
                                {
                                    lstChalMode.Add(lstSortedTranType[mode].ToString());
                                }
                            }
                        }
                        else
                        {
                            // Other tables take their distinct ModeOfCorrection values in the
                            // order first seen; every such table must have that column, or Field
                            // throws and the build stops at the catch.
                            lstChalMode = dsFinalData.Tables[i].AsEnumerable()
                                                               .Select(c => c.Field<string>("ModeOfCorrection")).Distinct().ToList<string>();
                        }
                       
                        for (int challanCount = 0; challanCount < lstChalMode.Count; challanCount++)
                        {
                            challanNo = null;
                            if (dsFinalData.Tables[i].TableName == batchHeaderTable)
                            {
                                // Batch header keys are the distinct TDSDepositRecordNumber values
                                // of rows whose ChalanCorrectionMode equals the mode; the inner
                                // loop then matches each key against the TransactionType column.
                                challanNo = dsFinalData.Tables[i].AsEnumerable()
                                                                .Where(x => x.Field<string>("ChalanCorrectionMode") == lstChalMode[challanCount].ToString())
                                                                .Select(d => d.Field<string>("TDSDepositRecordNumber"))
                                                                .Distinct().ToList<string>();
                            }
                            else if (dsFinalData.Tables[i].TableName != batchHeaderTable && dsFinalData.Tables[i].TableName != chalDetailsTable && dsFinalData.Tables[i].TableName != deducteeDetailsTable)
                            {
                                // Any table other than the batch header, challan and deductee
                                // tables is treated as salary-type and keyed on its column at
                                // index 3, so that column position is part of the contract.
                                salaryRecordNo = dsFinalData.Tables[i].Columns[3].ColumnName;

                                // The Section16 and ChapVIA tables, plain and with # suffixes,
                                // take their keys from SalaryDetails rather than from their own
                                // rows.
                                if (dsFinalData.Tables[i].TableName == "Section16Details" || dsFinalData.Tables[i].TableName == "Section16Details#"
                                    || dsFinalData.Tables[i].TableName == "ChapVIADetails" || dsFinalData.Tables[i].TableName == "ChapVIADetails#" || dsFinalData.Tables[i].TableName == "ChapVIADetails##")
                                {
                                    // Keys are the SerialNumberofEmployee values of SalaryDetails
                                    // rows whose CorrectionMode equals the mode; no Distinct is
                                    // applied, so a serial listed twice is handled twice. This
                                    // fails if the set has no SalaryDetails table.
                                    lstSalaryRecordId = dsFinalData.Tables["SalaryDetails"].AsEnumerable()
                                                                .Where(x => x.Field<string>("CorrectionMode") == lstChalMode[challanCount].ToString())
                                                                .Select(s => s.Field<string>("SerialNumberofEmployee")).ToList<string>();

                                    challanNo = lstSalaryRecordId;
                                }
                                else
                                {
                                    // Other salary-type tables key on the distinct values of their
                                    // own column 3 among rows with this ModeOfCorrection.
                                    challanNo = dsFinalData.Tables[i].AsEnumerable()
                                                              .Where(x => x.Field<string>("ModeOfCorrection") == lstChalMode[challanCount].ToString())
                                                              .Select(s => s.Field<string>(salaryRecordNo)).Distinct().ToList<string>();
                                }

                            }
                            else
                            {
                                // Challan and deductee tables both key on deducteeReferenceNo, so
                                // the challan table must carry that column too.
                                challanNo = dsFinalData.Tables[i].AsEnumerable()
                                   .Where(x => x.Field<string>("ModeOfCorrection") == lstChalMode[challanCount].ToString())
                                   .Select(c => c.Field<string>("deducteeReferenceNo")).Distinct().ToList<string>();
                            }

                            dtWithCorrectionValues = null;

                            string tranTypeFromdataRow = string.Empty;

                            for (int j = 0; j < challanNo.Count; j++)
                            {
                                if (dsFinalData.Tables[i].TableName == batchHeaderTable)
                                {
                                    // Ordering by TransactionType and keeping the first row of
                                    // each group leaves one batch row per transaction type; for
                                    // example, rows typed C3, C5, C3 reduce to one C3 row and one
                                    // C5 row.
                                    dtWithCorrectionValues = dsFinalData.Tables[i].AsEnumerable()
                                                              .OrderBy(o => o.Field<string>(tranTypeFromBatchHeader))
                                                              .GroupBy(g => g.Field<string>(tranTypeFromBatchHeader))
                                                              .Select(g => g.First()).CopyToDataTable();


                                    // Only the row whose TransactionType equals the key is kept;
                                    // if none matches, CopyToDataTable throws on the empty
                                    // sequence and the outer catch ends the build with the tables
                                    // made so far.
                                    dtWithCorrectionValues = dtWithCorrectionValues.AsEnumerable()
                                                               .Where(x => x.Field<string>(tranTypeFromBatchHeader) == challanNo[j].ToString()).CopyToDataTable();

                                    // For the batch header, the code that picks the layout is the
                                    // TransactionType itself.
                                    tranTypeFromdataRow = dtWithCorrectionValues.Rows[0][tranTypeFromBatchHeader].ToString();


                                }
                                else if (dsFinalData.Tables[i].TableName != batchHeaderTable && dsFinalData.Tables[i].TableName != chalDetailsTable && dsFinalData.Tables[i].TableName != deducteeDetailsTable)
                                {
                                    if (dsFinalData.Tables[i].TableName == "Section16Details" || dsFinalData.Tables[i].TableName == "Section16Details#"
                                    || dsFinalData.Tables[i].TableName == "ChapVIADetails" || dsFinalData.Tables[i].TableName == "ChapVIADetails#" || dsFinalData.Tables[i].TableName == "ChapVIADetails##")
                                    {
                                        // An employee serial with no matching row in this
                                        // Section16 or ChapVIA table is skipped, which keeps
                                        // CopyToDataTable from receiving an empty sequence.
                                        if (dsFinalData.Tables[i].AsEnumerable().Where(x => x.Field<string>(salaryRecordNo) == challanNo[j]).Count() > 0)
                                            dtWithCorrectionValues = dsFinalData.Tables[i].AsEnumerable()
                                                                      .Where(x => x.Field<string>(salaryRecordNo) == challanNo[j]).CopyToDataTable();
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {

                                        // No such check is needed here: the keys come from this
                                        // same table, so at least one row always matches.
                                        dtWithCorrectionValues = dsFinalData.Tables[i].AsEnumerable()
                                                                  .Where(x => x.Field<string>(salaryRecordNo) == challanNo[j]).CopyToDataTable();

                                    }

                                    // The row's correction code is read from the column named like
                                    // ChallanDetails' eTdsCorrMode, so salary-type tables need a
                                    // column of that name.
                                    tranTypeFromdataRow = dtWithCorrectionValues.Rows[0][eTDSCorrectionModeColumnName].ToString();

                                }
                                else
                                {
                                    // All rows sharing the reference number are gathered; for the
                                    // challan table there may be more than one.
                                    dtWithCorrectionValues = dsFinalData.Tables[i].AsEnumerable()
                                                                 .Where(x => x.Field<string>("deducteeReferenceNo") == challanNo[j]).CopyToDataTable();

                                    // When a challan reference has several rows and the second row
                                    // has all five totals filled, those totals are copied into the
                                    // first row of the copy made by CopyToDataTable, not into
                                    // dsFinalData. The loop repeats the same assignments once per
                                    // row, which gives the same result as doing them once. For
                                    // example, a first row with an empty DeducteeTDS and a second
                                    // row with 500 leaves the first row holding "500".
                                    if (dtWithCorrectionValues.Rows.Count > 1 && dsFinalData.Tables[i].TableName == chalDetailsTable)
                                    {
                                        if (!string.IsNullOrEmpty(dtWithCorrectionValues.Rows[1][totalDeducteeTDS].ToString()) && !string.IsNullOrEmpty(dtWithCorrectionValues.Rows[1][totalDeducteeSC].ToString())
                                            && !string.IsNullOrEmpty(dtWithCorrectionValues.Rows[1][totalDeducteeCess].ToString()) && !string.IsNullOrEmpty(dtWithCorrectionValues.Rows[1][totalDeducteetotaltds].ToString()) && !string.IsNullOrEmpty(dtWithCorrectionValues.Rows[1][totalTaxDepositedAmtAsPerdeducteeAnnexure].ToString()))
                                        {
                                            foreach (DataRow dtrow in dtWithCorrectionValues.Rows)
                                            {
                                                dtWithCorrectionValues.Rows[0][totalDeducteeTDS] = dtWithCorrectionValues.Rows[1][totalDeducteeTDS].ToString();
                                                dtWithCorrectionValues.Rows[0][totalDeducteeSC] = dtWithCorrectionValues.Rows[1][totalDeducteeSC].ToString();
                                                dtWithCorrectionValues.Rows[0][totalDeducteeCess] = dtWithCorrectionValues.Rows[1][totalDeducteeCess].ToString();
                                                dtWithCorrectionValues.Rows[0][totalDeducteetotaltds] = dtWithCorrectionValues.Rows[1][totalDeducteetotaltds].ToString();
                                                dtWithCorrectionValues.Rows[0][totalTaxDepositedAmtAsPerdeducteeAnnexure] = dtWithCorrectionValues.Rows[1][totalTaxDepositedAmtAsPerdeducteeAnnexure].ToString(); 
                                            }
                                        }
                                    }

                                    // The first row's eTdsCorrMode decides the case for every row
                                    // of the group.
                                    tranTypeFromdataRow = dtWithCorrectionValues.Rows[0][eTDSCorrectionModeColumnName].ToString();

                                }

                                // The clone keeps the group's columns; each source row is placed
                                // in it alone, handled and then removed again.
                                dtWithoutCorrectionValues = dtWithCorrectionValues.Clone();
                                foreach (DataRow dtRow in dtWithCorrectionValues.Rows)
                                {
                                    DataRow drow = dtWithoutCorrectionValues.NewRow();
                                    // Assigning ItemArray copies the values, so changes made
                                    // through dtWithoutCorrectionValues do not reach the group
                                    // table.
                                    drow.ItemArray = dtRow.ItemArray;
                                    dtWithoutCorrectionValues.Rows.Add(drow);
                                    dtttemp = null;
                                    // Only rows whose code matches the current mode are handled.
                                    // On a mismatch the row is added and removed with no output
                                    // and incr unchanged, and a code that no case lists also gives
                                    // no output.
                                    if (lstChalMode[challanCount].ToString() == tranTypeFromdataRow)
                                    {
                                        switch (tranTypeFromdataRow)
                                        {
                                            case "C5":
                                                // C5 always uses the layout keyed SCQConstants.A.
                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                            .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();

                                                if (dsFinalData.Tables[i].TableName == batchHeaderTable)
                                                {
                                                    // For the batch header, CountofSalaryDetailsRecords
                                                    // becomes the number of SalaryDetails rows whose
                                                    // CorrectionMode is C3, or 0 when the set has four
                                                    // tables or fewer; three C3 salary rows and two C5
                                                    // rows give 3.
                                                    int countSalaryRecords = 0;
                                                    if (dsFinalData.Tables.Count > 4)
                                                    {
                                                        countSalaryRecords = dsFinalData.Tables[crctnMode].AsEnumerable().Where(x => x.Field<string>("CorrectionMode") == "C3").Count();
                                                    }
                                                    dtWithoutCorrectionValues.Rows[0]["CountofSalaryDetailsRecords"] = countSalaryRecords;
                                                }

                                                // incr and i are passed by ref, so the callee may
                                                // move them. The next line writes to Rows[incr] of
                                                // output table i, which must exist at that point or
                                                // the write throws into the outer catch.
                                                GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);

                                                // When the row has a ModeOfCorrection it is copied
                                                // onto the output row; an empty or null value leaves
                                                // whatever the callee put there.
                                                if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                    dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                // incr moves on by one row for each handled source
                                                // row.
                                                incr = incr + 1;

                                                break;
                                            case "C4":
                                                #region "Top 8 Colmn With Warning C4 Thay Jay Che" 

                                                // The C4 body runs inside its own try. Any failure
                                                // here, including a null ModeOfCorrection reaching
                                                // ToString, sets dtttemp to an empty table and skips
                                                // the write and the incr step, and the loop carries
                                                // on.
                                                string ModeofCorrectionforC4OnlyDB = string.Empty;
                                                try
                                                {
                                                    // Only batch header rows have their ModeOfCorrection
                                                    // upper-cased, so for other rows the match with
                                                    // DELETE and ADD is case-sensitive; a BH row holding
                                                    // "Delete" becomes "DELETE" and matches, while a
                                                    // deductee row holding "Delete" does not.
                                                    if (dtRow["RecordType"].ToString() != "BH")
                                                    {
                                                        ModeofCorrectionforC4OnlyDB = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                    }
                                                    else
                                                        ModeofCorrectionforC4OnlyDB = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString().ToUpper();

                                                    // When the value is none of DELETE, ADD, C4 or C1,
                                                    // dtttemp stays null and is still passed to
                                                    // GetUpadtedCorrectionMode.
                                                    if (ModeofCorrectionforC4OnlyDB == "DELETE" || ModeofCorrectionforC4OnlyDB == "ADD" || ModeofCorrectionforC4OnlyDB == "C4" || ModeofCorrectionforC4OnlyDB == "C1")
                                                    {

                                                        // S16 and C6A rows use the layout keyed by the
                                                        // correction value itself, such as "C4" or "ADD".
                                                        if (dtRow["RecordType"].ToString() == "S16" || dtRow["RecordType"].ToString() == "C6A")
                                                        {
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                    .Where(x => x.Field<string>("TranType") == ModeofCorrectionforC4OnlyDB).CopyToDataTable();
                                                        }
                                                        else if (dtRow["RecordType"].ToString() != "BH")
                                                        {
                                                            // Other non-BH rows with Mode A take the
                                                            // common-record layout, and Mode D takes the C4
                                                            // layout only when the value is C4; any other Mode
                                                            // leaves dtttemp null.
                                                            if (dtRow["Mode"].ToString() == "A")
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                   .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();
                                                            }
                                                            else if (ModeofCorrectionforC4OnlyDB == "C4" && dtRow["Mode"].ToString() == "D")
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                .Where(x => x.Field<string>("TranType") == ModeofCorrectionforC4OnlyDB).CopyToDataTable();
                                                            }
                                                        }
                                                        else if (ModeofCorrectionforC4OnlyDB == "C4" || ModeofCorrectionforC4OnlyDB == "DELETE" || ModeofCorrectionforC4OnlyDB == "ADD")
                                                        {
                                                            // Batch header rows take layout A for C4, DELETE or
                                                            // ADD; a BH row with C1 passes the outer check but
                                                            // leaves dtttemp null.
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                              .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();
                                                        }

                                                    }
                                                    // The call and the write run even when no layout was
                                                    // picked above.
                                                    GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);

                                                    if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                    incr = incr + 1;
                                                }
                                                catch
                                                {
                                                    dtttemp = new DataTable();
                                                }

                                                break;
                                                #endregion

                                            case "C2":
                                                // C2 rows first use the common-record layout.
                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                            .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();

                                                GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);
                                                if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                    dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                incr = incr + 1;

                                                // A non-batch row may be followed by a second output
                                                // row for PAN updating.
                                                if (dtRow["RecordType"].ToString() != "BH")
                                                {
                                                    // Takes the rows marked R in CorrectionIndicator
                                                    // from the table that follows this one in
                                                    // dsFinalData, across that whole table rather than
                                                    // this reference, so this path needs a next table to
                                                    // exist.
                                                    List<DataRow> lstDeductee = dsFinalData.Tables[i + 1].AsEnumerable().Where(x => x.Field<string>("CorrectionIndicator") == "R").ToList();
                                                    // Lists the Mode values of every row in this table
                                                    // that shares the current reference number.
                                                    List<string> lstModeofCorrection = dsFinalData.Tables[i].AsEnumerable()
                                                                                        .Where(x => x.Field<string>("deducteeReferenceNo") == dtRow["deducteeReferenceNo"].ToString())
                                                                                        .Select(s => s.Field<string>("Mode")).ToList<string>();

                                                    // The PAN-update row is added only when at least one
                                                    // R row exists and no row of this reference has Mode
                                                    // C5; Modes A and U with one R row give an extra
                                                    // row, while Modes A and C5 do not.
                                                    if (lstDeductee.Count() > 0 && !lstModeofCorrection.Contains("C5"))
                                                    {
                                                        // The same one-row table goes through the callee
                                                        // again with the PANUpdation layout.
                                                        dtttemp = dtColumnScqConfig.AsEnumerable().Where(x => x.Field<string>("TranType") == ETDSCorrectionModes.PANUpdation).CopyToDataTable();

                                                        GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);
                                                        if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                        {
                                                            // The second output row is marked with code C5 and
                                                            // ModeOfCorrection "PAN_Update" only when the source
                                                            // row has a ModeOfCorrection; incr advances either
                                                            // way.
                                                            dsReturnData.Tables[i].Rows[incr][eTDSCorrectionModeColumnName] = "C5";
                                                            dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = "PAN_Update";
                                                        }
                                                        incr = incr + 1;
                                                    }
                                                }

                                                break;
                                            case "C3":
                                                // Rows other than batch header and challan rows
                                                // (RecordType BH or CD) choose their layout by Mode.
                                                if (dtWithoutCorrectionValues.Rows[0]["RecordType"].ToString() != "BH" && dtWithoutCorrectionValues.Rows[0]["RecordType"].ToString() != "CD")
                                                {
                                                    // Only Mode U with a ModeOfCorrection of MODIFY, in
                                                    // any case, gets the DEDUCTEEMODIFY layout; Mode A,
                                                    // other U rows and any other Mode all get the
                                                    // common-record layout.
                                                    switch (dtWithoutCorrectionValues.Rows[0]["Mode"].ToString())
                                                    {
                                                        case "A":
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                 .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();
                                                            break;
                                                        case "U":
                                                            if (dtWithoutCorrectionValues.Rows[0]["ModeOfCorrection"].ToString().ToUpper() == "MODIFY")
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                 .Where(x => x.Field<string>("TranType") == SCQConstants.DEDUCTEEMODIFY).CopyToDataTable();
                                                            }
                                                            else
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                              .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();
                                                            }
                                                            break;
                                                        default:
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                              .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();
                                                            break;

                                                    }
                                                }
                                                else if (dtWithoutCorrectionValues.Rows[0]["RecordType"].ToString() != "BH")
                                                {
                                                    string modeOfCorrection = string.Empty;
                                                    // For a challan row, its record number is looked up
                                                    // in the Challan_Corrected sheet. That sheet is read
                                                    // by position: the first column holds the correction
                                                    // word and the second holds the challan number.
                                                    string challanNumber = dtWithoutCorrectionValues.Rows[0][challanNoFrommChallanDetails].ToString();
                                                    string columnNameModeOfCorrection = dsAllSheetData.Tables["Challan_Corrected"].Columns[0].ColumnName;
                                                    string columnNameChallanNo = dsAllSheetData.Tables["Challan_Corrected"].Columns[1].ColumnName;
                                                    string challanNoDataType = dsAllSheetData.Tables["Challan_Corrected"].Columns[columnNameChallanNo].DataType.ToString().ToUpper();
                                                    List<string> lstCorrectedChallanModes = new List<string>();

                                                    // The match depends on how the sheet column was
                                                    // typed. Text is compared directly, and a double is
                                                    // first turned into a string, so a stored 7 matches
                                                    // "7"; any other column type leaves the list empty.
                                                    switch (challanNoDataType)
                                                    {
                                                        case "SYSTEM.STRING":
                                                            lstCorrectedChallanModes = dsAllSheetData.Tables["Challan_Corrected"].AsEnumerable()
                                                                                        .Where(x => x.Field<string>(columnNameChallanNo) == challanNumber)
                                                                                        .Select(s => s.Field<string>(columnNameModeOfCorrection)).Distinct().ToList<string>();
                                                            break;
                                                        case "SYSTEM.DOUBLE":
                                                            lstCorrectedChallanModes = dsAllSheetData.Tables["Challan_Corrected"].AsEnumerable()
                                                                                        .Where(x => Convert.ToString(x.Field<double?>(columnNameChallanNo)) == challanNumber)
                                                                                        .Select(s => s.Field<string>(columnNameModeOfCorrection)).Distinct().ToList<string>();
                                                            break;
                                                    }

                                                    if (lstCorrectedChallanModes.Count > 0)
                                                    {
                                                        // With sheet entries present, the Delete layout is
                                                        // used only when "Delete" appears with neither
                                                        // "Modify" nor "Add", in exact case; a set of Delete
                                                        // and Modify gives layout A.
                                                        if (lstCorrectedChallanModes.Contains("Delete") && !lstCorrectedChallanModes.Contains("Modify") && !lstCorrectedChallanModes.Contains("Add"))
                                                        {
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                        .Where(x => x.Field<string>("TranType") == DBCorrectionModes.Delete).CopyToDataTable();
                                                        }
                                                        else
                                                        {
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                        .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Without sheet entries the row's own
                                                        // ModeOfCorrection decides, and DELETE in any case
                                                        // picks the Delete layout; a null value here throws
                                                        // into the outer catch.
                                                        modeOfCorrection = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();
                                                        if (modeOfCorrection.ToUpper() == "DELETE")
                                                        {
                                                            dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                        .Where(x => x.Field<string>("TranType") == DBCorrectionModes.Delete).CopyToDataTable();
                                                        }
                                                        else
                                                        {
                                                            // Otherwise a ChallanUpdationIndicator of exactly
                                                            // "1" picks the common-record layout, and anything
                                                            // else, including empty, picks layout A.
                                                            string challanUpdationIndicator = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ChallanUpdationIndicator")).FirstOrDefault().ToString();
                                                            if (challanUpdationIndicator == "1")
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                            .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();
                                                            }
                                                            else
                                                            {
                                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                            .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Batch header rows under C3 always use layout A.
                                                    dtttemp = dtColumnScqConfig.AsEnumerable()
                                                                .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();
                                                }

                                                GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);

                                                if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                    dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                incr = incr + 1;

                                                break;
                                            case "C9":

                                                // C9 rows use layout A like C5, but without the
                                                // salary count.
                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                             .Where(x => x.Field<string>("TranType") == SCQConstants.A).CopyToDataTable();

                                                GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);
                                                if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                    dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                incr = incr + 1;

                                                break;
                                            case "C1":

                                                // C1 rows use the common-record layout.
                                                dtttemp = dtColumnScqConfig.AsEnumerable()
                                                            .Where(x => x.Field<string>("TranType") == SCQConstants.CommonRecordKey).CopyToDataTable();


                                                GetUpadtedCorrectionMode(dtttemp, dtWithoutCorrectionValues, dsFinalData, dsReturnData, ref incr, ref i);
                                                if (!string.IsNullOrEmpty(dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault()))
                                                    dsReturnData.Tables[i].Rows[incr]["ModeOfCorrection"] = dtWithoutCorrectionValues.AsEnumerable().Select(s => s.Field<string>("ModeOfCorrection")).FirstOrDefault().ToString();

                                                incr = incr + 1;

                                                break;
                                        }
                                    }
                                // Removing the row keeps dtWithoutCorrectionValues at one row for
                                // the next pass.
                                dtWithoutCorrectionValues.Rows.Remove(drow);
                                    // For a challan group of several rows only the first row, now
                                    // holding the merged totals, is handled, and the loop stops
                                    // after it.
                                    if (dtWithCorrectionValues.Rows.Count > 1 && dsFinalData.Tables[i].TableName == chalDetailsTable)
                                    {
                                        break;
                                    }

                                }

                          }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged and nothing is rethrown, so the caller receives the
                // tables built up to the failing row with no sign of the failure.
                ErrorTracing.Logger.WriteLog(ex.Message);
            }

            return dsReturnData;
        }
    }
}
