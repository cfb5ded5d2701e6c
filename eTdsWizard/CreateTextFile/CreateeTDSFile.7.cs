/*
 * Rewrites the correction mode of each challan, deductee and salary row into a short code ("C2",
 * "C3", "C4", "C5" or "C9"), keeping the first label it saw in a ModeOfCorrection column. For each
 * change it filters the transaction-type configuration and passes the matching rows to
 * UpdateBachHeader. One method walks the data set's tables in order and branches on the table
 * name, with deductee rows handled inside the challan branch. The batch-header row counter z is
 * shared by every branch. Codes are overwritten during the loops, so later rows see codes that
 * earlier rows already converted, and row order decides which branch runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Works on the data set in place and returns nothing. The tables BatchHeader,
        /// ChallanDetails and DeducteeDetails must exist, with the named columns. The challan and
        /// deductee codes are rewritten and a ModeOfCorrection label is stored, and sometimes
        /// challan amounts are cleared. Each detected change is pushed to UpdateBachHeader with the
        /// configuration rows whose Y/N flags match it. dtChallanCorrected must keep challan
        /// numbers in its second column and have a ChallanType column. It throws a plain Exception
        /// when the batch indicator and the table contents show nothing to correct.
        /// </summary>
        private void UpdateTransactionType(DataSet dsFinalData, DataTable dtTranTypeConfig, DataTable dtChallanCorrected)
        {
            // Holds the configuration rows chosen for the current change. Every branch that calls
            // UpdateBachHeader assigns it just before the call, so this empty starting table is
            // only ever passed if a branch skips that assignment.
            DataTable dtTranType = new DataTable();
            // Index of the batch-header row that gets the next mode label. Each UpdateBachHeader
            // call receives it by reference. The code then writes ModeOfCorrection into
            // batch-header row z and increments it. If the call leaves z unchanged, three detected
            // changes stamp rows 0, 1 and 2 and leave z at 3, so batch header must have at least
            // as many rows as there are changes.
            int z = 0;
            // The name-based indexers return null for a missing table or column. Reading TableName
            // or ColumnName from that null throws a NullReferenceException, so these lookups make
            // the method fail here, before any row is changed, when the expected schema is absent.
            string batchHeaderFile = dsFinalData.Tables["BatchHeader"].TableName;
            string challanFile = dsFinalData.Tables["ChallanDetails"].TableName;
            string deducteeFile = dsFinalData.Tables["DeducteeDetails"].TableName;
            string tdsDeposited = dsFinalData.Tables[challanFile].Columns["DeducteeTDS"].ColumnName;
            string scDeducted = dsFinalData.Tables[challanFile].Columns["DeducteeSC"].ColumnName;
            string cessDeducted = dsFinalData.Tables[challanFile].Columns["DeducteeCess"].ColumnName;
            string totalTDSDeducted = dsFinalData.Tables[challanFile].Columns["DeducteeTotalTDS"].ColumnName;
            string totalTDSDeposited = dsFinalData.Tables[challanFile].Columns["LastTotalofDepositAmountasperChallan"].ColumnName;
            string totalDepositAmountasperDeducteeannexure = dsFinalData.Tables[challanFile].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;
            string oltasTDS = dsFinalData.Tables[challanFile].Columns["OLTAS_TDS"].ColumnName;
            string oltasSC = dsFinalData.Tables[challanFile].Columns["OLTAS_SC"].ColumnName;
            string oltasCESS = dsFinalData.Tables[challanFile].Columns["OLTAS_CESS"].ColumnName;
            string oltasINT = dsFinalData.Tables[challanFile].Columns["OLTAS_INT"].ColumnName;
            string oltasOTH = dsFinalData.Tables[challanFile].Columns["OLTAS_OTH"].ColumnName;
            string oltasMinorHead = dsFinalData.Tables[challanFile].Columns["MinorHeadofChallan"].ColumnName;
            // Both column names come from the challan table but are also used to index deductee
            // rows and, for eTdsCorrMode, the rows of every table from SalaryDetails onward. Those
            // tables must therefore have columns with exactly these names.
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[challanFile].Columns["eTdsCorrMode"].ColumnName;
            string challanNoColumnName = dsFinalData.Tables[challanFile].Columns["ChallanDetailRecordNumber"].ColumnName;
            string challanUpdationIndicator = dsFinalData.Tables[challanFile].Columns["ChallanUpdationIndicator"].ColumnName;
            // Reads the indicator from the first batch-header row, so that table must have at
            // least one row. Everywhere below it is compared with the string "1": any other text,
            // including "01" or an empty value, chooses the configuration rows whose Deductor flag
            // is "N".
            string batchUpdationIndicator = dsFinalData.Tables[batchHeaderFile].Rows[0]["BatchUpdationIndicator"].ToString();
            // Name of the column that keeps the first label a row had before its code was
            // rewritten. Because it is only filled when empty, a row visited again keeps its
            // original label.
            string sModeOfCorrection = "ModeOfCorrection";

            // CDA is filled in the deductee DELETE and C3 branches with the correction modes of
            // challan rows that share the current challan number. An empty list, together with an
            // indicator of "0", clears the challan's OLTAS fields.
            List<string> CDA = new List<string>();
            // Scratch list reused with two meanings. First it holds the challan numbers of the
            // deductees that belong to the current challan, which decides between the deductee
            // path and the challan-only path. In the C2 branch it is refilled with those
            // deductees' correction modes.
            List<string> cdaDD = new List<string>();
            // Shared across all tables and branches. In the batch-header branch it is passed to
            // UpdateBachHeader while still empty, unless an earlier table in the loop has already
            // set it.
            string modeOfCorrection = string.Empty;

            // Columns.Add with only a name creates a string column. It must exist before any
            // batch-header row is written through the ModeOfCorrection index below; otherwise that
            // write throws an ArgumentException.
            if (!dsFinalData.Tables[batchHeaderFile].Columns.Contains(sModeOfCorrection)) dsFinalData.Tables[batchHeaderFile].Columns.Add(sModeOfCorrection);

            // Tables are visited in data-set order, starting at index 1, so the table at position
            // 0 is never matched by the switch below. The order matters because the batch-header
            // branch may consume z before the challan and salary branches do.
            for (int j = 1; j < dsFinalData.Tables.Count; j++)
            {
                // Upper-casing the name makes the match ignore case. Tables with other names fall
                // through without action. Deductee rows have no case of their own and are only
                // reached through the challan branch.
                switch (dsFinalData.Tables[j].TableName.ToUpper())
                {
                    case "BATCHHEADER":
                        // With more than four tables, correction is refused only when there are no
                        // salary rows (or no SalaryDetails table) and the indicator is not "1".
                        // With four or fewer tables, any indicator other than "1" is refused. For
                        // example, three tables with indicator "0" throw at once.
                        if (dsFinalData.Tables.Count > 4)
                        {
                            if ((dsFinalData.Tables["SalaryDetails"] == null || dsFinalData.Tables["SalaryDetails"].Rows.Count == 0) && batchUpdationIndicator != "1")
                                throw new Exception("Correction can not be carried out,because no changes has been done..!");

                            if (batchUpdationIndicator == "1")
                            {
                                // Selects configuration rows that flag only the deductor change
                                // and no challan, deductee or salary change. CopyToDataTable
                                // throws an InvalidOperationException when no row matches, so the
                                // configuration must contain such a row. Field<string> requires
                                // the flag columns to hold strings; a DBNull gives null, which
                                // fails every comparison.
                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("SD_PANU") == "N").CopyToDataTable();
                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);
                                // The increment follows the call, so the next change is recorded
                                // against the following batch-header row. This branch does not
                                // stamp ModeOfCorrection on the header row.
                                z++;
                            }
                        }
                        else
                        {
                            if (batchUpdationIndicator == "1")
                            {
                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("SD_PANU") == "N").CopyToDataTable();
                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);
                                z++;
                            }
                            else
                                throw new Exception("Correction can not be carried out,because no changes has been done..!");
                        }
                        break;

                    case "CHALLANDETAILS":
                        // Both columns are added before any row is touched. Every challan and
                        // deductee branch below reads or writes ModeOfCorrection, and indexing a
                        // missing column throws.
                        if (!dsFinalData.Tables[challanFile].Columns.Contains(sModeOfCorrection)) dsFinalData.Tables[challanFile].Columns.Add(sModeOfCorrection);
                        if (!dsFinalData.Tables[deducteeFile].Columns.Contains(sModeOfCorrection)) dsFinalData.Tables[deducteeFile].Columns.Add(sModeOfCorrection);

                        // Remembers the previous challan number so that rows repeating it back to
                        // back are skipped. Only adjacent repeats are skipped: numbers 10, 10, 11,
                        // 10 are handled as 10, 11, 10, so the last 10 runs through all branches
                        // again and sees codes already rewritten. An empty number leaves this
                        // value empty, so the next row is always processed.
                        string tmpG3ChallanNO = "";
                        foreach (DataRow rowOfChallan in dsFinalData.Tables[challanFile].Rows)
                        {
                            if (tmpG3ChallanNO == "")
                                tmpG3ChallanNO = rowOfChallan[challanNoColumnName].ToString();
                            else
                            {
                                if (tmpG3ChallanNO == rowOfChallan[challanNoColumnName].ToString())
                                    continue;
                                tmpG3ChallanNO = rowOfChallan[challanNoColumnName].ToString();
                            }
                            // Lists the challan numbers of the deductee rows whose number equals
                            // this challan's. Only its count is used at this point: one or more
                            // deductees send the challan down the deductee path; none sends it
                            // down the challan-only path further below.
                            cdaDD = (dsFinalData.Tables[deducteeFile].AsEnumerable().Where(row => row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()).Select(row => row.Field<string>(challanNoColumnName))).ToList();

                            if (cdaDD.Count > 0)
                            {
                                // Scans every deductee row for each distinct challan and acts only
                                // on those with the same number. The work grows with challans
                                // times deductees, and the deductees of one challan are handled in
                                // table order.
                                foreach (DataRow rowOfDeductee in dsFinalData.Tables[deducteeFile].Rows)
                                {
                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString())
                                    {
                                        // The challan's code is read again for each deductee.
                                        // Earlier deductees of the same challan may already have
                                        // rewritten it. Example: a MODIFY challan with two MODIFY
                                        // deductees. The first takes the MODIFY case and sets the
                                        // challan to C3. The second then takes the C3 case, so
                                        // only the first adds a batch-header entry.
                                        switch (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                        {
                                            case "MODIFY":
                                                // Collects number and mode for every deductee of
                                                // this challan. Only the count is used, as a test
                                                // that the challan has deductees before a header
                                                // entry is added for the pair.
                                                var query5 = dsFinalData.Tables[deducteeFile].AsEnumerable().Where(row => row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()).Select(row => new
                                                {
                                                    ChallanDetails = row.Field<string>(challanNoColumnName),
                                                    DeducteeDetails = row.Field<string>(eTDSCorrectionModeColumnName)
                                                });
                                                if (query5.Count() > 0)
                                                {
                                                    // A header entry is added only when the deductee
                                                    // carries the same mode as the challan. A MODIFY
                                                    // challan with a DELETE deductee adds no entry here,
                                                    // although the code rewrite further below still runs
                                                    // for it.
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                    {
                                                        dtTranType = null;

                                                        // In every case here CD_M is "Y" and CD_A is "N".
                                                        // Exactly one deductee flag follows the deductee's
                                                        // mode: DD_A for ADD, DD_M for MODIFY, DD_PANU for
                                                        // PAN_UPDATE, DD_D for DELETE. Deductor is "Y" only
                                                        // when the batch indicator is "1".
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "ADD":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                // The header row is labelled with the deductee's
                                                                // mode text before the rewrite below replaces it
                                                                // with "C3". This is why that rewrite must come
                                                                // after this write, or the header would show the
                                                                // code instead of the original mode.
                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;

                                                            case "MODIFY":
                                                                // Worked case: indicator "1", challan and deductee
                                                                // both MODIFY. Rows with CD_M = Y, DD_M = Y,
                                                                // Deductor = Y and every other flag N are passed on,
                                                                // and the current batch-header row gets "MODIFY".
                                                                // With indicator "0" the same filter runs with
                                                                // Deductor = N.
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;

                                                            case "PAN_UPDATE":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;

                                                            case "DELETE":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Runs when no deductee of this challan is found. It
                                                    // adds a challan-only modify entry, with CD_M = Y
                                                    // and no deductee flags, and labels the header row
                                                    // with the challan's own mode.
                                                    if (batchUpdationIndicator == "1")
                                                        dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                    else
                                                        dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                    modeOfCorrection = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                    UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                    dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                    z++;
                                                }

                                                // query4 selects rows of dtChallanCorrected whose
                                                // second column holds this challan number. The
                                                // lookup depends on column position, not name, so
                                                // reordering that table's columns changes the match.
                                                // tCount starts at 0 for each deductee.
                                                int tCount = 0;
                                                string tmpDtChallanCorrected = dtChallanCorrected.TableName;
                                                string columnChallanNumber = dtChallanCorrected.Columns[1].ColumnName;
                                                IEnumerable<DataRow> query4 = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString());
                                                // Switches on the deductee's mode, which the header
                                                // step above leaves unchanged. A MODIFY challan can
                                                // therefore carry ADD, PAN_UPDATE or DELETE
                                                // deductees, each rewritten differently below.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "MODIFY":
                                                        // Fills the label only when it is empty, so the
                                                        // first mode a challan or deductee had survives the
                                                        // later visits that find it already rewritten.
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // Counts corrected-challan rows with this number
                                                        // whose ChallanType equals the challan's mode in
                                                        // upper case, here still "MODIFY". The comparison is
                                                        // case-sensitive on the ChallanType side, so only
                                                        // upper-case values match. When query4 is empty,
                                                        // tCount stays 0.
                                                        if (query4.Count() > 0) tCount = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                        if (tCount > 0)
                                                        {
                                                            // Both outcomes turn challan and deductee into C3
                                                            // and set the deductee Mode to "U". A match in the
                                                            // corrected-challan table adds only one thing: it
                                                            // sets the challan's updation indicator to "1".
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        break;

                                                    // A deductee already coded C3, from an earlier run
                                                    // or an earlier visit, is treated exactly like a
                                                    // modified one. The challan's code is still the one
                                                    // that sent control into this branch.
                                                    case "C3":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        if (query4.Count() > 0) tCount = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                        if (tCount > 0)
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        break;

                                                    case "ADD":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // Lists the modes of the other deductees with this
                                                        // challan number. A header entry with DD_A = Y and
                                                        // CD_M = N is added only when that list is empty.
                                                        List<string> cdaAdd = (from row in dsFinalData.Tables[deducteeFile].AsEnumerable()
                                                                               where row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString() && row != rowOfDeductee
                                                                               select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        if (cdaAdd.Count() == 0)
                                                        {
                                                            if (batchUpdationIndicator == "1")
                                                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                            else
                                                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                            modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                            dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            z++;
                                                        }
                                                        // The lookup runs before the challan is rewritten,
                                                        // so ChallanType is compared with the challan's
                                                        // current mode. The deductee then gets Mode "A", not
                                                        // the "U" used for modifications.
                                                        if (query4.Count() > 0) tCount = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                        if (tCount > 0)
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "A";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "A";
                                                        }
                                                        break;

                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // With no deductee modes listed, the challan becomes
                                                        // C2 and a PAN-update header entry is added.
                                                        // Otherwise the challan becomes C3. In both cases
                                                        // the deductee becomes C5 and its Mode is emptied.
                                                        List<string> cdaPan = (from row in dsFinalData.Tables[deducteeFile].AsEnumerable()
                                                                               where row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString() && row != rowOfDeductee
                                                                               select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        if (cdaPan.Count() == 0)
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C2";
                                                            if (batchUpdationIndicator == "1")
                                                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                            else
                                                                dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                            modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                            // Reads the deductee's mode while it is still
                                                            // PAN_UPDATE, just before it is set to C5, so the
                                                            // header label keeps the original mode.
                                                            dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            z++;

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";
                                                        }
                                                        // This lookup runs after the challan's code was
                                                        // rewritten, so ChallanType is compared with "C2" or
                                                        // "C3", not with "MODIFY" as in the cases above. A
                                                        // match only sets the updation indicator.
                                                        if (query4.Count() > 0)
                                                        {
                                                            tCount = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                            if (tCount > 0) rowOfChallan[challanUpdationIndicator] = "1";
                                                        }
                                                        break;

                                                    // A deleted deductee under a modified challan makes
                                                    // both C3 with Mode "U". The later lookup therefore
                                                    // compares ChallanType with "C3".
                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "U";
                                                        if (query4.Count() > 0)
                                                        {
                                                            tCount = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                            if (tCount > 0) rowOfChallan[challanUpdationIndicator] = "1";
                                                        }
                                                        break;
                                                }
                                                break;

                                            // Reached when an earlier deductee of the same challan
                                            // has already set it to C3. No header entry is added
                                            // here. Only codes, labels, Mode and the updation
                                            // indicator change.
                                            case "C3":
                                                int CountDel = 0;
                                                string tmpDtChallanCorrectedDel = dtChallanCorrected.TableName;
                                                string columnChallanNumber1 = dtChallanCorrected.Columns[1].ColumnName;
                                                // The same positional lookup on the second column of
                                                // dtChallanCorrected as above. CountDel starts at 0
                                                // for each deductee.
                                                IEnumerable<DataRow> query1 = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber1) == rowOfChallan[challanNoColumnName].ToString());
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "MODIFY":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // The challan is already C3 here, so a match needs a
                                                        // ChallanType of "C3" for this challan number.
                                                        if (query1.Count() > 0) CountDel = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber1) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                        if (CountDel > 0)
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        break;

                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";

                                                        // Copies the number into a local so the query
                                                        // compares against a fixed string. CDA then holds
                                                        // the correction modes of every other challan row
                                                        // carrying that number.
                                                        string challanNo = rowOfChallan[challanNoColumnName].ToString();
                                                        CDA =
                                                            (from row in dsFinalData.Tables[challanFile].AsEnumerable()
                                                             where row.Field<string>(challanNoColumnName) == challanNo && row != rowOfChallan
                                                             select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        if (CDA.Count() == 0)
                                                        {
                                                            // The OLTAS amounts and minor head are blanked only
                                                            // when CDA is empty and the challan's updation
                                                            // indicator is still "0". An indicator of "1", set
                                                            // by an earlier match in dtChallanCorrected, keeps
                                                            // those values.
                                                            if (rowOfChallan[challanUpdationIndicator].ToString() == "0")
                                                            {
                                                                rowOfChallan[oltasTDS] = "";
                                                                rowOfChallan[oltasSC] = "";
                                                                rowOfChallan[oltasCESS] = "";
                                                                rowOfChallan[oltasINT] = "";
                                                                rowOfChallan[oltasOTH] = "";
                                                                rowOfChallan[oltasMinorHead] = "";
                                                            }
                                                        }
                                                        // Mode "U" is set whether or not the OLTAS fields
                                                        // were cleared.
                                                        rowOfDeductee["Mode"] = "U";
                                                        break;

                                                    case "ADD":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        // An added deductee under a challan already coded C3
                                                        // gets Mode "A". The lookup that follows compares
                                                        // ChallanType with "C3", because the challan was
                                                        // rewritten first.
                                                        rowOfDeductee["Mode"] = "A";
                                                        if (query1.Count() > 0)
                                                        {
                                                            CountDel = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber1) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                            if (CountDel > 0) rowOfChallan[challanUpdationIndicator] = "1";
                                                        }
                                                        break;
                                                }
                                                break;

                                            case "PAN_UPDATE":
                                                // Same count-only test as for modified challans. A
                                                // header entry is added only when the deductee's
                                                // mode equals the challan's, both PAN_UPDATE.
                                                var query6 = dsFinalData.Tables[deducteeFile].AsEnumerable().Where(row => row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()).Select(row => new
                                                {
                                                    ChallanDetails = row.Field<string>(challanNoColumnName),
                                                    DeducteeDetails = row.Field<string>(eTDSCorrectionModeColumnName)
                                                });
                                                if (query6.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                    {
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "PAN_UPDATE":
                                                                // Unlike the PAN_UPDATE entry under a modified
                                                                // challan, CD_M is "N" here, so the entry flags only
                                                                // the deductee PAN change plus the Deductor flag set
                                                                // by the indicator.
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;
                                                        }
                                                    }
                                                }

                                                // Both rows become C5 and Mode is left untouched.
                                                // The challan is now C5, so the next deductee of
                                                // this challan reaches the C5 case of the outer
                                                // switch and adds no further header entry.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                        break;

                                                    // Covers a deductee that an earlier step already set
                                                    // to C5 while the challan still reads PAN_UPDATE.
                                                    // The result is the same as for a PAN_UPDATE
                                                    // deductee.
                                                    case "C5":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                        break;
                                                }
                                                break;

                                            case "C5":
                                                // Only PAN_UPDATE deductees are rewritten under a C5
                                                // challan. Deductees with any other mode keep their
                                                // code and label unchanged.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                        break;
                                                }
                                                break;

                                            case "DELETE":
                                                // Same count-only deductee test as the other outer
                                                // cases. A DELETE deductee under a DELETE challan
                                                // adds an entry flagged only DD_D, plus the Deductor
                                                // flag.
                                                var query7 = dsFinalData.Tables[deducteeFile].AsEnumerable().Where(row => row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()).Select(row => new
                                                {
                                                    ChallanDetails = row.Field<string>(challanNoColumnName),
                                                    DeducteeDetails = row.Field<string>(eTDSCorrectionModeColumnName)
                                                });
                                                if (query7.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                    {
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "DELETE":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;
                                                        }
                                                    }

                                                    else if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && ((rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == "C3" && rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE") || (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" && rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "C3")))
                                                    {
                                                        // Runs when the challan still reads DELETE but this
                                                        // deductee was already rewritten to C3. The entry
                                                        // uses the same DD_D flags in both cases; for a C3
                                                        // deductee the header label becomes "C3".
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "DELETE":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;
                                                            case "C3":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;

                                                                break;
                                                        }
                                                    }
                                                }

                                                // Both rows are set to C3 before the CDA lookup. The
                                                // OLTAS clearing then depends only on CDA being
                                                // empty and the updation indicator being "0".
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";

                                                        string challanNo = rowOfChallan[challanNoColumnName].ToString();
                                                        CDA =
                                                            (from row in dsFinalData.Tables[challanFile].AsEnumerable()
                                                             where row.Field<string>(challanNoColumnName) == challanNo && row != rowOfChallan
                                                             select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        if (CDA.Count() == 0)
                                                        {
                                                            if (rowOfChallan[challanUpdationIndicator].ToString() == "0")
                                                            {
                                                                rowOfChallan[oltasTDS] = "";
                                                                rowOfChallan[oltasSC] = "";
                                                                rowOfChallan[oltasCESS] = "";
                                                                rowOfChallan[oltasINT] = "";
                                                                rowOfChallan[oltasOTH] = "";
                                                                rowOfChallan[oltasMinorHead] = "";
                                                            }
                                                        }
                                                        // Deleted deductees always end with Mode "U",
                                                        // whether or not the challan's OLTAS fields were
                                                        // blanked.
                                                        rowOfDeductee["Mode"] = "U";

                                                        break;
                                                    // A deductee already coded C3 gets the same code
                                                    // rewrite and OLTAS check. It is kept apart from
                                                    // DELETE because its Mode is set by the test that
                                                    // follows instead of being forced to "U".
                                                    case "C3":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";

                                                        string challanNo1 = rowOfChallan[challanNoColumnName].ToString();
                                                        CDA =
                                                            (from row in dsFinalData.Tables[challanFile].AsEnumerable()
                                                             where row.Field<string>(challanNoColumnName) == challanNo1 && row != rowOfChallan
                                                             select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        if (CDA.Count() == 0)
                                                        {
                                                            if (rowOfChallan[challanUpdationIndicator].ToString() == "0")
                                                            {
                                                                rowOfChallan[oltasTDS] = "";
                                                                rowOfChallan[oltasSC] = "";
                                                                rowOfChallan[oltasCESS] = "";
                                                                rowOfChallan[oltasINT] = "";
                                                                rowOfChallan[oltasOTH] = "";
                                                                rowOfChallan[oltasMinorHead] = "";
                                                            }
                                                        }

                                                        if (deducteeFile == dsFinalData.Tables["DeducteeDetails"].TableName)
                                                        {
                                                            if (rowOfDeductee[sModeOfCorrection].ToString().ToUpper() == "ADD")
                                                            {
                                                                rowOfDeductee["Mode"] = "A";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            rowOfDeductee["Mode"] = "U";
                                                        }
                                                        break;
                                                }

                                                break;

                                            case "C2":
                                                // A C2 challan was set by an earlier PAN_UPDATE
                                                // deductee that had no other deductee modes. Only
                                                // further PAN_UPDATE deductees are handled; any
                                                // other deductee is left unchanged.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // cdaDD is reused to hold this challan's deductee
                                                        // modes instead of challan numbers.
                                                        cdaDD = (from row in dsFinalData.Tables[deducteeFile].AsEnumerable()
                                                                 where row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()
                                                                 select row.Field<string>(eTDSCorrectionModeColumnName)).ToList();
                                                        // Worked case: the first PAN_UPDATE deductee was set
                                                        // to C5, so this list contains "C5" and the challan
                                                        // stays C2. If a deductee with, say, code C3 were
                                                        // listed and no C5, the challan would become C3.
                                                        // Either way the updation indicator becomes "1".
                                                        if (cdaDD.Count() == 0 || cdaDD.Contains("C5"))
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C2";
                                                            rowOfChallan[challanUpdationIndicator] = "1";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";
                                                        }
                                                        break;
                                                }

                                                break;

                                            case "ADD":
                                                // Collects this challan's deductees for a count
                                                // test. Unlike the MODIFY, PAN_UPDATE and DELETE
                                                // cases, the check below compares only challan
                                                // numbers, not modes.
                                                var query10 = dsFinalData.Tables[deducteeFile].AsEnumerable().Where(row => row.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()).Select(row => new
                                                {
                                                    ChallanDetails = row.Field<string>(challanNoColumnName),
                                                    DeducteeDetails = row.Field<string>(eTDSCorrectionModeColumnName)
                                                });
                                                if (query10.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString())
                                                    {
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            // An added challan with an added deductee adds an
                                                            // entry with DD_A = Y and CD_A = N. The header label
                                                            // is the deductee's mode.
                                                            case "ADD":
                                                                if (batchUpdationIndicator == "1")
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();
                                                                modeOfCorrection = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                                                dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                z++;
                                                                break;
                                                        }

                                                        // Stores the challan's label the first time it is
                                                        // seen.
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString()))
                                                        {
                                                            rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        }
                                                    }
                                                }

                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "ADD":
                                                        // Here the challan's label is copied from the
                                                        // deductee's mode, not from the challan's own, so an
                                                        // ADD challan whose first deductee is ADD is
                                                        // labelled "ADD".
                                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[sModeOfCorrection].ToString())) rowOfDeductee[sModeOfCorrection] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        int countAdd = 0;
                                                        string tmpDtChallanCorrectedAdd = dtChallanCorrected.TableName;
                                                        string columnChallanNumber2 = dtChallanCorrected.Columns[1].ColumnName;
                                                        IEnumerable<DataRow> query2 = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber2) == rowOfChallan[challanNoColumnName].ToString());
                                                        // The lookup runs before the challan is rewritten,
                                                        // so ChallanType must equal "ADD" for a match. A
                                                        // match sets the updation indicator to "1" below.
                                                        if (query2.Count() > 0) countAdd = dtChallanCorrected.AsEnumerable().Where(dr => dr.Field<string>(columnChallanNumber2) == rowOfChallan[challanNoColumnName].ToString() && dr.Field<string>("ChallanType") == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper()).Count();
                                                        if (countAdd > 0)
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicator] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "A";
                                                        }
                                                        else
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee["Mode"] = "A";
                                                        }

                                                        // This check runs after the indicator may have been
                                                        // set. Example: with no matching corrected-challan
                                                        // row and an indicator of "0", the OLTAS amounts and
                                                        // minor head are blanked. With a match, the
                                                        // indicator is now "1" and they are kept.
                                                        if (rowOfChallan[challanUpdationIndicator].ToString() == "0")
                                                        {
                                                            rowOfChallan[oltasTDS] = "";
                                                            rowOfChallan[oltasSC] = "";
                                                            rowOfChallan[oltasCESS] = "";
                                                            rowOfChallan[oltasINT] = "";
                                                            rowOfChallan[oltasOTH] = "";
                                                            rowOfChallan[oltasMinorHead] = "";
                                                        }
                                                        break;
                                                }

                                                break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Handles challans without deductees. Only ADD and MODIFY change
                                // anything here; other codes, including already converted ones,
                                // are left alone and add no header entry.
                                switch (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                {
                                    case "ADD":
                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        // An added challan without deductees becomes C9. The first
                                        // label is kept in ModeOfCorrection.
                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C9";

                                        // With an indicator of "0", the deducted amounts and the
                                        // annexure total are set to the text "0.00" and the last
                                        // deposit total is emptied, so those columns must accept
                                        // strings. An indicator of "1" keeps the amounts as
                                        // entered.
                                        if (rowOfChallan[challanUpdationIndicator].ToString() == "0")
                                        {
                                            rowOfChallan[tdsDeposited] = "0.00";
                                            rowOfChallan[scDeducted] = "0.00";
                                            rowOfChallan[cessDeducted] = "0.00";
                                            rowOfChallan[totalTDSDeducted] = "0.00";
                                            rowOfChallan[totalTDSDeposited] = "";
                                            rowOfChallan[totalDepositAmountasperDeducteeannexure] = "0.00";
                                        }

                                        // The entry flags CD_A = Y and no deductee or salary
                                        // change. Deductor again follows the batch indicator.
                                        if (batchUpdationIndicator == "1")
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "Y" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                        else
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "Y" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                        // The mode is read after the rewrite, so the header label
                                        // is "C9", not "ADD". This differs from the deductee
                                        // branches, which label the header before rewriting.
                                        modeOfCorrection = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                        dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        z++;
                                        break;

                                    case "MODIFY":
                                        if (string.IsNullOrEmpty(rowOfChallan[sModeOfCorrection].ToString())) rowOfChallan[sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        // A modified challan without deductees becomes C2 and adds
                                        // an entry with CD_M = Y only. Because the mode is read
                                        // after this rewrite, the header label is "C2".
                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C2";

                                        if (batchUpdationIndicator == "1")
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                        else
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                        modeOfCorrection = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);

                                        dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        z++;
                                        break;
                                }
                            }
                        }

                        break;
                    case "SALARYDETAILS":
                        // Salary rows are handled only when SalaryDetails holds at least one row.
                        string salaryFile = dsFinalData.Tables["SalaryDetails"].TableName;
                        if (dsFinalData.Tables[salaryFile].Rows.Count < 1)
                        {
                            // Inside a switch nested in a for loop, continue skips the rest of
                            // this switch and moves on to the next table.
                            continue;
                        }
                        // Every table from SalaryDetails to the end of the data set is treated
                        // like salary data. Each of those tables must have the eTdsCorrMode
                        // column. A later table whose name also matches a case is visited a second
                        // time by the outer loop.
                        for (int r = dsFinalData.Tables.IndexOf(salaryFile); r < dsFinalData.Tables.Count; r++)
                        {
                            if (!dsFinalData.Tables[r].Columns.Contains(sModeOfCorrection)) dsFinalData.Tables[r].Columns.Add(sModeOfCorrection);

                            foreach (DataRow row in dsFinalData.Tables[r].Rows)
                            {
                                // The mode is captured before the row is rewritten, so the header
                                // label below is the original ADD, DELETE or PAN_UPDATE text, not
                                // the new code.
                                modeOfCorrection = row[eTDSCorrectionModeColumnName].ToString();
                                // Only ADD, DELETE and PAN_UPDATE rows are rewritten. Rows already
                                // coded C4 or C5, or with any other mode, add no header entry, so
                                // running this again on converted data leaves the header alone.
                                switch (modeOfCorrection.ToUpper())
                                {
                                    case "ADD":
                                        if (string.IsNullOrEmpty(row[sModeOfCorrection].ToString())) row[sModeOfCorrection] = row[eTDSCorrectionModeColumnName].ToString();
                                        row[eTDSCorrectionModeColumnName] = "C4";

                                        // The filter sets SD and Deductor and leaves SD_PANU
                                        // unchecked, so configuration rows with either SD_PANU
                                        // value qualify and more than one row may be passed to
                                        // UpdateBachHeader.
                                        if (batchUpdationIndicator == "1")
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N")
                                         .CopyToDataTable();
                                        else
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N")
                                         .CopyToDataTable();
                                        UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);
                                        dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = modeOfCorrection.ToString();
                                        z++;
                                        break;

                                    case "DELETE":
                                        if (string.IsNullOrEmpty(row[sModeOfCorrection].ToString())) row[sModeOfCorrection] = row[eTDSCorrectionModeColumnName].ToString();
                                        row[eTDSCorrectionModeColumnName] = "C4";

                                        // Only rows of SalaryDetails itself get Mode "D", which
                                        // requires a Mode column there. Rows of later tables are
                                        // recoded to C4 without a Mode change.
                                        if (dsFinalData.Tables[r].TableName == salaryFile)
                                            row["Mode"] = "D";

                                        if (batchUpdationIndicator == "1")
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N")
                                         .CopyToDataTable();
                                        else
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N")
                                         .CopyToDataTable();

                                        UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);
                                        dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = modeOfCorrection.ToString();
                                        z++;
                                        break;

                                    case "PAN_UPDATE":
                                        if (string.IsNullOrEmpty(row[sModeOfCorrection].ToString())) row[sModeOfCorrection] = row[eTDSCorrectionModeColumnName].ToString();
                                        // A salary PAN change becomes C5. The entry sets SD = N
                                        // and SD_PANU = Y, keeping it apart from the add and
                                        // delete entries, which set SD = Y.
                                        row[eTDSCorrectionModeColumnName] = "C5";

                                        if (batchUpdationIndicator == "1")
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "N" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD_PANU") == "Y")
                                         .CopyToDataTable();
                                        else
                                            dtTranType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "N" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD_PANU") == "Y")
                                         .CopyToDataTable();
                                        UpdateBachHeader(dsFinalData, dtTranType, modeOfCorrection, ref z);
                                        dsFinalData.Tables[batchHeaderFile].Rows[z][sModeOfCorrection] = modeOfCorrection.ToString();
                                        z++;
                                        break;
                                }
                            }
                        }

                        break;
                }
            }
        }
    }
}
