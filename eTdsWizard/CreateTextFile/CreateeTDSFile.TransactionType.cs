/*
 * Rewrites the correction mode of changed challan, deductee and salary rows into short codes. For
 * each change that needs one, it has UpdateBachHeader add a batch-header row built from the
 * matching row of the transaction-type config. A switch on each table's name routes control: the
 * batch-header case decides whether a correction may run, the challan case pairs challan rows with
 * deductee rows, and the salary case walks the salary table and every table after it. The counter
 * i, the chosen config table and ModeType are shared by all branches. Rows are changed in place,
 * so later passes may meet a code where an earlier pass met a word.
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
        /// Maps each changed record to correction codes and appends one batch-header row per change
        /// through UpdateBachHeader. Tables are visited in DataSet order from index 1, so table 0
        /// is never matched by the switch below. Within each table, rows are rewritten in place.
        /// The original mode word ("Add", "Modify", "Delete", "PAN_Update") is replaced by a code
        /// ("C2", "C3", "C4", "C5", "C9"). The first mode word seen is kept in the ModeOfCorrection
        /// column.
        /// </summary>
        private void UpdateTransactionType(DataSet dsFinalData, DataTable dtTranTypeConfig, DataTable dtChallanCorrected)
        {
            // Holds the config rows chosen for the change being recorded and is handed to
            // UpdateBachHeader. Each existing call has its own lookup just before it in the same
            // branch, and a new call needs one too. Otherwise it would receive the rows picked for
            // an earlier, unrelated change. Each lookup goes through CopyToDataTable, so this
            // becomes a new table rather than a view of dtTranTypeConfig.
            DataTable dtTablechallanType = new DataTable();
            // Index of the batch-header row being filled. UpdateBachHeader takes it by ref, and
            // the caller then writes ModeOfCorrection into Rows[i] before stepping i by one. So
            // every call must leave a row at index i, or the write after it throws.
            int i = 0;
            // The indexer returns null for a missing table, so reading TableName fails at once if
            // the BatchHeader, ChallanDetails or DeducteeDetails table is absent. All three table
            // names and all column names below are resolved before the loop. A missing table or
            // column therefore stops the method before any row is rewritten or any header row is
            // added.
            string BathcHeaderTableName = dsFinalData.Tables["BatchHeader"].TableName;
            string ChallanTableName = dsFinalData.Tables["ChallanDetails"].TableName;
            string DeducteeTableName = dsFinalData.Tables["DeducteeDetails"].TableName;

            // Every challan column is resolved here through the column indexer, which returns null
            // for an unknown name, so a challan table lacking one of them fails in this block. The
            // four deductee totals resolved here are written only in the branch for an added
            // challan that has no deductee rows.
            string DeducteeTDSCol = dsFinalData.Tables[ChallanTableName].Columns["DeducteeTDS"].ColumnName;
            string DeducteeSCCol = dsFinalData.Tables[ChallanTableName].Columns["DeducteeSC"].ColumnName;
            string DeducteeCessCol = dsFinalData.Tables[ChallanTableName].Columns["DeducteeCess"].ColumnName;
            string DeducteeTotalTDSCol = dsFinalData.Tables[ChallanTableName].Columns["DeducteeTotalTDS"].ColumnName;
            // The balance column is blanked and the deposit column set to "0.00" in that same
            // no-deductee branch. No other path reads or writes either column, so on every other
            // challan row their values pass through unchanged.
            string TDSBalance = dsFinalData.Tables[ChallanTableName].Columns["LastTotalofDepositAmountasperChallan"].ColumnName;
            string TDSDeposited = dsFinalData.Tables[ChallanTableName].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;

            // These five amount columns and the minor head form one group that is always cleared
            // together. It is cleared on the delete paths under a "C3" or "Delete" challan and
            // when an added challan with deductees is coded, each time only while
            // ChallanUpdationIndicator reads "0". A deletion under a "Modify" challan leaves the
            // group alone.
            string OLTASTDS = dsFinalData.Tables[ChallanTableName].Columns["OLTAS_TDS"].ColumnName;
            string OLTASSC = dsFinalData.Tables[ChallanTableName].Columns["OLTAS_SC"].ColumnName;
            string OLTASCESS = dsFinalData.Tables[ChallanTableName].Columns["OLTAS_CESS"].ColumnName;
            string OLTASINT = dsFinalData.Tables[ChallanTableName].Columns["OLTAS_INT"].ColumnName;
            string OLTASOTH = dsFinalData.Tables[ChallanTableName].Columns["OLTAS_OTH"].ColumnName;
            string OLTASMR = dsFinalData.Tables[ChallanTableName].Columns["MinorHeadofChallan"].ColumnName;

            // Only the name is taken from the challan table. It is then used to index deductee
            // rows, salary rows and rows of every table after the salary table. Each of those
            // tables therefore needs a column with exactly this name, holding the mode word as a
            // string.
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[ChallanTableName].Columns["eTdsCorrMode"].ColumnName;
            // The same column name links deductees to challans: a deductee belongs to a challan
            // when both rows hold equal strings in this column. The deductee side is read with
            // Field<string>, which throws on a column of another type, so the deductee column must
            // be typed as string.
            string challanNoColumnName = dsFinalData.Tables[ChallanTableName].Columns["ChallanDetailRecordNumber"].ColumnName;
            // This indicator is compared only against "0", before fields are blanked, and is
            // written only as "1". Any other stored value, an empty one included, therefore counts
            // as "not 0" and keeps the OLTAS group and deductee totals.
            string challanUpdationIndicatorColumnName = dsFinalData.Tables[ChallanTableName].Columns["ChallanUpdationIndicator"].ColumnName;
            // Requires at least one BatchHeader row. The value is read once, and "1" selects the
            // config rows whose Deductor flag is "Y" in every lookup below.
            string batchUpdation = dsFinalData.Tables[BathcHeaderTableName].Rows[0]["BatchUpdationIndicator"].ToString();
            // Header rows get this column written directly after each UpdateBachHeader call.
            // Challan, deductee and salary rows get it only through the IsNullOrEmpty guards, so
            // on those rows it keeps the first word seen. For example, it stays "Modify" while the
            // mode column itself moves on to "C3".
            string modeOfModification = "ModeOfCorrection";
            // This list is shared by the deductee-add check and the PAN-update check under a "C2"
            // challan. Each use replaces the list before reading its count, so no content carries
            // over from one use to the next.
            List<string> lstToCheckCorrectionMode = new List<string>();
            // Starts empty and is reassigned just before each UpdateBachHeader call that uses it,
            // and for every salary row read. The batch-header case passes it without setting it,
            // so whatever an earlier table's pass left here goes into the deductor-only row.
            string ModeType = string.Empty;
            // Added with no type, so the column holds strings. Every later ModeOfCorrection test
            // reads it through ToString and IsNullOrEmpty, which treat DBNull and "" alike.
            if (!dsFinalData.Tables[BathcHeaderTableName].Columns.Contains(modeOfModification))
                dsFinalData.Tables[BathcHeaderTableName].Columns.Add(modeOfModification);

            // Starts at 1, so the first table is never processed even if its name matches a case.
            // The table order in the DataSet decides the order of the batch-header rows produced.
            for (int tableIndex = 1; tableIndex < dsFinalData.Tables.Count; tableIndex++)
            {
                // Table names are upper-cased, so the match ignores casing. Names outside the
                // three cases fall through with no action, the deductee table's name included.
                // Deductee rows are therefore handled only from inside the challan case.
                switch (dsFinalData.Tables[tableIndex].TableName.ToUpper())
                {
                    // The position of the batch-header table among the tables matters. Header rows
                    // are filled in visiting order, so a challan table placed before it puts its
                    // rows ahead of the deductor-only row. At index 0 this case never runs, and
                    // the no-changes check is skipped with it.
                    case "BATCHHEADER":
                        // With more than four tables, the salary table decides whether anything
                        // changed. When it is absent or empty and the batch itself is not flagged,
                        // there is nothing to correct and the build stops. The DataSet string
                        // indexer returns null for a missing name, which is why the null test
                        // comes first.
                        if (dsFinalData.Tables.Count > 4)
                        {
                            if ((dsFinalData.Tables["SalaryDetails"] == null || dsFinalData.Tables["SalaryDetails"].Rows.Count == 0) && batchUpdation != "1")
                                throw new Exception("Correction can not be carried out,because no changes has been done..!");
                            // Example: five tables, an empty salary table and batchUpdation "1".
                            // The throw above is not taken because the batch is flagged. The
                            // lookup below picks the deductor-only config row, UpdateBachHeader
                            // fills the header row at index i, and i is then stepped past it for
                            // the next change.
                            if (batchUpdation == "1")
                            {
                                // CopyToDataTable throws when the filter matches no row.
                                // dtTranTypeConfig must hold exactly the flag combination asked
                                // for here: deductor only, every other flag "N". The same holds
                                // for every lookup in this method.
                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("SD_PANU") == "N").CopyToDataTable();
                                // ModeType is passed as it stands. It is empty when no earlier
                                // table has set it. When a challan or salary table was visited
                                // first, it holds the last word or code that pass read.
                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                // The header row for a deductor-only change has no
                                // ModeOfCorrection written, because ModeType is still empty at
                                // this point.
                                i = i + 1;
                            }
                        }
                        else
                        {
                            // With four tables or fewer, only a batch-level change can justify a
                            // correction. Anything else is rejected with the same message as
                            // above.
                            if (batchUpdation == "1")
                            {
                                // The same deductor-only lookup as in the other branch. With four
                                // tables or fewer, this row is the only header row this case can
                                // add, and without the batch flag the method stops here.
                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("SD_PANU") == "N").CopyToDataTable();
                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                i = i + 1;
                            }
                            else
                                throw new Exception("Correction can not be carried out,because no changes has been done..!");
                        }
                        break;
                    #region
                    // For each challan row, either every deductee row sharing its record number is
                    // matched against it, or, when there is none, the challan alone is coded. Each
                    // pass rewrites modes that later passes read. So the order of challan and
                    // deductee rows decides which pair adds a header row and which pair meets
                    // codes instead of words.
                    case "CHALLANDETAILS":

                        // Added lazily so that a DataSet without challan changes gets no extra
                        // column. Both tables need it before the first IsNullOrEmpty test on
                        // ModeOfCorrection below.
                        if (!dsFinalData.Tables[ChallanTableName].Columns.Contains(modeOfModification))
                            dsFinalData.Tables[ChallanTableName].Columns.Add(modeOfModification);
                        if (!dsFinalData.Tables[DeducteeTableName].Columns.Contains(modeOfModification))
                            dsFinalData.Tables[DeducteeTableName].Columns.Add(modeOfModification);

                        // Holds the record number of the challan row last handled. It is used to
                        // skip directly following rows that repeat the same number.
                        string challanDetailsRecNo = "";
                        // Distinct record numbers across the whole challan table. A count of one
                        // switches on the strict word-matching test inside the deductee loop. A
                        // larger count switches on the skipping of adjacent repeats instead. An
                        // empty challan table never enters this loop, so the list is built only
                        // when rows exist.
                        List<string> lstCountChallanNMode = new List<string>();
                        foreach (DataRow rowOfChallan in dsFinalData.Tables[ChallanTableName].Rows)
                        {

                            // Recomputed for every challan row, but it depends only on the table.
                            // It gives the count of distinct challan record numbers, which chooses
                            // between the two matching rules below.
                            lstCountChallanNMode = dsFinalData.Tables[ChallanTableName]
                                                    .AsEnumerable()
                                                    .Select(s => s.Field<string>(challanNoColumnName))
                                                    .Distinct().ToList();

                            // Only when several challan numbers exist are repeated numbers
                            // skipped. Only adjacent repeats are skipped. The same number
                            // appearing again after a different one is processed a second time.
                            if (lstCountChallanNMode.Count > 1)
                            {
                                if (challanDetailsRecNo == "")
                                {
                                    challanDetailsRecNo = rowOfChallan[challanNoColumnName].ToString();
                                }
                                else
                                {
                                    // Example with record numbers "1", "1", "2", "1" in row order.
                                    // The first row stores "1" and is processed. The second
                                    // matches it, and continue moves on without touching any
                                    // deductee or header row. The third stores "2". The fourth
                                    // stores "1" again and is processed like a new challan.
                                    if (challanDetailsRecNo == rowOfChallan[challanNoColumnName].ToString())
                                        continue;
                                    else

                                        challanDetailsRecNo = rowOfChallan[challanNoColumnName].ToString();
                                }
                            }



                            // Deductee rows that belong to this challan. When there are none, the
                            // challan alone changed and is handled in the else branch at the end.
                            var lstdetailsRecNo = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                             .Where(s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString())
                             .Select(s => s.Field<string>(challanNoColumnName)).ToList();

                            // Each challan row scans the whole deductee table. A deductee row can
                            // therefore be rewritten under more than one challan row, and the
                            // ModeOfCorrection guards keep its first mode word.
                            if (lstdetailsRecNo.Count > 0)
                            {
                                // Every deductee row of the table is visited, not just those of
                                // this challan, so each challan row costs a full scan of the
                                // deductee table. Rows of other challans are dropped by the
                                // record-number test further down, after the per-row checks have
                                // run.
                                foreach (DataRow rowOfDeductee in dsFinalData.Tables[DeducteeTableName].Rows)
                                {
                                    // Reset for every deductee row. They are raised only in the
                                    // multi-deductee check below.
                                    bool isDeleted = false, isADD = false, ispanUpdate = false, isModified = false;

                                    // With more than one deductee on this challan, each flag is
                                    // raised when some deductee with this deductee's record number
                                    // carries that mode and no challan row with the same number
                                    // carries it. A raised flag lets the row through the test at
                                    // the combined condition only when its record number also
                                    // matches the current challan's.
                                    if (lstdetailsRecNo.Count > 1)
                                    {

                                        // Field<string> on the mode column followed by ToString
                                        // requires the column to be non-null on every deductee
                                        // row. A null there throws here.
                                        var drChallanCorrectionModePanUpdate = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                       .Where(s => s.Field<string>(challanNoColumnName) == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "PAN_Update");
                                        if (drChallanCorrectionModePanUpdate.Count() > 0)
                                        {
                                            var drChallanCorrectionModePanUpdateChallan = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                          .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "PAN_Update");
                                            if (drChallanCorrectionModePanUpdateChallan.Count() == 0)
                                                ispanUpdate = true;
                                        }

                                        drChallanCorrectionModePanUpdate = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                       .Where(s => s.Field<string>(challanNoColumnName) == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Modify");
                                        if (drChallanCorrectionModePanUpdate.Count() > 0)
                                        {
                                            var drChallanCorrectionModePanUpdateChallan = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                          .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Modify");
                                            if (drChallanCorrectionModePanUpdateChallan.Count() == 0)
                                                isModified = true;
                                        }

                                        drChallanCorrectionModePanUpdate = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                      .Where(s => s.Field<string>(challanNoColumnName) == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Add");
                                        if (drChallanCorrectionModePanUpdate.Count() > 0)
                                        {

                                            var drChallanCorrectionModePanUpdateChallan = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                          .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Add");
                                            if (drChallanCorrectionModePanUpdateChallan.Count() == 0)
                                                isADD = true;
                                        }

                                        drChallanCorrectionModePanUpdate = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                       .Where(s => s.Field<string>(challanNoColumnName) == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Delete");
                                        if (drChallanCorrectionModePanUpdate.Count() > 0)
                                        {
                                            var drChallanCorrectionModePanUpdateChallan = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                          .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfDeductee[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Delete");
                                            if (drChallanCorrectionModePanUpdateChallan.Count() == 0)
                                                isDeleted = true;
                                        }
                                    }



                                    // With a single challan number, a deductee is handled only
                                    // when both its record number and its mode word equal the
                                    // challan's, or the word kept in the challan's ModeOfCorrection.
                                    // Rows already converted to a code therefore stop matching a
                                    // challan still holding a word.
                                    if (lstCountChallanNMode.Count == 1)
                                    {
                                        // Example: challan "Modify" with ModeOfCorrection still
                                        // empty, and deductee "Add". The words differ and the kept
                                        // word is empty, so the deductee is skipped. Later, with
                                        // the challan coded "C3" and its kept word "Modify", a
                                        // deductee still saying "Modify" passes. These comparisons
                                        // are case-sensitive, unlike the upper-cased switches, so
                                        // "modify" would not match "Modify".
                                        if (rowOfChallan[challanNoColumnName].ToString() != rowOfDeductee[challanNoColumnName].ToString() || (rowOfChallan[eTDSCorrectionModeColumnName].ToString() != rowOfDeductee[eTDSCorrectionModeColumnName].ToString() && rowOfChallan[modeOfModification].ToString() != rowOfDeductee[eTDSCorrectionModeColumnName].ToString()))
                                        {
                                            continue;
                                        }

                                    }
                                    // The record numbers must match; the mode flags above do not
                                    // let a row of another challan through.
                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString())
                                    {

                                        // The challan's mode decides the branch. It may already be
                                        // a code ("C2", "C3", "C5") written by an earlier deductee
                                        // pass, so the code cases handle rows seen a second time.
                                        switch (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                        {
                                            // The challan is marked as changed. For the first
                                            // matching deductee, a header row is added from the
                                            // flags below. The conversion switch further down then
                                            // codes the challan "C3", or "C2" for an all-PAN
                                            // change, whenever the deductee holds Add, Modify,
                                            // Delete, PAN_Update or C3. Later deductees of this
                                            // challan row then reach those code cases instead of
                                            // this one.
                                            case "MODIFY":
                                                // Built only to test for any deductee on this
                                                // challan. The projected fields are never read.
                                                var lstMode = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                             .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfChallan[challanNoColumnName].ToString())
                                             .Select(s => new
                                             {
                                                 challanRecordNumber = s.Field<string>(challanNoColumnName).ToString(),
                                                 eTDSCorrectionModeColumnName = s.Field<string>(eTDSCorrectionModeColumnName).ToString()
                                             });
                                                // lstMode is lazy, so Count runs the query here. A
                                                // null record number on any deductee row, or a null
                                                // mode on a matching one, makes its ToString call
                                                // throw at this point.
                                                if (lstMode.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString())
                                                    {
                                                        // Same mode word on challan and deductee: one header
                                                        // row is added according to the deductee's change,
                                                        // always combined with the challan-modify flag CD_M
                                                        // = "Y".
                                                        if (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            // Cleared so that a mode word outside the four cases
                                                            // leaves no table from an earlier pass. In that case
                                                            // no header row is added.
                                                            dtTablechallanType = null;
                                                            // Every lookup in this switch sets CD_M = "Y". The
                                                            // deductee's word chooses which deductee flag joins
                                                            // it, and batchUpdation chooses Deductor. In each
                                                            // case the word is stored in the header row as
                                                            // typed.
                                                            switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                            {

                                                                case "ADD":

                                                                    if (batchUpdation == "1")
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                       s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                        s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                    else
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                          s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                           s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                    // ModeType keeps the word as typed, not upper-cased,
                                                                    // because it is passed on and stored in the header
                                                                    // row as is.
                                                                    ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                    dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    i = i + 1;

                                                                    break;

                                                                // A challan and a deductee both saying "Modify" end
                                                                // up here. The row asks for CD_M and DD_M = "Y",
                                                                // with every add, delete and PAN flag "N". It is the
                                                                // only header row added for this challan row under
                                                                // its "Modify" word, because the deductee switch
                                                                // below codes the challan "C3" right after.
                                                                case "MODIFY":
                                                                    if (batchUpdation == "1")
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                  s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" &&
                                                                   s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                    else
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                 s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" &&
                                                                  s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                    ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                    // Stored after UpdateBachHeader returns, into the
                                                                    // header row at whatever index that call left in i.
                                                                    // The word is stored with its original casing, not
                                                                    // the upper-cased form the switches compared.
                                                                    dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    i = i + 1;


                                                                    break;
                                                                case "PAN_UPDATE":
                                                                    if (batchUpdation == "1")
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                      s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                       s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                    else
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                     s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                      s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                    ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                    dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    i = i + 1;

                                                                    break;
                                                                // Only the DD_D flag differs from the modify lookup.
                                                                // Every other flag matches the challan-modify
                                                                // pattern.
                                                                case "DELETE":
                                                                    if (batchUpdation == "1")

                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                 s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                    else
                                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                               s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();



                                                                    ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                    dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                    i = i + 1;

                                                                    break;


                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The deductee's mode differs from the challan's
                                                            // "Modify": the pair is reported as a
                                                            // challan-and-deductee modification, whatever the
                                                            // deductee's own word is.
                                                            if (batchUpdation == "1")
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                             s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" &&
                                                              s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                            else
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                   s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "Y" &&
                                                                    s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                            // Example: challan "Modify" and deductee "Add". The
                                                            // header row asks for CD_M and DD_M = "Y", yet
                                                            // stores "Add" as its ModeOfCorrection, since
                                                            // ModeType is the deductee's own word. A deductee
                                                            // already coded "C3" produces the same flags with
                                                            // "C3" stored.
                                                            ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            i = i + 1;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // No deductee rows for this challan number: a plain
                                                    // challan-modify row is added. In practice this
                                                    // branch is not reached, because the outer test
                                                    // already found deductees for the number.
                                                    if (batchUpdation == "1")
                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                        s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                         s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                    else
                                                        dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                     s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                      s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                    ModeType = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                    UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                    dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                    i = i + 1;
                                                }


                                                // Reset for every deductee row. When no
                                                // corrected-challan entry matches,
                                                // ChallanUpdationIndicator keeps its earlier value
                                                // and is never forced to "0".
                                                int rowCTNSlipCount = 0;

                                                string challanCorrectedTableName = dtChallanCorrected.TableName;
                                                // The challan number is read from the second column
                                                // of dtChallanCorrected by position. Reordering that
                                                // table's columns changes which value is matched.
                                                string columnChallanNumber = dtChallanCorrected.Columns[1].ColumnName;
                                                // Rows whose number is null are excluded. The query
                                                // serves only as an emptiness guard before counting
                                                // matches. Field<dynamic> with Convert.ToString lets
                                                // the number be stored as any type.
                                                var rowColl = dtChallanCorrected.AsEnumerable().Where(row => row.Field<dynamic>(columnChallanNumber) != null);
                                                // This switch uses the deductee's mode, whereas the
                                                // switch above used the challan's. Both rows are
                                                // rewritten to codes here, so later passes meet "C3"
                                                // instead of "Modify".
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {

                                                    // Example, on a first visit: challan and deductee
                                                    // both "Modify", and the challan number listed once
                                                    // in dtChallanCorrected. Both rows get
                                                    // ModeOfCorrection "Modify". The challan becomes
                                                    // "C3" with indicator "1", and the deductee becomes
                                                    // "C3" with Mode "U".
                                                    case "MODIFY":

                                                        // ModeOfCorrection is filled only once. A row
                                                        // revisited after conversion keeps its first word
                                                        // instead of the code.
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();

                                                        // The count compares every corrected-challan number,
                                                        // turned into a string, with this challan's number.
                                                        // Any count of one or more sets the indicator,
                                                        // duplicates included. If every number in
                                                        // dtChallanCorrected is null, the guard stays false
                                                        // and the count stays 0.
                                                        if (rowColl.Count() > 0)
                                                            rowCTNSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber)) == rowOfChallan[challanNoColumnName].ToString()).Count();

                                                        // A challan carrying any deductee change becomes
                                                        // "C3". A matching corrected-challan entry also
                                                        // marks its own details as updated.
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        if (rowCTNSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        // Mode "U" marks an updated deductee line. "A" marks
                                                        // an added line, and an empty value is used for
                                                        // PAN-only changes.
                                                        rowOfDeductee["Mode"] = "U";

                                                        break;
                                                    #region
                                                    // The deductee was already converted by an earlier
                                                    // challan row. It is rewritten with the same values,
                                                    // so a second visit leaves the result unchanged.
                                                    case "C3":


                                                        // Under a "Modify" challan, this case is met when
                                                        // the deductee was coded by an earlier challan row.
                                                        // On this path the first switch has already added a
                                                        // modify header row whose ModeOfCorrection is "C3",
                                                        // because the deductee's word no longer equals the
                                                        // challan's.
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();



                                                        if (rowColl.Count() > 0)
                                                            rowCTNSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber)) == rowOfChallan[challanNoColumnName].ToString()).Count();

                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        if (rowCTNSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "U";

                                                        break;
                                                    #endregion
                                                    #region
                                                    // The add-only header row below is added only when
                                                    // no deductee of this challan holds anything but
                                                    // "Add". Deductees already coded "C3" count as
                                                    // non-Add. So once any deductee of the challan has
                                                    // been coded, this check no longer passes.
                                                    case "ADD":

                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();

                                                        // A header row of the deductee-add-only kind is
                                                        // added only when every deductee on this challan is
                                                        // "Add". Mixed changes are covered by the rows
                                                        // already added through the first switch.
                                                        lstToCheckCorrectionMode = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                                       .Where(s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "ADD")
                                                       .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();
                                                        // The comparison uses ToUpper, but the list keeps
                                                        // the original casing. Only its count is used.
                                                        if (lstToCheckCorrectionMode.Count() == 0)
                                                        {
                                                            // When this passes, the first switch has already
                                                            // added a modify row for the same deductee, because
                                                            // its "Add" differed from the challan's "Modify".
                                                            // This deductee therefore yields two header rows:
                                                            // that one, and this one with DD_A = "Y" and CD_M =
                                                            // "N", storing "Add".
                                                            if (batchUpdation == "1")
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                     s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                      s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                            else
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                 s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                            ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            i = i + 1;
                                                        }

                                                        if (rowColl.Count() > 0)
                                                            rowCTNSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber)) == rowOfChallan[challanNoColumnName].ToString()).Count();

                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        if (rowCTNSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        // Added deductee lines get Mode "A", unlike the
                                                        // other cases, which use "U".
                                                        rowOfDeductee["Mode"] = "A";

                                                        break;
                                                    #endregion
                                                    #region
                                                    // Example: every deductee on a "Modify" challan says
                                                    // "PAN_Update". The first one to arrive has already
                                                    // added a modify row through the first switch. Here
                                                    // it finds no other word, so the challan becomes
                                                    // "C2", gets a PAN-update header row with CD_M =
                                                    // "Y", and the deductee becomes "C5". The next
                                                    // deductee then meets a "C2" challan and goes to
                                                    // that case.
                                                    case "PAN_UPDATE":

                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();


                                                        // Counts deductees on this challan whose change is
                                                        // not a PAN update.
                                                        List<string> lstPanUpdate = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                                        .Where(s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "PAN_UPDATE")
                                                        .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();

                                                        // When every deductee change is a PAN update, the
                                                        // challan becomes "C2" and gets its own header row.
                                                        // Otherwise the challan becomes "C3" and no extra
                                                        // row is added here.
                                                        if (lstPanUpdate.Count() == 0)
                                                        {
                                                            // The challan is coded before UpdateBachHeader runs,
                                                            // while ModeType carries the deductee's word. The
                                                            // header row therefore stores "PAN_Update", not
                                                            // "C2".
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C2";

                                                            if (batchUpdation == "1")
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                  s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                   s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                            else
                                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                 s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                  s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                            ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                            i = i + 1;

                                                            // PAN-updated deductees always become "C5" with an
                                                            // empty Mode, in both branches.
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";

                                                        }
                                                        else
                                                        {
                                                            // Example: deductees "PAN_Update" and "Modify" on a
                                                            // "Modify" challan. If the PAN one comes first, it
                                                            // lands here and the challan becomes "C3". If the
                                                            // Modify one comes first, the challan is already
                                                            // "C3" when the PAN one arrives. The "C3" case has
                                                            // no PAN branch, so that deductee keeps
                                                            // "PAN_Update".
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";

                                                        }

                                                        // Placed after both branches, so a matching
                                                        // corrected-challan entry marks the challan as
                                                        // updated whether it became "C2" or "C3".
                                                        if (rowColl.Count() > 0)
                                                            rowCTNSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber)) == rowOfChallan[challanNoColumnName].ToString()).Count();
                                                        if (rowCTNSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";

                                                        break;
                                                    #endregion
                                                    #region
                                                    // A deletion under a changed challan: both rows
                                                    // become "C3" with Mode "U", just as for a
                                                    // modification. No OLTAS fields are blanked on this
                                                    // path, unlike under a "C3" or "Delete" challan.
                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // For deletions the codes are written before the
                                                        // corrected-challan count. The count itself reads
                                                        // only the challan number, so the order does not
                                                        // affect it.
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "U";
                                                        if (rowColl.Count() > 0)
                                                            rowCTNSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber)) == rowOfChallan[challanNoColumnName].ToString()).Count();
                                                        if (rowCTNSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        break;
                                                    #endregion
                                                }

                                                // On leaving this case, the next deductee row is
                                                // compared against the challan as rewritten above. A
                                                // deductee whose word matches none of the conversion
                                                // cases, such as "C5", leaves the challan on
                                                // "Modify". The following deductee then still lands
                                                // in this case and can add another header row.
                                                break;
                                            #region
                                            // The challan was already turned into "C3" by an
                                            // earlier deductee. No header row is added here,
                                            // because that was done when the first deductee was
                                            // handled.
                                            case "C3":
                                                // The names here carry a suffix because every
                                                // section of a switch shares one scope in C#. The
                                                // "MODIFY" section already declares rowCTNSlipCount,
                                                // rowColl and their kin, and the same names again
                                                // would not compile. The corrected-challan count is
                                                // taken for modified and added deductees, but not
                                                // for deleted ones.
                                                int rowCtnSlipCount = 0;

                                                string challanCorrectedTableName1 = dtChallanCorrected.TableName;
                                                string columnChallanNumber1 = dtChallanCorrected.Columns[1].ColumnName;
                                                // Same positional rule as the first
                                                // corrected-challan lookup: the number is read from
                                                // the second column.
                                                var rowColl1 = dtChallanCorrected.AsEnumerable().Where(row => row.Field<dynamic>(columnChallanNumber1) != null);

                                                // Only Modify, Delete and Add deductees are
                                                // converted under a "C3" challan. A deductee still
                                                // saying "PAN_Update", or holding any code, passes
                                                // through with its word and Mode unchanged.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {

                                                    case "MODIFY":

                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();

                                                        if (rowColl1.Count() > 0)
                                                            rowCtnSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber1)) == rowOfChallan[challanNoColumnName].ToString()).Count();

                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        if (rowCtnSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "U";
                                                        break;

                                                    // Unlike the other sections of this switch, no
                                                    // corrected-challan count is taken. The indicator
                                                    // read below is therefore whatever earlier passes or
                                                    // the input left on the challan.
                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // The codes are written before the count below. That
                                                        // is why the count must leave rowOfChallan out: its
                                                        // own new "C3" would otherwise be counted as a
                                                        // non-Delete word and would block the blanking.
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        var challanNo = rowOfChallan[challanNoColumnName].ToString();
                                                        // The current row, already set to "C3", is left out
                                                        // of the count. The OLTAS
                                                        // fields are cleared only when no other challan row
                                                        // with this number carries anything but "Delete".
                                                        List<string> lstCorrectionModeCount = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                                   .Where(s => s != rowOfChallan && s.Field<string>(challanNoColumnName) == challanNo && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "DELETE")
                                                   .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();
                                                        // Example: this row and another challan row share
                                                        // one number. If the other row still says "Modify",
                                                        // or is already coded "C3", the list holds that word
                                                        // and the OLTAS fields are kept. Only when every
                                                        // other row with the number says "Delete", or there
                                                        // is none, can they be blanked.
                                                        if (lstCorrectionModeCount.Count() == 0)
                                                        {
                                                            // OLTAS amounts and the minor head are blanked only
                                                            // when the challan's own details are not marked as
                                                            // updated ("0"). An updated challan keeps its
                                                            // deposit figures.
                                                            if (rowOfChallan[challanUpdationIndicatorColumnName].ToString() == "0")
                                                            {
                                                                // Written as empty strings, not zeros, so these
                                                                // fields are emitted blank.
                                                                rowOfChallan[OLTASTDS] = "";
                                                                rowOfChallan[OLTASSC] = "";
                                                                rowOfChallan[OLTASCESS] = "";
                                                                rowOfChallan[OLTASINT] = "";
                                                                rowOfChallan[OLTASOTH] = "";
                                                                rowOfChallan[OLTASMR] = "";

                                                            }
                                                        }
                                                        rowOfDeductee["Mode"] = "U";
                                                        break;

                                                    // An added deductee under an already coded challan
                                                    // gets Mode "A". Unlike a deletion in this switch,
                                                    // it can raise the indicator through a matching
                                                    // dtChallanCorrected entry.
                                                    case "ADD":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "A";
                                                        if (rowColl1.Count() > 0)
                                                            rowCtnSlipCount = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber1)) == rowOfChallan[challanNoColumnName].ToString()).Count();
                                                        if (rowCtnSlipCount > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";

                                                        break;
                                                }
                                                break;
                                            #endregion
                                            #region
                                            // PAN-update challan: a header row is added only when
                                            // the deductee also carries "PAN_Update" with the same
                                            // number. The CD_M flag is "N" here, unlike the
                                            // PAN-update row under a modified challan.
                                            case "PAN_UPDATE":

                                                // Built only to test for any deductee on this
                                                // challan. The projected fields are never read.
                                                var lstModePan = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                              .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfChallan[challanNoColumnName].ToString())
                                              .Select(s => new
                                              {
                                                  challanRecordNumber = s.Field<string>(challanNoColumnName).ToString(),
                                                  eTDSCorrectionModeColumnName = s.Field<string>(eTDSCorrectionModeColumnName).ToString()
                                              });
                                                if (lstModePan.Count() > 0)
                                                {
                                                    // A header row is added only for a same-word pair.
                                                    // The first "PAN_Update" deductee of a "PAN_Update"
                                                    // challan adds it. The switch below then codes the
                                                    // challan "C5", so later deductees of this challan
                                                    // row go to the "C5" case and add none.
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                    {



                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {

                                                            case "PAN_UPDATE":

                                                                // These are the flags for a PAN-only change under an
                                                                // otherwise unchanged challan: DD_PANU = "Y" and
                                                                // CD_M = "N", with Deductor following batchUpdation.
                                                                if (batchUpdation == "1")
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                       s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                        s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                      s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                       s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "Y" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                i = i + 1;
                                                                break;

                                                        }
                                                    }

                                                }
                                                // Applied to every deductee that reached this point,
                                                // including rows already coded "C5". Both challan
                                                // and deductee end up as "C5", and Mode is left
                                                // untouched.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {

                                                    case "PAN_UPDATE":


                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // The challan is coded "C5" here, whereas a PAN-only
                                                        // change under a "Modify" challan codes it "C2".
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";

                                                        break;

                                                    // Met, for example, on a second challan row with the
                                                    // same number whose deductee was coded on the first
                                                    // pass. Both rows are recoded "C5" without a header
                                                    // row, and Mode is not touched.
                                                    case "C5":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";

                                                        break;

                                                }
                                                break;
                                            #endregion
                                            #region
                                            // Challan already converted to "C5" by an earlier
                                            // pass. Only deductees still carrying "PAN_Update" are
                                            // converted. Other deductee modes are left alone.
                                            case "C5":

                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                        break;
                                                }

                                                break;
                                            #endregion

                                            #region
                                            // Delete challan: a header row is added when the
                                            // deductee also says "Delete", or when exactly one
                                            // side is already "C3" and the other "Delete". This
                                            // keeps a header row after the first pass converted
                                            // one of them.
                                            case "DELETE":

                                                // Built only to test for any deductee on this
                                                // challan. The projected fields are never read.
                                                var lstModeForDelete = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                          .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfChallan[challanNoColumnName].ToString())
                                          .Select(s => new
                                          {
                                              challanRecordNumber = s.Field<string>(challanNoColumnName).ToString(),
                                              eTDSCorrectionModeColumnName = s.Field<string>(eTDSCorrectionModeColumnName).ToString()
                                          });
                                                if (lstModeForDelete.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() && rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                    {

                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "DELETE":

                                                                // A deletion under an unchanged challan sets DD_D =
                                                                // "Y" and CD_M = "N". The delete row under a
                                                                // "Modify" challan sets CD_M as well.
                                                                if (batchUpdation == "1")

                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                            s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                             s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                           s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                            s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                // Only the first "Delete" deductee of this challan
                                                                // row gets here. The switch below codes the challan
                                                                // "C3", so later deductees go to the "C3" case, and
                                                                // deductees with other words add nothing on this
                                                                // path.
                                                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                i = i + 1;

                                                                break;


                                                        }
                                                    }
                                                    else if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString() &&
                                                        (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == "C3" && rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" ||
                                                        (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" && rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "C3")))
                                                    {
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {
                                                            case "DELETE":
                                                                if (batchUpdation == "1")
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                    s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                     s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                      s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                       s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                i = i + 1;
                                                                break;

                                                            // Met when an earlier challan row with the same
                                                            // number has already coded this deductee "C3" while
                                                            // this row still says "Delete". The flags are those
                                                            // of a fresh deletion, but ModeType is the
                                                            // deductee's current value, so the header row stores
                                                            // "C3".
                                                            case "C3":
                                                                if (batchUpdation == "1")
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                 s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                  s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                   s.Field<string>("DD_D") == "Y" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                i = i + 1;
                                                                break;
                                                        }
                                                    }
                                                }
                                                // Conversion uses the deductee's mode, which may
                                                // already be "C3". Both cases set both rows to "C3"
                                                // and apply the OLTAS blanking rule.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    // Example: one challan row "Delete" with indicator
                                                    // "0", and one deductee "Delete". The header row is
                                                    // added above. Both rows become "C3", the list is
                                                    // empty because the current row is excluded, the
                                                    // five OLTAS amounts and the minor head become empty
                                                    // strings, and the deductee gets Mode "U".
                                                    case "DELETE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        var challanNo = rowOfChallan[challanNoColumnName].ToString();
                                                        // The current row, just set to "C3", is left out
                                                        // of the count when its number is tested.
                                                        List<string> lstCorrectionModeCount = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                                     .Where(s => s != rowOfChallan && s.Field<string>(challanNoColumnName) == challanNo && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "DELETE")
                                                     .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();
                                                        if (lstCorrectionModeCount.Count() == 0)
                                                        {
                                                            if (rowOfChallan[challanUpdationIndicatorColumnName].ToString() == "0")
                                                            {
                                                                rowOfChallan[OLTASTDS] = "";
                                                                rowOfChallan[OLTASSC] = "";
                                                                rowOfChallan[OLTASCESS] = "";
                                                                rowOfChallan[OLTASINT] = "";
                                                                rowOfChallan[OLTASOTH] = "";
                                                                rowOfChallan[OLTASMR] = "";

                                                            }
                                                        }
                                                        rowOfDeductee["Mode"] = "U";
                                                        break;

                                                    // A deductee coded earlier under a "Delete" challan
                                                    // gets the same codes and blanking rule as a fresh
                                                    // deletion. Its Mode depends on the word kept in
                                                    // ModeOfCorrection instead.
                                                    case "C3":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        // The name is challanNo1 because the "DELETE"
                                                        // section of this same switch already declares
                                                        // challanNo, and all sections of a switch share one
                                                        // scope in C#.
                                                        var challanNo1 = rowOfChallan[challanNoColumnName].ToString();
                                                        // Same rule as for "Delete": the row just set to
                                                        // "C3" is left out of the count.
                                                        List<string> lstCorrectionModeCount1 = dsFinalData.Tables[ChallanTableName].AsEnumerable()
                                                      .Where(s => s != rowOfChallan && s.Field<string>(challanNoColumnName) == challanNo1 && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "DELETE")
                                                      .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();
                                                        if (lstCorrectionModeCount1.Count() == 0)
                                                        {
                                                            if (rowOfChallan[challanUpdationIndicatorColumnName].ToString() == "0")
                                                            {
                                                                rowOfChallan[OLTASTDS] = "";
                                                                rowOfChallan[OLTASSC] = "";
                                                                rowOfChallan[OLTASCESS] = "";
                                                                rowOfChallan[OLTASINT] = "";
                                                                rowOfChallan[OLTASOTH] = "";
                                                                rowOfChallan[OLTASMR] = "";


                                                            }
                                                        }

                                                        // Compares the name with itself through the same
                                                        // lookup, so the first branch is the one taken. Mode
                                                        // is left unchanged unless that branch sets it.
                                                        if (DeducteeTableName == dsFinalData.Tables["DeducteeDetails"].TableName)
                                                        {
                                                            // Example: a deductee whose kept word is "Add" gets
                                                            // Mode "A". One whose kept word is "Delete" keeps
                                                            // the Mode it already had.
                                                            if (rowOfDeductee[modeOfModification].ToString().ToUpper() == "ADD") rowOfDeductee["Mode"] = "A";
                                                        }
                                                        else
                                                            rowOfDeductee["Mode"] = "U";
                                                        break;
                                                }

                                                break;

                                            #endregion
                                            #region
                                            // Challan already converted to "C2" by a PAN-only
                                            // pass. Any further PAN-update deductee forces
                                            // ChallanUpdationIndicator to "1", whether or not a
                                            // corrected-challan entry exists.
                                            case "C2":

                                                // Met after a PAN-only pass has coded the challan
                                                // "C2", for example by the second "PAN_Update"
                                                // deductee of a "Modify" challan. Only "PAN_Update"
                                                // deductees are handled here, other words leave both
                                                // rows unchanged, and no header row is added.
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {
                                                    case "PAN_UPDATE":
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString()))
                                                            rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString()))
                                                            rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        // Deductees already converted to "C5" also count as
                                                        // PAN updates, so "C2" is kept when the only other
                                                        // codes are "C5".
                                                        lstToCheckCorrectionMode = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                                        .Where(s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString() && s.Field<string>(eTDSCorrectionModeColumnName).ToString().ToUpper() != "PAN_UPDATE")
                                                        .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).ToList<string>();
                                                        // Example: the challan's deductees hold "C5" and
                                                        // "PAN_Update". The list holds "C5", so "C2" is
                                                        // kept. With "C5" and "C3", Contains("C5") is still
                                                        // true, so "C2" is kept too. Only non-PAN words with
                                                        // no "C5" among them, such as a lone "Modify", move
                                                        // the challan to "C3".
                                                        if (lstToCheckCorrectionMode.Count() == 0 || lstToCheckCorrectionMode.Contains("C5"))
                                                        {
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C2";
                                                            rowOfChallan[challanUpdationIndicatorColumnName] = "1";

                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";

                                                        }
                                                        else
                                                        {
                                                            // Another kind of deductee change exists on this
                                                            // challan, so the challan is moved from "C2" to
                                                            // "C3".
                                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                            rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                                            rowOfDeductee["Mode"] = "";

                                                        }
                                                        break;

                                                }
                                                break;
                                            #endregion
                                            #region
                                            // New challan with new deductees: one header row is
                                            // added per added deductee. The flags used are
                                            // deductee-add without challan-add or challan-modify.
                                            case "ADD":

                                                // Built only to test for any deductee on this
                                                // challan. The projected fields are never read.
                                                var lstModeForChallan = dsFinalData.Tables[DeducteeTableName].AsEnumerable()
                                                .Where(s => s.Field<string>(challanNoColumnName).ToString() == rowOfChallan[challanNoColumnName].ToString())
                                                .Select(s => new
                                                {
                                                    challanRecordNumber = s.Field<string>(challanNoColumnName).ToString(),
                                                    eTDSCorrectionModeColumnName = s.Field<string>(eTDSCorrectionModeColumnName).ToString()
                                                });
                                                if (lstModeForChallan.Count() > 0)
                                                {
                                                    if (rowOfChallan[challanNoColumnName].ToString() == rowOfDeductee[challanNoColumnName].ToString())
                                                    {



                                                        // Only an "Add" deductee gets a header row here,
                                                        // with DD_A = "Y", no challan flag, and "Add"
                                                        // stored. The conversion switch below codes the
                                                        // challan "C3" after that deductee, so later
                                                        // deductees of this challan row go to the "C3" case.
                                                        // Each challan row thus yields one such row, from
                                                        // its first "Add" deductee.
                                                        switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                        {

                                                            case "ADD":

                                                                if (batchUpdation == "1")
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                   s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                    s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                                                else
                                                                    dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "Y" &&
                                                                  s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                   s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                                                ModeType = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                                                dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                                i = i + 1;

                                                                break;
                                                        }
                                                        // The challan's kept word is filled here whatever
                                                        // the deductee's word was. For a deductee such as
                                                        // "Modify", which the conversion switch below leaves
                                                        // alone, the challan therefore still records "Add".
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString()))
                                                        {
                                                            rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                                            rowOfDeductee[eTDSCorrectionModeColumnName] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        }
                                                    }
                                                }
                                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                                {

                                                    case "ADD":

                                                        // The challan's ModeOfCorrection is taken from the
                                                        // deductee's word here, unlike the other cases,
                                                        // which use the challan's own word. Both are "Add"
                                                        // on this path.
                                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();
                                                        if (string.IsNullOrEmpty(rowOfDeductee[modeOfModification].ToString())) rowOfDeductee[modeOfModification] = rowOfDeductee[eTDSCorrectionModeColumnName].ToString();

                                                        // The suffix 2 keeps these names distinct from those
                                                        // declared in the "MODIFY" and "C3" sections. Those
                                                        // declarations are in scope for this nested block,
                                                        // and C# does not allow an enclosing local to be
                                                        // redeclared.
                                                        int rowCtnSlipCount2 = 0;

                                                        string challanCorrectedTableName2 = dtChallanCorrected.TableName;
                                                        string columnChallanNumber2 = dtChallanCorrected.Columns[1].ColumnName;
                                                        var rowColl2 = dtChallanCorrected.AsEnumerable().Where(row => row.Field<dynamic>(columnChallanNumber2) != null);
                                                        if (rowColl2.Count() > 0)
                                                            rowCtnSlipCount2 = dtChallanCorrected.AsEnumerable().Where(s => Convert.ToString(s.Field<dynamic>(columnChallanNumber2)) == rowOfChallan[challanNoColumnName].ToString()).Count();

                                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C3";
                                                        if (rowCtnSlipCount2 > 0) rowOfChallan[challanUpdationIndicatorColumnName] = "1";
                                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                                        rowOfDeductee["Mode"] = "A";


                                                        // Runs after the corrected-challan check. A challan
                                                        // marked as updated keeps its OLTAS fields, and
                                                        // otherwise they are blanked.
                                                        if (rowOfChallan[challanUpdationIndicatorColumnName].ToString() == "0")
                                                        {
                                                            // Example: an added challan not listed in
                                                            // dtChallanCorrected, arriving with indicator "0",
                                                            // has its OLTAS fields blanked here. If it is
                                                            // listed, the count just above has already set the
                                                            // indicator to "1", and the fields are kept.
                                                            rowOfChallan[OLTASTDS] = "";
                                                            rowOfChallan[OLTASSC] = "";
                                                            rowOfChallan[OLTASCESS] = "";
                                                            rowOfChallan[OLTASINT] = "";
                                                            rowOfChallan[OLTASOTH] = "";
                                                            rowOfChallan[OLTASMR] = "";

                                                        }
                                                        break;
                                                }
                                                break;
                                            #endregion
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The challan has no deductee rows at all, so only challan-level
                                // codes apply. "Add" becomes "C9" and "Modify" becomes "C2". Other
                                // words are left unchanged and add no header row.
                                switch (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                {
                                    // Example: challan "Add" with no deductee rows and indicator
                                    // "0". Its kept word becomes "Add" and its code "C9". The four
                                    // deductee totals and the deposit become "0.00" and the
                                    // balance becomes empty. One header row with CD_A = "Y" is
                                    // added, storing "C9".
                                    case "ADD":
                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C9";

                                        // An added challan with no deductees has its deductee
                                        // totals zeroed as "0.00" strings and its balance blanked.
                                        // This happens only when its own details are not marked as
                                        // updated.
                                        if (rowOfChallan[challanUpdationIndicatorColumnName].ToString() == "0")
                                        {
                                            rowOfChallan[DeducteeTDSCol] = "0.00";
                                            rowOfChallan[DeducteeSCCol] = "0.00";
                                            rowOfChallan[DeducteeCessCol] = "0.00";
                                            rowOfChallan[DeducteeTotalTDSCol] = "0.00";
                                            rowOfChallan[TDSBalance] = "";
                                            rowOfChallan[TDSDeposited] = "0.00";

                                        }

                                        // This is the only lookup in the method with CD_A = "Y": a
                                        // new challan that carries no deductee change.
                                        if (batchUpdation == "1")
                                            dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "Y" && s.Field<string>("DD_A") == "N" &&
                                                                       s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                        s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                        else
                                            dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "Y" && s.Field<string>("DD_A") == "N" &&
                                                                             s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("DD_M") == "N" &&
                                                                              s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                        // ModeType is read after the overwrite, so the header row
                                        // gets "C9", not "Add". The same holds for "C2" in the
                                        // modify case.
                                        ModeType = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                        dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        i = i + 1;

                                        break;

                                    // A challan changed on its own becomes "C2". Its header row
                                    // has CD_M as the only change flag, with Deductor following
                                    // batchUpdation, and stores "C2" because the code is written
                                    // before ModeType is read.
                                    case "MODIFY":
                                        if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        rowOfChallan[eTDSCorrectionModeColumnName] = "C2";

                                        if (batchUpdation == "1")
                                            dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                    s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                     s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "Y").CopyToDataTable();
                                        else
                                            dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" &&
                                                                  s.Field<string>("SD_PANU") == "N" && s.Field<string>("SD") == "N" && s.Field<string>("CD_M") == "Y" && s.Field<string>("DD_M") == "N" &&
                                                                   s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("Deductor") == "N").CopyToDataTable();

                                        ModeType = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                        dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                        i = i + 1;
                                        break;


                                }

                            }
                        }
                        // Once all challan rows are done, the outer loop moves on. Deductee rows
                        // whose record number matches no challan row are never rewritten and get
                        // no ModeOfCorrection.
                        break;
                    #endregion

                    // Reached when the outer loop meets the salary table. This case processes that
                    // table and every table after it in one pass, whatever their names. The outer
                    // loop still visits those later tables afterwards, but does nothing with them
                    // unless a name matches another case.
                    case "SALARYDETAILS":

                        // Throws if no SalaryDetails table exists, because the indexer returns
                        // null and TableName is read on it.
                        string salaryTableName = dsFinalData.Tables["SalaryDetails"].TableName;
                        // An empty salary table adds nothing. Because the loop over later tables
                        // sits inside this test, those tables are then left unprocessed as well.
                        if (dsFinalData.Tables[salaryTableName].Rows.Count >= 1)
                        {
                            #region
                            // Processes the salary table and every table after it in the DataSet.
                            // Each of these tables must have a column named like the challan mode
                            // column, or the row read below throws.
                            for (int countInd = dsFinalData.Tables.IndexOf(salaryTableName); countInd <= dsFinalData.Tables.Count - 1; countInd++)
                            {
                                // Added per table, because the tables after the salary table may
                                // lack it.
                                if (!dsFinalData.Tables[countInd].Columns.Contains(modeOfModification))
                                    dsFinalData.Tables[countInd].Columns.Add(modeOfModification);
                                // Although named rowOfChallan, the rows here are salary rows or
                                // rows of later tables.
                                foreach (DataRow rowOfChallan in dsFinalData.Tables[countInd].Rows)
                                {

                                    // Read for every row, including rows that already hold a code
                                    // or an empty word. Those match no case and add nothing, but
                                    // ModeType keeps their value afterwards.
                                    ModeType = rowOfChallan[eTDSCorrectionModeColumnName].ToString();

                                    switch (ModeType.ToUpper())
                                    {
                                        // Every salary change adds its own header row. ModeType
                                        // keeps the original word, not the code, so the header row
                                        // stores "Add", "Delete" or "PAN_Update".
                                        case "ADD":
                                            // Example: a salary row "Add" with batchUpdation "0".
                                            // ModeOfCorrection gets "Add" and the row becomes
                                            // "C4". A header row with SD = "Y" and Deductor = "N"
                                            // is added, and it stores "Add", because ModeType was
                                            // read before the code was written.
                                            if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                            // Added and deleted salary rows both become "C4". Only
                                            // a PAN update becomes "C5".
                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C4";
                                            if (batchUpdation == "1")
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N").CopyToDataTable();
                                            else
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N").CopyToDataTable();

                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = ModeType.ToString();
                                            i = i + 1;

                                            break;
                                        case "DELETE":
                                            if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C4";
                                            // Mode "D" is set only on rows of the salary table
                                            // itself. Deleted rows in later tables keep their Mode
                                            // value.
                                            if (dsFinalData.Tables[countInd].TableName == salaryTableName) rowOfChallan["Mode"] = "D";
                                            if (batchUpdation == "1")
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N").CopyToDataTable();
                                            else
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "Y" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N").CopyToDataTable();
                                            // A deletion uses the same SD = "Y" flags as an
                                            // addition. In the header rows the two differ only by
                                            // the stored word, "Delete" versus "Add".
                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = ModeType.ToString();
                                            i = i + 1;


                                            break;
                                        case "PAN_UPDATE":
                                            if (string.IsNullOrEmpty(rowOfChallan[modeOfModification].ToString())) rowOfChallan[modeOfModification] = rowOfChallan[eTDSCorrectionModeColumnName].ToString();
                                            // A PAN update of a salary row is coded "C5", the same
                                            // code used for PAN-updated deductees, and its Mode is
                                            // left as it was.
                                            rowOfChallan[eTDSCorrectionModeColumnName] = "C5";
                                            // The PAN-update lookup asks for SD = "N" with SD_PANU
                                            // = "Y". The add and delete lookups leave SD_PANU
                                            // unconstrained, so the config needs one matching row
                                            // for each of these patterns.
                                            if (batchUpdation == "1")
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "N" && s.Field<string>("Deductor") == "Y" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD_PANU") == "Y").CopyToDataTable();
                                            else
                                                dtTablechallanType = dtTranTypeConfig.AsEnumerable().Where(s => s.Field<string>("SD") == "N" && s.Field<string>("Deductor") == "N" && s.Field<string>("CD_M") == "N" && s.Field<string>("CD_A") == "N" && s.Field<string>("DD_A") == "N" && s.Field<string>("DD_M") == "N" && s.Field<string>("DD_D") == "N" && s.Field<string>("DD_PANU") == "N" && s.Field<string>("SD_PANU") == "Y").CopyToDataTable();

                                            UpdateBachHeader(dsFinalData, dtTablechallanType, ModeType, ref i);
                                            dsFinalData.Tables[BathcHeaderTableName].Rows[i][modeOfModification] = ModeType.ToString();
                                            i = i + 1;


                                            break;


                                    }



                                }
                            }
                            #endregion
                        }
                        // After the salary case, the outer loop goes on to the remaining tables.
                        // Those tables were already coded inside this case, so a later name
                        // matching "CHALLANDETAILS" or "BATCHHEADER" would be handled a second
                        // time by its own case.
                        break;
                }
            }
        }
    }
}
