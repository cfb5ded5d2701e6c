/*
 * Recomputes the challan-level tax totals of a correction statement from its deductee rows, and
 * clears the amounts of deleted deductee rows, working in place on the final DataSet.
 * UpdateAmountsInDataSet first resolves column names in the final data by name, and in the sheet
 * table by position, choosing the sheet layout from the form number and year. It then sums
 * deductee amounts per challan, mode and deductee, and writes a net total into each challan row.
 * Afterwards it blanks the DELETE-mode deductee rows under that challan.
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
        /// Returns the same dsFinalData instance it was given, with challan amount columns and
        /// deleted deductee rows changed in place; dsAllSheetData is only read. strSelectedYear
        /// supplies the starting year that picks the sheet column layout for 24Q.
        /// </summary>
        private DataSet UpdateAmountsInDataSet(DataSet dsFinalData, DataSet dsAllSheetData, string strSelectedYear)
        {
            try
            {
                // "2013-14" splits to "2013" and gives 2013. A string with no dash is parsed
                // whole. If parsing fails, TryParse leaves selectedYear at 0, so a 24Q statement
                // then takes the older column layout.
                int selectedYear = 0;
                string[] quarter = strSelectedYear.Split('-');
                bool isSuccess = Int32.TryParse(quarter[0], out selectedYear);

                // Looking up each table and column by name and reading its name back returns the
                // same text. A missing table or column yields null, so the property access throws
                // before any row is changed.
                string deducteeDetailsTableName = dsAllSheetData.Tables["Deductee_Submitted"].TableName;
                string challanDetailsTableName = dsFinalData.Tables["ChallanDetails"].TableName;
                string deducteeTableNameInFilterDs = dsFinalData.Tables["DeducteeDetails"].TableName;
                string challanDetailsChallanNo = dsFinalData.Tables["ChallanDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                string deducteeDetailsChallanNo = dsFinalData.Tables["DeducteeDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                string eTDSCorrectionModeColumnName = dsFinalData.Tables[challanDetailsTableName].Columns["ModeOfCorrection"].ColumnName;

                // Target columns in each challan row that receive the recomputed totals, written
                // as fixed-point strings.
                string challanDetailsColumnNameTDS = dsFinalData.Tables[challanDetailsTableName].Columns["DeducteeTDS"].ColumnName;
                string challanDetailsColumnNameSC = dsFinalData.Tables[challanDetailsTableName].Columns["DeducteeSC"].ColumnName;
                string challanDetailsColumnNameCess = dsFinalData.Tables[challanDetailsTableName].Columns["DeducteeCess"].ColumnName;
                string challanDetailsColumnNameTotal = dsFinalData.Tables[challanDetailsTableName].Columns["DeducteeTotalTDS"].ColumnName;
                string challanDetailsColumnNameTotalTax = dsFinalData.Tables[challanDetailsTableName].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;

                // Deductee columns that are summed into the challan totals. DELETE rows also get
                // these columns blanked or zeroed at the end of each challan pass.
                string deducteeDetailsColumnNameTDS = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["TDS_TCS"].ColumnName;
                string deducteeDetailsColumnNameSC = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["Surcharge"].ColumnName;
                string deducteeDetailsColumnNameCess = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["EducationCess"].ColumnName;
                string deducteeDetailsColumnNameTotal = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["TotalTDSDeducted"].ColumnName;
                string deducteeDetailsColumnNameTotalTax = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["TotalTaxDeposited"].ColumnName;
                string deducteeDetailsColumnNameDate = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["DateonwhichtaxDeducted"].ColumnName;
                string deducteeDetailsColumnNameRate = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["RateatwhichTaxDeducted"].ColumnName;
                string deducteeDetailsColumnPayment = dsFinalData.Tables[deducteeTableNameInFilterDs].Columns["AmountofPayment_Credit"].ColumnName;

                // The sheet table is addressed by column position, not by name: position 1 holds
                // the challan record number and position 0 the deductee record number. The five
                // amount columns start at position 9 or 10, depending on the form.
                string columnChallanNo = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[1].ColumnName; //Variable to hold column name of challan record no in deductee master sheet
                string columnTDS = string.Empty; //Variable to hold column name of TDS in deductee master sheet
                string columnSurcharge = string.Empty; //Variable to hold column name of Surcharge in deductee master sheet
                string columnEducationCess = string.Empty; //Variable to hold column name of EducationCess in deductee master sheet
                string columnTotalTDSDeducted = string.Empty; //Variable to hold column name of TotalTDSDeducted in deductee master sheet
                string columnTotalTaxDeposited = string.Empty; //Variable to hold column name of TotalTaxDeposited in deductee master sheet
                // Only the first BatchHeader row is read, and the comparisons below are
                // case-sensitive. An empty BatchHeader table throws here.
                string formNumber = dsFinalData.Tables["BatchHeader"].Rows[0]["FormNumber"].ToString();
                // Example: 24Q with "2012-13" gives 2012 < 2013 and uses sheet columns 9–13; with
                // "2013-14" it uses 10–14, as do 26Q and 27EQ. Any other form number leaves the
                // five column names empty.
                if (formNumber == "27Q" || (formNumber == "24Q" && selectedYear < 2013))
                {
                    columnTDS = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[9].ColumnName;
                    columnSurcharge = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[10].ColumnName;
                    columnEducationCess = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[11].ColumnName;
                    columnTotalTDSDeducted = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[12].ColumnName;
                    columnTotalTaxDeposited =dsAllSheetData.Tables[deducteeDetailsTableName].Columns[13].ColumnName;
                }
                else if (formNumber == "26Q" || formNumber == "27EQ" || (formNumber == "24Q" && selectedYear >= 2013))
                {
                    columnTDS = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[10].ColumnName;
                    columnSurcharge = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[11].ColumnName;
                    columnEducationCess = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[12].ColumnName;
                    columnTotalTDSDeducted = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[13].ColumnName;
                    columnTotalTaxDeposited = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[14].ColumnName;
                }

                string deducteeRecordNoFromSheet = dsAllSheetData.Tables[deducteeDetailsTableName].Columns[0].ColumnName;
                // Groups deductee rows by challan number, mode and deductee record number, and
                // totals each amount, treating null or empty text as 0. The query is deferred, so
                // every Count, Where or FirstOrDefault below re-reads the table. Because of that,
                // it sees rows already zeroed while processing earlier challan rows with the same
                // challan number.
                var qDeducteeDetails = from c in dsFinalData.Tables[deducteeTableNameInFilterDs].AsEnumerable()
                                       group c by new { ChallanNo = c.Field<string>(deducteeDetailsChallanNo), Mode = c.Field<string>(eTDSCorrectionModeColumnName), DeducteeRecordNo = c.Field<string>("DeducteeRecordNo") } into g
                                       select new { TotalTDS_TCS = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>(deducteeDetailsColumnNameTDS)) ? "0.0" : item.Field<string>(deducteeDetailsColumnNameTDS))), TotalSurcharge = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>(deducteeDetailsColumnNameSC)) ? "0.0" : item.Field<string>(deducteeDetailsColumnNameSC))), TotalEduCess = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>(deducteeDetailsColumnNameCess)) ? "0.0" : item.Field<string>(deducteeDetailsColumnNameCess))), TotalTDSDeducted = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>(deducteeDetailsColumnNameTotal)) ? "0.0" : item.Field<string>(deducteeDetailsColumnNameTotal))), TotalTaxDeposited = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>(deducteeDetailsColumnNameTotalTax)) ? "0.0" : item.Field<string>(deducteeDetailsColumnNameTotalTax))), challanDetailRecordNumber = g.Key.ChallanNo, Mode = g.Key.Mode, DeducteeRecordNo = g.Key.DeducteeRecordNo };
                // With no deductee rows at all, nothing is recomputed or cleared, and dsFinalData
                // is returned unchanged.
                if (qDeducteeDetails.Count() >= 1)
                {
                    // Only column values are assigned during this loop; no rows are added or
                    // removed, so enumerating the challan rows stays valid.
                    foreach (DataRow rowOfChallan in dsFinalData.Tables[challanDetailsTableName].Rows)
                    {
                        // Mode is compared after ToUpper, so "Add", "add" and "ADD" all take this
                        // branch. Challans in other modes, apart from PAN_UPDATE, keep their
                        // existing amounts but still go through the deductee clearing loop below.
                        if (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "ADD" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "MODIFY" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE")
                        {
                            // Grouping by challan number after filtering on one challan leaves at
                            // most one group. It holds the summed amounts of this challan's DELETE
                            // deductees, which are subtracted from the total.
                            var quDeleteDeducteeRecords = from o in qDeducteeDetails
                                                          where o.Mode.ToUpper() == "DELETE" && o.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()
                                                          group o by o.challanDetailRecordNumber into g
                                                          select new { D_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS), D_TotalSurcharge = g.Sum(i => i.TotalSurcharge), D_TotalEduCess = g.Sum(i => i.TotalEduCess), D_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted), D_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited) };

                            // Same shape as the DELETE query, for ADD deductees. These amounts are
                            // added to the total.
                            var quAddDeducteeRecords = from o in qDeducteeDetails
                                                       where o.Mode.ToUpper() == "ADD" && o.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()
                                                       group o by o.challanDetailRecordNumber into g
                                                       select new { A_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS), A_TotalSurcharge = g.Sum(i => i.TotalSurcharge), A_TotalEduCess = g.Sum(i => i.TotalEduCess), A_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted), A_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited) };

                            // Kept per deductee, not per challan, so the record numbers of
                            // modified deductees can be matched against the sheet rows.
                            var quModifyDeducteeRecords = from s in qDeducteeDetails.AsEnumerable()
                                                          where s.Mode.ToUpper() == "MODIFY" && s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()
                                                          select new { M_TotalTDS_TCS = s.TotalTDS_TCS, M_TotalSurcharge = s.TotalSurcharge, M_TotalEduCess = s.TotalEduCess, M_TotalTDSDeducted = s.TotalTDSDeducted, M_TotalTaxDeposited = s.TotalTaxDeposited, M_DeducteeRecordNo = s.DeducteeRecordNo, M_challanNumber = s.challanDetailRecordNumber };

                            // Record numbers of this challan's MODIFY deductees. Sheet rows
                            // outside this list do not take part in the difference.
                            List<string> lstDeducteeRecordNo = quModifyDeducteeRecords.Select(s => s.M_DeducteeRecordNo).ToList();

                            var quTotalOfDedNoRecords = from f in dsAllSheetData.Tables[deducteeDetailsTableName].AsEnumerable().Where(b => (b.Field<string>(columnChallanNo).ToString() == rowOfChallan[challanDetailsChallanNo].ToString()) && (lstDeducteeRecordNo.Contains(b.Field<string>(deducteeRecordNoFromSheet).ToString())))
                                                        group f by new { columnChallanNo = f.Field<string>(columnChallanNo).ToString() } into g
                                                        select new { TotalTDS_TCS_SheetData = g.Sum(items => Convert.ToDouble(items.Field<string>(columnTDS))), TotalSurcharge_SheetData = g.Sum(items => Convert.ToDouble(items.Field<string>(columnSurcharge))), TotalEduCess_SheetData = g.Sum(items => Convert.ToDouble(items.Field<string>(columnEducationCess))), TotalTDSDeducted_SheetData = g.Sum(items => Convert.ToDouble(items.Field<string>(columnTotalTDSDeducted))), TotalTaxDeposited_SheetData = g.Sum(items => Convert.ToDouble(items.Field<string>(columnTotalTaxDeposited))), columnChallanNo = g.Key.columnChallanNo };

                            // Collapses the per-deductee MODIFY totals into a single challan-level
                            // total, at most one group.
                            var quModifyChallanNoWise = from s in quModifyDeducteeRecords.AsEnumerable()
                                                        group s by s.M_challanNumber into g
                                                        select new { M_TotalTDS_TCS = g.Sum(i => i.M_TotalTDS_TCS), M_TotalSurcharge = g.Sum(i => i.M_TotalSurcharge), M_TotalEduCess = g.Sum(i => i.M_TotalEduCess), M_TotalTDSDeducted = g.Sum(i => i.M_TotalTDSDeducted), M_TotalTaxDeposited = g.Sum(i => i.M_TotalTaxDeposited) };

                            // Holds the change contributed by modified deductees. It stays 0 when
                            // the challan has no MODIFY rows.
                            Double originalTotalTDS = 0.0;
                            Double originalTotalSurcharge = 0.0;
                            Double originalTotalEduCess = 0.0;
                            Double originalTotalTDSDeducted = 0.0;
                            Double originalTotalTaxDeposited = 0.0;
                            // When matching sheet rows exist, each component is the MODIFY total
                            // minus the sheet total, so only the change is carried. Example:
                            // modified TDS 500 against sheet TDS 450 gives 50.
                            if (quTotalOfDedNoRecords.Count() > 0 && quTotalOfDedNoRecords != null)
                            {
                                originalTotalTDS = ((quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTDS_TCS) - ((quTotalOfDedNoRecords.Count() == 0) ? 0 : quTotalOfDedNoRecords.FirstOrDefault().TotalTDS_TCS_SheetData);
                                originalTotalSurcharge = ((quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalSurcharge) - ((quTotalOfDedNoRecords.Count() == 0) ? 0 : quTotalOfDedNoRecords.FirstOrDefault().TotalSurcharge_SheetData);
                                originalTotalEduCess = ((quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalEduCess) - ((quTotalOfDedNoRecords.Count() == 0) ? 0 : quTotalOfDedNoRecords.FirstOrDefault().TotalEduCess_SheetData);
                                originalTotalTDSDeducted = ((quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTDSDeducted) - ((quTotalOfDedNoRecords.Count() == 0) ? 0 : quTotalOfDedNoRecords.FirstOrDefault().TotalTDSDeducted_SheetData);
                                originalTotalTaxDeposited = ((quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTaxDeposited) - ((quTotalOfDedNoRecords.Count() == 0) ? 0 : quTotalOfDedNoRecords.FirstOrDefault().TotalTaxDeposited_SheetData);
                            }
                            else
                            {
                                // With no matching sheet rows, the full MODIFY amounts are carried
                                // unchanged, or 0 when there are none.
                                originalTotalTDS = (quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTDS_TCS;
                                originalTotalSurcharge = (quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalSurcharge;
                                originalTotalEduCess = (quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalEduCess;
                                originalTotalTDSDeducted = (quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTDSDeducted;
                                originalTotalTaxDeposited = (quModifyChallanNoWise.Count() == 0) ? 0 : quModifyChallanNoWise.FirstOrDefault().M_TotalTaxDeposited;
                            }

                            // Net total = −DELETE + ADD + modified change. Example: delete 100,
                            // add 250, change 50 gives 200. "F" formats it with the current
                            // culture's default decimal digits, for example "200.00". This runs
                            // before the clearing loop, so deleted amounts are subtracted at their
                            // original values, not at "0.00".
                            string strTotalTDS = (((quDeleteDeducteeRecords.Count() == 0) ? 0 : quDeleteDeducteeRecords.FirstOrDefault().D_TotalTDS_TCS) * -1 + ((quAddDeducteeRecords.Count() == 0) ? 0 : quAddDeducteeRecords.FirstOrDefault().A_TotalTDS_TCS) + originalTotalTDS).ToString("F");
                            string strTotalSurcharge = (((quDeleteDeducteeRecords.Count() == 0) ? 0 : quDeleteDeducteeRecords.FirstOrDefault().D_TotalSurcharge) * -1 + ((quAddDeducteeRecords.Count() == 0) ? 0 : quAddDeducteeRecords.FirstOrDefault().A_TotalSurcharge) + originalTotalSurcharge).ToString("F");
                            string strTotalEduCess = (((quDeleteDeducteeRecords.Count() == 0) ? 0 : quDeleteDeducteeRecords.FirstOrDefault().D_TotalEduCess) * -1 + ((quAddDeducteeRecords.Count() == 0) ? 0 : quAddDeducteeRecords.FirstOrDefault().A_TotalEduCess) + originalTotalEduCess).ToString("F");
                            string strTotalTDSDeducted = (((quDeleteDeducteeRecords.Count() == 0) ? 0 : quDeleteDeducteeRecords.FirstOrDefault().D_TotalTDSDeducted) * -1 + ((quAddDeducteeRecords.Count() == 0) ? 0 : quAddDeducteeRecords.FirstOrDefault().A_TotalTDSDeducted) + originalTotalTDSDeducted).ToString("F");
                            string strTotalTaxDeposited = (((quDeleteDeducteeRecords.Count() == 0) ? 0 : quDeleteDeducteeRecords.FirstOrDefault().D_TotalTaxDeposited) * -1 + ((quAddDeducteeRecords.Count() == 0) ? 0 : quAddDeducteeRecords.FirstOrDefault().A_TotalTaxDeposited) + originalTotalTaxDeposited).ToString("F");

                            // Overwrites the challan's five totals with the net strings computed
                            // above.
                            rowOfChallan[challanDetailsColumnNameTDS] = strTotalTDS;
                            rowOfChallan[challanDetailsColumnNameSC] = strTotalSurcharge;
                            rowOfChallan[challanDetailsColumnNameCess] = strTotalEduCess;
                            rowOfChallan[challanDetailsColumnNameTotal] = strTotalTDSDeducted;
                            rowOfChallan[challanDetailsColumnNameTotalTax] = strTotalTaxDeposited;
                        }
                        else if (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "PAN_UPDATE")
                        {
                            // For PAN_UPDATE challans, the totals are summed across all
                            // deductee groups found for this challan. If
                            // there is no deductee row, each value becomes 0.00.
                            rowOfChallan[challanDetailsColumnNameTDS] = qDeducteeDetails.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTDS_TCS).Sum().ToString("F");
                            rowOfChallan[challanDetailsColumnNameSC] = qDeducteeDetails.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalSurcharge).Sum().ToString("F");
                            rowOfChallan[challanDetailsColumnNameCess] = qDeducteeDetails.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalEduCess).Sum().ToString("F");
                            rowOfChallan[challanDetailsColumnNameTotal] = qDeducteeDetails.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTDSDeducted).Sum().ToString("F");
                            rowOfChallan[challanDetailsColumnNameTotalTax] = qDeducteeDetails.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTaxDeposited).Sum().ToString("F");
                        }

                        // Update deductee details for DELETE mode
                        for (int deducteeRowIndex = 0; deducteeRowIndex < dsFinalData.Tables[deducteeTableNameInFilterDs].Rows.Count; deducteeRowIndex++)
                        {
                            // Deductee rows are tied to this challan by comparing the challan
                            // record numbers as strings.
                            if (rowOfChallan[challanDetailsChallanNo].ToString() == dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsChallanNo].ToString())
                            {
                                // Once the deductee row's own mode is DELETE (case-insensitive),
                                // the test below passes through its second clause. So every DELETE
                                // deductee of this challan is cleared, whatever mode the challan
                                // row has.
                                if (dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE")
                                {
                                    if (dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() || dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "MODIFY")
                                    {
                                        // Amount columns become "0.00" and the deduction date
                                        // becomes empty; the rate and payment are set after the
                                        // form check.
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameTDS] = "0.00";
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameSC] = "0.00";
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameCess] = "0.00";
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameTotal] = "0.00";
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameTotalTax] = "0.00";
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameDate] = "";

                                        //Avoids setting Rate_At_which_Tax_Deducted=0.0000 in Deductee Child record of Correction Statement (810) File
                                        //If Form No. is 24Q then set Rate_At_which_Tax_Deducted to ""
                                        List<DataRow> listOfBatchHeaderFormNumber = dsFinalData.Tables["BatchHeader"].Select().ToList<DataRow>();
                                        // Unlike the earlier form test, this checks every
                                        // BatchHeader row, without regard to case.
                                        if (listOfBatchHeaderFormNumber.Exists(row => row["FormNumber"].ToString().ToUpper() == "24Q"))
                                            dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameRate] = "";
                                        else
                                            dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnNameRate] = "0.0000";

                                        // The payment or credit amount is zeroed, like the tax
                                        // amounts above.
                                        dsFinalData.Tables[deducteeTableNameInFilterDs].Rows[deducteeRowIndex][deducteeDetailsColumnPayment] = "0.00";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The bare throw rethrows with the original stack trace. Because the method
                // changes dsFinalData in place, a failure partway can leave earlier challan rows
                // already updated.
                throw;
            }
            // The returned DataSet is the caller's own dsFinalData, not a copy.
            return dsFinalData;
        }
    }
}
