/*
 * Recomputes challan and deductee amounts in a correction dataset after PAN updates, working on a
 * copy and writing chosen columns back. It finds challan numbers that carry a PAN_UPDATE row and
 * strips all their non-DELETE challan and deductee rows from the copy. It returns early when no
 * such number is found or no challan row remains. For each DELETE challan row of those numbers, it
 * sets the five challan amount columns to the negated DELETE deductee totals plus ADD totals plus
 * the change of MODIFY lines against the submitted sheet, then clears DELETE deductee lines under
 * every challan left in the copy. Finally the challan amounts and every deductee line are copied
 * onto their matches in dsFinalData, which is the only argument changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eTDS_ITReturn;
using System.Data;
using eTDS_Wizard;

namespace eTdsWizard.CreateTextFile
{
  public partial class CreateeTDSFile
    {
        /// <summary>
        /// dsFinalData needs a BatchHeader table with at least one row, plus ChallanDetails and
        /// DeducteeDetails tables with the named columns. dsAllSheetData needs a Deductee_Submitted
        /// table. Values are read through Field&lt;String&gt;, so those columns must be
        /// string-typed.
        /// </summary>
        private void UpdatePendingAmountForDeleteMode(DataSet dsFinalData, DataSet dsAllSheetData, String strSelectedYear)
        {
            DataSet dsSheetData = new DataSet();
            DataSet dsFinalDataWithCurrentChanges = new DataSet();

            // Rows are removed and amounts rewritten only in this copy. dsFinalData receives just
            // the chosen columns at the end, so the removals never reach it.
            dsFinalDataWithCurrentChanges = dsFinalData.Copy();
            // The sheet copy is only read, to take the previously submitted amounts of MODIFY
            // lines.
            dsSheetData = dsAllSheetData.Copy(); 

            try
            {
                int TemporarySelectedYear = 0;
                // Example: "2013-14" splits to "2013" and parses to 2013. If the text before the
                // first '-' is not a whole number, TryParse leaves 0, which the 24Q test below
                // treats as a year before 2013.
                String[] splittedStrSelectedYear = strSelectedYear.Split('-');
                bool result = Int32.TryParse(splittedStrSelectedYear[0], out TemporarySelectedYear);

                // Going through the table and column indexers here and below makes a missing table
                // or column throw at this point, before any row is edited.
                string challanSheetDataTableName = dsSheetData.Tables["Deductee_Submitted"].TableName; //From this sheetdata table we should update balance amounts

                //table name
                string tableNameDtlChallan = dsFinalDataWithCurrentChanges.Tables["ChallanDetails"].TableName;
                string tableNameDtlDeductee = dsFinalDataWithCurrentChanges.Tables["DeducteeDetails"].TableName;

                // Both tables key lines by the ChallanDetailRecordNumber column, and the queries
                // below use challanDetailsChallanNo on the deductee table too, relying on that
                // shared name.
                string challanDetailsChallanNo = dsFinalDataWithCurrentChanges.Tables["ChallanDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                string deducteeDetailsChallanNo = dsFinalDataWithCurrentChanges.Tables["DeducteeDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                string eTDSCorrectionModeColumnName = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["ModeOfCorrection"].ColumnName;
                // These five challan columns are the ones recomputed on the copy and later copied
                // back to dsFinalData.
                string challanTDS = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["DeducteeTDS"].ColumnName;
                string challanSurcharge = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["DeducteeSC"].ColumnName;
                string challanEduCess = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["DeducteeCess"].ColumnName;
                string challanTotalTDSDeducted = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["DeducteeTotalTDS"].ColumnName;
                string challanTotalTaxDeposited = dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;

                // The five deductee amount columns are summed into challan totals. Together with
                // date, rate and amount paid, they are cleared on DELETE lines and copied back.
                string deducteeDetailsDeducteeRecordNo = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["DeducteeRecordNo"].ColumnName;
                string deducteeDetailsTDS_TCS = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["TDS_TCS"].ColumnName;
                string deducteeDetailsSurcharge = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["Surcharge"].ColumnName;
                string deducteeDetailsEduCess = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["EducationCess"].ColumnName;
                string deducteeDetailsTotalTDSDeducted = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["TotalTDSDeducted"].ColumnName;
                string deducteeDetailsTotalTaxDeposited = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["TotalTaxDeposited"].ColumnName;
                string deducteeDetailsDateOnWhichTaxDeducted = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["DateonwhichtaxDeducted"].ColumnName;
                string deducteeDetailsRateAtWhichTDSDeducted = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["RateatwhichTaxDeducted"].ColumnName;
                string deducteeDetailsAmountPaidCredited = dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Columns["AmountofPayment_Credit"].ColumnName;

                string columnNameForChallanNoFromSheetData = dsSheetData.Tables[challanSheetDataTableName].Columns[1].ColumnName; //ChallanNumber

                // These sheet column names are filled in only once the form number and year pick a
                // column layout.
                string columnTDS = string.Empty;
                string columnSurcharge = string.Empty;
                string columnEducationCess = string.Empty;
                string columnTotalTDSDeducted = string.Empty;
                string columnTotalTaxDeposited = string.Empty;

                // The form number comes from the first BatchHeader row only and is compared
                // case-sensitively below. A header with no rows makes this throw.
                string strFormNumber = dsFinalDataWithCurrentChanges.Tables["BatchHeader"].Rows[0]["FormNumber"].ToString();

                // lstChallanRecordNo holds challan numbers already visited, so a number repeated
                // in several challan rows is handled once. lstPanUpdatedChallanNo holds the
                // stripped numbers, which later choose the challan rows to recompute.
                List<string> lstChallanRecordNo = new List<string>();
                List<string> lstPanUpdatedChallanNo = new List<string>();
                // Despite its name this reads the column from dsFinalData's challan table; it is
                // the same ChallanDetailRecordNumber column as challanDetailsChallanNo.
                string challanRecordNoFromSheet = dsFinalData.Tables[tableNameDtlChallan].Columns["ChallanDetailRecordNumber"].ColumnName;
                bool flag = false;
                //update pan data, if any change found
                foreach (DataRow rowOfChallanDetails in dsFinalData.Tables[tableNameDtlChallan].Rows)
                {
                    // This deferred query runs at the Count check below. The mode compare is
                    // case-insensitive through ToUpper.
                    var dataRows = from s in dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].AsEnumerable()
                                   where s.Field<String>(challanDetailsChallanNo) == rowOfChallanDetails[challanDetailsChallanNo].ToString()
                                   && s.Field<String>(eTDSCorrectionModeColumnName).ToUpper() == "PAN_UPDATE"
                                   select s;

                    // Numbers already seen fall into the empty branch and are skipped.
                    if (lstChallanRecordNo.Contains(rowOfChallanDetails[challanRecordNoFromSheet].ToString()))
                    {

                    }
                    else
                    {
                        lstChallanRecordNo.Add(rowOfChallanDetails[challanRecordNoFromSheet].ToString());
                        if (dataRows.ToList().Count > 0)
                        {
                            // Every non-DELETE row of this number is removed, including the
                            // PAN_UPDATE row itself, so only its DELETE challan rows stay in the
                            // copy.
                            var challanRows = from s in dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].AsEnumerable()
                                              where s.Field<String>(challanDetailsChallanNo) == rowOfChallanDetails[challanDetailsChallanNo].ToString()
                                              && s.Field<String>(eTDSCorrectionModeColumnName).ToUpper() != "DELETE"
                                              select s;

                            // ToList takes a snapshot first, because removing rows while
                            // enumerating the table itself would invalidate the enumerator.
                            foreach (DataRow row in challanRows.ToList())
                            {
                                dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Rows.Remove(row);
                                dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].AcceptChanges();
                            }

                            // The same stripping for deductee lines leaves only this challan's
                            // DELETE lines for the totals below.
                            var deducteeRows = from s in dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].AsEnumerable()
                                               where s.Field<String>(challanDetailsChallanNo) == rowOfChallanDetails[challanDetailsChallanNo].ToString()
                                               && s.Field<String>(eTDSCorrectionModeColumnName).ToUpper() != "DELETE"
                                               select s;
                            foreach (DataRow row in deducteeRows.ToList())
                            {
                                dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows.Remove(row);
                                dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].AcceptChanges();
                            }

                            lstPanUpdatedChallanNo.Add(rowOfChallanDetails[challanDetailsChallanNo].ToString());
                            // flag becomes true only when some challan number had a PAN_UPDATE row
                            // in the copy.
                            flag = true;
                        }
                    }
                }
                // Both returns leave dsFinalData unchanged.
                if (!flag) //If no pan update
                    return;
                else
                    if (dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Rows.Count == 0) //if no data remain to process
                    return;
 

                // Example: form 24Q with year 2012 uses sheet columns 9 to 13, and with year 2013
                // columns 10 to 14. 27Q always uses 9 to 13, and 26Q or 27EQ 10 to 14. Any other
                // form number leaves these names unset.
                if (strFormNumber == "27Q" || (strFormNumber == "24Q" && TemporarySelectedYear < 2013))
                {
                    columnTDS = dsSheetData.Tables[challanSheetDataTableName].Columns[9].ColumnName; // TaxDeducted
                    columnSurcharge = dsSheetData.Tables[challanSheetDataTableName].Columns[10].ColumnName; //SurCharge.
                    columnEducationCess = dsSheetData.Tables[challanSheetDataTableName].Columns[11].ColumnName; //EduCess
                    columnTotalTDSDeducted = dsSheetData.Tables[challanSheetDataTableName].Columns[12].ColumnName; // TotalTDSDeducted
                    columnTotalTaxDeposited = dsSheetData.Tables[challanSheetDataTableName].Columns[13].ColumnName; // TotalTaxdeposited
                }
                else if (strFormNumber == "26Q" ||
                    strFormNumber == "27EQ" ||
                    (strFormNumber == "24Q" && TemporarySelectedYear > 2012))
                {
                    columnTDS = dsSheetData.Tables[challanSheetDataTableName].Columns[10].ColumnName; // TaxDeducted
                    columnSurcharge = dsSheetData.Tables[challanSheetDataTableName].Columns[11].ColumnName; // SurCharge.
                    columnEducationCess = dsSheetData.Tables[challanSheetDataTableName].Columns[12].ColumnName; // EduCess
                    columnTotalTDSDeducted = dsSheetData.Tables[challanSheetDataTableName].Columns[13].ColumnName; // TotalTDSDeducted
                    columnTotalTaxDeposited = dsSheetData.Tables[challanSheetDataTableName].Columns[14].ColumnName; // TotalTaxdeposited
                }

                // Sheet column 0 is matched against the deductee record numbers of MODIFY lines.
                string deducteeRecordNoFromSheet = dsSheetData.Tables[challanSheetDataTableName].Columns[0].ColumnName; //DeducteeSerialNo 


                var challanDetailsList = from b in dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].AsEnumerable()
                                 group b by new
                                 {
                                     // Mode is part of the key, so DELETE, ADD and MODIFY lines of
                                     // the same deductee fall into separate groups.
                                     ChallanNo = b.Field<String>(deducteeDetailsChallanNo),
                                     Mode = b.Field<String>(eTDSCorrectionModeColumnName),
                                     DeducteeRecordNo = b.Field<String>("DeducteeRecordNo")
                                 }
                                     into g
                                     select new
                                     {
                                         TotalTDS_TCS = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<String>(deducteeDetailsTDS_TCS)) ? "0.0" : item.Field<String>(deducteeDetailsTDS_TCS))),
                                         TotalSurcharge = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<String>(deducteeDetailsSurcharge)) ? "0.0" : item.Field<String>(deducteeDetailsSurcharge))),
                                         TotalEduCess = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<String>(deducteeDetailsEduCess)) ? "0.0" : item.Field<String>(deducteeDetailsEduCess))),
                                         TotalTDSDeducted = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<String>(deducteeDetailsTotalTDSDeducted)) ? "0.0" : item.Field<String>(deducteeDetailsTotalTDSDeducted))),
                                         TotalTaxDeposited = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<String>(deducteeDetailsTotalTaxDeposited)) ? "0.0" : item.Field<String>(deducteeDetailsTotalTaxDeposited))),
                                         challanDetailRecordNumber = g.Key.ChallanNo,
                                         Mode = g.Key.Mode,
                                         DeducteeRecordNo = g.Key.DeducteeRecordNo
                                     };
                // Count() is false only when the copy's deductee table has no rows, which skips
                // both the recompute and the clearing loop.
                if (challanDetailsList.Count() > 0)
                {
                // Runs over every challan row left in the copy. The recompute applies only to
                // DELETE rows of PAN-updated numbers, but the clearing loop after it applies to
                // all rows.
                foreach (DataRow rowOfChallan in dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Rows)
                {
                    if (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" && lstPanUpdatedChallanNo.Contains(rowOfChallan[challanDetailsChallanNo].ToString()))
                    {
                        // Filtered to one challan number, so at most one group results and
                        // FirstOrDefault below takes its total.
                        var oldRow = from s in challanDetailsList.Where(s => s.Mode.ToUpper() == "DELETE" && s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                     group s by s.challanDetailRecordNumber
                                         into g
                                         select new
                                         {
                                             D_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS),
                                             D_TotalSurcharge = g.Sum(i => i.TotalSurcharge),
                                             D_TotalEduCess = g.Sum(i => i.TotalEduCess),
                                             D_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted),
                                             D_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited)
                                         };

                        // The stripping above removed every non-DELETE deductee line of a
                        // PAN-updated challan. So this ADD group and the MODIFY list below come
                        // out empty for such a challan, and their terms are zero.
                        var newRow = from s in challanDetailsList.Where(s => s.Mode.ToUpper() == "ADD" && s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                     group s by s.challanDetailRecordNumber
                                         into g
                                         select new
                                         {
                                             A_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS),
                                             A_TotalSurcharge = g.Sum(i => i.TotalSurcharge),
                                             A_TotalEduCess = g.Sum(i => i.TotalEduCess),
                                             A_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted),
                                             A_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited)
                                         };
                        // MODIFY lines are kept per deductee so their record numbers can pick the
                        // matching submitted lines from the sheet.
                        var modifyRow = (from a in challanDetailsList.Where(s => s.Mode.ToUpper() == "MODIFY" && s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                        select new {
                                            M_TotalTDS_TCS = a.TotalTDS_TCS,
                                            M_TotalSurcharge = a.TotalSurcharge,
                                            M_TotalEduCess = a.TotalEduCess,
                                            M_TotalTDSDeducted = a.TotalTDSDeducted,
                                            M_TotalTaxDeposited = a.TotalTaxDeposited,
                                            M_DeducteeRecordNo = a.DeducteeRecordNo,
                                            M_challanNumber = a.challanDetailRecordNumber
                                        }).ToList();
                        List<String> lstDeducteeRecordNo = modifyRow.Select(s => s.M_DeducteeRecordNo).ToList();



                        // Takes the sheet lines of this challan whose serial number is among the
                        // MODIFY record numbers, summed per challan over the form-dependent
                        // columns chosen above.
                        var oldRowFromSheetData = from b in dsSheetData.Tables[challanSheetDataTableName].AsEnumerable().Where(b => b.Field<String>(columnNameForChallanNoFromSheetData).ToString() == rowOfChallan[challanDetailsChallanNo].ToString() && lstDeducteeRecordNo.Contains(b.Field<String>(deducteeRecordNoFromSheet).ToString()))
                                                  group b by new
                                                  {
                                                      columnChallanNo = b.Field<String>(columnNameForChallanNoFromSheetData).ToString()
                                                   
                                                  }
                                                      into g
                                                      select new
                                                      {
                                                          TotalTDS_TCS_SheetData = g.Sum(items => Convert.ToDouble(items.Field<String>(columnTDS))),
                                                          TotalSurcharge_SheetData = g.Sum(items => Convert.ToDouble(items.Field<String>(columnSurcharge))),
                                                          TotalEduCess_SheetData = g.Sum(items => Convert.ToDouble(items.Field<String>(columnEducationCess))),
                                                          TotalTDSDeducted_SheetData = g.Sum(items => Convert.ToDouble(items.Field<String>(columnTotalTDSDeducted))),
                                                          TotalTaxDeposited_SheetData = g.Sum(items => Convert.ToDouble(items.Field<String>(columnTotalTaxDeposited))),
                                                          ColumnChallan_SheetData = g.Key.columnChallanNo
                                                      };

                        var modifyTotals = from s in modifyRow
                                           group s by s.M_challanNumber
                                               into g
                                               select new
                                               {
                                                   M_TotalTDS_TCS = g.Sum(i => i.M_TotalTDS_TCS),
                                                   M_TotalSurcharge = g.Sum(i => i.M_TotalSurcharge),
                                                   M_TotalEduCess = g.Sum(i => i.M_TotalEduCess),
                                                   M_TotalTDSDeducted = g.Sum(i => i.M_TotalTDSDeducted),
                                                   M_TotalTaxDeposited = g.Sum(i => i.M_TotalTaxDeposited)
                                               };

                        // Each val is the MODIFY total minus the sheet's submitted total for the
                        // same lines, or the whole MODIFY total when the sheet has none. Example:
                        // MODIFY TDS 120 against submitted 100 gives valTDS 20.
                        double valTDS = 0, valsurcharge = 0, valEducess = 0, valTotalTDSDeducted = 0, valTotalTaxDeposited = 0;
                        if (oldRowFromSheetData.Count() > 0 && oldRowFromSheetData != null)
                        {
                            valTDS = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTDS_TCS) - (oldRowFromSheetData.Count() == 0 ? 0 : oldRowFromSheetData.FirstOrDefault().TotalTDS_TCS_SheetData);
                            valsurcharge = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalSurcharge) - (oldRowFromSheetData.Count() == 0 ? 0 : oldRowFromSheetData.FirstOrDefault().TotalSurcharge_SheetData);
                            valEducess = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalEduCess) - (oldRowFromSheetData.Count() == 0 ? 0 : oldRowFromSheetData.FirstOrDefault().TotalEduCess_SheetData);
                            valTotalTDSDeducted = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTDSDeducted) - (oldRowFromSheetData.Count() == 0 ? 0 : oldRowFromSheetData.FirstOrDefault().TotalTDSDeducted_SheetData);
                            valTotalTaxDeposited = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTaxDeposited) - (oldRowFromSheetData.Count() == 0 ? 0 : oldRowFromSheetData.FirstOrDefault().TotalTaxDeposited_SheetData);
                        }
                        else
                        {
                            valTDS = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTDS_TCS);
                            valsurcharge = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalSurcharge);
                            valEducess = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalEduCess);
                            valTotalTDSDeducted = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTDSDeducted);
                            valTotalTaxDeposited = (modifyTotals.Count() == 0 ? 0 : modifyTotals.FirstOrDefault().M_TotalTaxDeposited);
                        }

                        string updatedTDS = (
                            ((oldRow.Count() == 0 ? 0 : oldRow.FirstOrDefault().D_TotalTDS_TCS) * -1) +
                            (newRow.Count() == 0 ? 0 : newRow.FirstOrDefault().A_TotalTDS_TCS) +
                            valTDS).ToString("F");
                        string updatedSurcharge = (
                            ((oldRow.Count() == 0 ? 0 : oldRow.FirstOrDefault().D_TotalSurcharge) * -1) +
                            (newRow.Count() == 0 ? 0 : newRow.FirstOrDefault().A_TotalSurcharge) +
                            valsurcharge).ToString("F");
                        string updatedEduCess = (
                            ((oldRow.Count() == 0 ? 0 : oldRow.FirstOrDefault().D_TotalEduCess) * -1) +
                            (newRow.Count() == 0 ? 0 : newRow.FirstOrDefault().A_TotalEduCess) +
                            valEducess).ToString("F");
                        string updatedTDSDeducted = (
                            ((oldRow.Count() == 0 ? 0 : oldRow.FirstOrDefault().D_TotalTDSDeducted) * -1) +
                           (newRow.Count() == 0 ? 0 : newRow.FirstOrDefault().A_TotalTDSDeducted) + valTotalTDSDeducted).ToString("F");
                        string updatedTaxDeposited = (
                            ((oldRow.Count() == 0 ? 0 : oldRow.FirstOrDefault().D_TotalTaxDeposited) * -1) +
                            (newRow.Count() == 0 ? 0 : newRow.FirstOrDefault().A_TotalTaxDeposited) + valTotalTaxDeposited).ToString("F");
                        // Written to the copy's challan row. The write-back loop further down
                        // copies these five columns to dsFinalData.
                        rowOfChallan[challanTDS] = updatedTDS;
                        rowOfChallan[challanSurcharge] = updatedSurcharge;
                        rowOfChallan[challanEduCess] = updatedEduCess;
                        rowOfChallan[challanTotalTDSDeducted] = updatedTDSDeducted;
                        rowOfChallan[challanTotalTaxDeposited] = updatedTaxDeposited;
                    }
                        // Runs for every challan row in the copy, not only the recomputed ones.
                        // All totals for this challan were read above, so zeroing here does not
                        // change them.
                        for (int counter = 0; counter < dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows.Count; counter++)
                        {
                            if (rowOfChallan[challanDetailsChallanNo].ToString() == dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsChallanNo].ToString())
                            {
                                if (dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE")
                                {
                                    // The enclosing test already limits this to DELETE lines, so
                                    // this condition always holds and every DELETE line under the
                                    // challan is cleared.
                                    if (dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() ||
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" ||
                                        rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "MODIFY")
                                    {
                                        // DELETE lines keep their key columns but lose their
                                        // amounts, tax date, rate and amount paid.
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsTDS_TCS] = "0.00";
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsSurcharge] = "0.00";
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsEduCess] = "0.00";
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsTotalTDSDeducted] = "0.00";
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsTotalTaxDeposited] = "0.00";
                                        dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsDateOnWhichTaxDeducted] = "";

                                        // The rate is blanked when any header row has form number
                                        // 24Q in any letter case, and set to "0.0000" otherwise.
                                        // Unlike the earlier form check, this one looks at every
                                        // BatchHeader row.
                                        if (dsFinalDataWithCurrentChanges.Tables["BatchHeader"].Select().ToList().Exists(row => row["FormNumber"].ToString().ToUpper() == "24Q"))
                                            dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsRateAtWhichTDSDeducted] = "";
                                            else
                                       dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsRateAtWhichTDSDeducted] = "0.0000";

                                         dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows[counter][deducteeDetailsAmountPaidCredited] = "0.00";
                                    }
                                }
                            }
                        }
                }//for each
                }

                //now update challan details for updated pan records
                foreach (DataRow row in dsFinalDataWithCurrentChanges.Tables[tableNameDtlChallan].Rows)
                {
                    // The target is the first DELETE challan row in dsFinalData with this number;
                    // numbers with no DELETE row there are skipped. If several copy rows share a
                    // number, the last one written wins.
                    DataRow targetRow = dsFinalData.Tables[tableNameDtlChallan].AsEnumerable()
                    .Where(s => s.Field<String>(challanDetailsChallanNo) == row[challanDetailsChallanNo].ToString()
                    && s.Field<String>(eTDSCorrectionModeColumnName).ToUpper() == "DELETE").FirstOrDefault();

                    if (targetRow == null)
                        continue;
                    int indexOfRowToBeUpdate = dsFinalData.Tables[tableNameDtlChallan].Rows.IndexOf(targetRow);
                   
                    // Only the five amount columns are written; other challan columns in
                    // dsFinalData keep their values.
                    dsFinalData.Tables[tableNameDtlChallan].Rows[indexOfRowToBeUpdate][challanTDS] = row[challanTDS];
                    dsFinalData.Tables[tableNameDtlChallan].Rows[indexOfRowToBeUpdate][challanSurcharge] = row[challanSurcharge];
                    dsFinalData.Tables[tableNameDtlChallan].Rows[indexOfRowToBeUpdate][challanEduCess] = row[challanEduCess];
                    dsFinalData.Tables[tableNameDtlChallan].Rows[indexOfRowToBeUpdate][challanTotalTDSDeducted] = row[challanTotalTDSDeducted];
                    dsFinalData.Tables[tableNameDtlChallan].Rows[indexOfRowToBeUpdate][challanTotalTaxDeposited] = row[challanTotalTaxDeposited];
                }

                //now update deductee details for updated pan records

                foreach (DataRow row in dsFinalDataWithCurrentChanges.Tables[tableNameDtlDeductee].Rows)
                {
                    // Each deductee line in the copy is matched in dsFinalData by deductee record
                    // number, challan number and mode. The first match receives the amounts, date, rate
                    // and amount paid.
                    DataRow targetRowInDetails = dsFinalData.Tables[tableNameDtlDeductee].AsEnumerable()
                    .Where(s => s.Field<String>(deducteeDetailsDeducteeRecordNo) == row[deducteeDetailsDeducteeRecordNo].ToString()
                    && s.Field<String>(challanDetailsChallanNo) == row[challanDetailsChallanNo].ToString()
                    && s[eTDSCorrectionModeColumnName].ToString() == row[eTDSCorrectionModeColumnName].ToString()
                    ).FirstOrDefault();

                    // The deductee record number, challan number and mode of a copy row are never
                    // edited, so the row it was copied from still matches. With duplicates, the
                    // first match receives the values.
                    int indexOfRow = dsFinalData.Tables[tableNameDtlDeductee].Rows.IndexOf(targetRowInDetails);

                   // All eight columns are written. Lines zeroed in the copy, including DELETE
                   // lines under challans with no PAN update, carry their zeros and blanks into
                   // dsFinalData, while other lines get their own values back.
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsTDS_TCS] = row[deducteeDetailsTDS_TCS];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsSurcharge] = row[deducteeDetailsSurcharge];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsEduCess] = row[deducteeDetailsEduCess];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsTotalTDSDeducted] = row[deducteeDetailsTotalTDSDeducted];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsTotalTaxDeposited] = row[deducteeDetailsTotalTaxDeposited];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsDateOnWhichTaxDeducted] = row[deducteeDetailsDateOnWhichTaxDeducted];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsRateAtWhichTDSDeducted] = row[deducteeDetailsRateAtWhichTDSDeducted];
                   dsFinalData.Tables[tableNameDtlDeductee].Rows[indexOfRow][deducteeDetailsAmountPaidCredited] = row[deducteeDetailsAmountPaidCredited];
                    
                }
            
    
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace. Nothing is rolled back, so edits already
                // written to dsFinalData stay in place.
                throw;
            }
        }

       
    }
}
