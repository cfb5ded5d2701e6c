/*
 * Recomputes, in place, the tax total columns of each payment voucher row in ChallanDetails from
 * that voucher's rows in DeducteeDetails, and zeroes the amounts of deductee rows whose correction
 * mode is DELETE. Amounts are stored as strings, summed as doubles and written back as fixed-point
 * strings. For vouchers marked ADD, MODIFY or DELETE, the totals of matching rows in the
 * Deductee_Submitted table of the second DataSet are subtracted from the current totals. For
 * PAN_UPDATE, one grouped total is copied instead. A voucher's totals are computed before its
 * deductees are zeroed, so those deductees still count in them.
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
        /// Works on dsFinalData in place and returns that same instance. dsAllSheetData supplies
        /// the previously submitted deductee rows, which are read by column position.
        /// strSelectedYear is expected to start with a year followed by a '-'; for example,
        /// "2013-14" gives 2013.
        /// </summary>
        private DataSet UpdateAmountsInDataSet(DataSet dsFinalData, DataSet dsAllSheetData, string strSelectedYear)
        {
            // Any exception ends the work and is passed on to the caller, whose catch reports the
            // failure. Examples are a missing table or column, an empty BatchHeader or a
            // non-numeric amount string.
            try
            {
                #region Variable declaration
                int intSelectedYear = 0;
                string[] strFinYear = strSelectedYear.Split(new char[] { '-' });
                // If the text before the first '-' doesn't parse, TryParse leaves 0, which a 24Q
                // return treats as a year before 2013.
                bool blnChk = Int32.TryParse(strFinYear[0], out intSelectedYear);
                // Each name is fetched through its table or column object. A missing table or
                // column therefore throws here, before any row is changed.
                string deducteeColoneName = dsAllSheetData.Tables["Deductee_Submitted"].TableName;
                string challanTableName = dsFinalData.Tables["ChallanDetails"].TableName;
                string deducteeTableName = dsFinalData.Tables["DeducteeDetails"].TableName;
                string challanDetailsChallanNo = dsFinalData.Tables["ChallanDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                string deducteeDetailsChallanNo = dsFinalData.Tables["DeducteeDetails"].Columns["ChallanDetailRecordNumber"].ColumnName;
                // The deductee loop below reads this same ModeOfCorrection name from
                // DeducteeDetails, so both tables need a column with that name.
                string eTDSCorrectionModeColumnName = dsFinalData.Tables[challanTableName].Columns["ModeOfCorrection"].ColumnName;
                string TotalTDS_TCS = dsFinalData.Tables[challanTableName].Columns["DeducteeTDS"].ColumnName;
                string TotalSurcharge = dsFinalData.Tables[challanTableName].Columns["DeducteeSC"].ColumnName;
                string TotalEduCess = dsFinalData.Tables[challanTableName].Columns["DeducteeCess"].ColumnName;
                string TotalTDSDeducted = dsFinalData.Tables[challanTableName].Columns["DeducteeTotalTDS"].ColumnName;
                string TotalTaxDeposited = dsFinalData.Tables[challanTableName].Columns["TotalTaxDepositAmtAsPerdeducteeannexure"].ColumnName;

                #region Deductee Details

                string deducteeTds_Tcs = dsFinalData.Tables[deducteeTableName].Columns["TDS_TCS"].ColumnName;
                string deducteeSurcharge = dsFinalData.Tables[deducteeTableName].Columns["Surcharge"].ColumnName;
                string deducteeeduCess = dsFinalData.Tables[deducteeTableName].Columns["EducationCess"].ColumnName;
                string deducteeTotalTdsDeducted = dsFinalData.Tables[deducteeTableName].Columns["TotalTDSDeducted"].ColumnName;
                string deducteeTotalTaxDeposited = dsFinalData.Tables[deducteeTableName].Columns["TotalTaxDeposited"].ColumnName;
                string dateOnWhichTaxDeducted = dsFinalData.Tables[deducteeTableName].Columns["DateonwhichtaxDeducted"].ColumnName;
                string rateAtWhichTaxDeducted = dsFinalData.Tables[deducteeTableName].Columns["RateatwhichTaxDeducted"].ColumnName;
                string amountOfPayment_Credit = dsFinalData.Tables[deducteeTableName].Columns["AmountofPayment_Credit"].ColumnName;
                #endregion

                #region IF condition check's Column idetifire
                // The submitted sheet is read by position: column 0 holds the deductee record
                // number and column 1 the voucher number. Which columns hold the amounts depends
                // on the form number below.
                string columnChallanNo = dsAllSheetData.Tables[deducteeColoneName].Columns[1].ColumnName;
                // These stay empty until the form number selects a column layout.
                string columnTDS = string.Empty;
                string columnSurcharge = string.Empty;
                string columnEducationCess = string.Empty;
                string columnTotalTDSDeducted = string.Empty;
                string columnTotalTaxDeposited = string.Empty;

                // Only the first BatchHeader row decides the layout, and the comparisons below are
                // case-sensitive.
                string formNumber = dsFinalData.Tables["BatchHeader"].Rows[0]["FormNumber"].ToString();

                // Example: 24Q with "2012-13" gives 2012 and uses columns 9 to 13, while 24Q with
                // "2013-14" gives 2013 and uses columns 10 to 14. For any other form number, the
                // five amount names stay empty.
                if (formNumber == "27Q" || (formNumber == "24Q" && intSelectedYear < 2013))
                {
                    columnTDS = dsAllSheetData.Tables[deducteeColoneName].Columns[9].ColumnName;
                    columnSurcharge = dsAllSheetData.Tables[deducteeColoneName].Columns[10].ColumnName;
                    columnEducationCess = dsAllSheetData.Tables[deducteeColoneName].Columns[11].ColumnName;
                    columnTotalTDSDeducted = dsAllSheetData.Tables[deducteeColoneName].Columns[12].ColumnName;
                    columnTotalTaxDeposited = dsAllSheetData.Tables[deducteeColoneName].Columns[13].ColumnName;
                }
                else if (formNumber == "26Q" || formNumber == "27EQ" || (formNumber == "24Q" && intSelectedYear > 2012))
                {
                    columnTDS = dsAllSheetData.Tables[deducteeColoneName].Columns[10].ColumnName;
                    columnSurcharge = dsAllSheetData.Tables[deducteeColoneName].Columns[11].ColumnName;
                    columnEducationCess = dsAllSheetData.Tables[deducteeColoneName].Columns[12].ColumnName;
                    columnTotalTDSDeducted = dsAllSheetData.Tables[deducteeColoneName].Columns[13].ColumnName;
                    columnTotalTaxDeposited = dsAllSheetData.Tables[deducteeColoneName].Columns[14].ColumnName;
                }
                #endregion

                string deducteeRecordNoFromSheet = dsAllSheetData.Tables[deducteeColoneName].Columns[0].ColumnName;

                // Groups deductee rows by voucher number, deduction date and rate, so one voucher
                // can yield several groups. Each sum parses the stored strings as doubles.
                // DeducteeRecordNo is always the empty string. The query is deferred, so it
                // re-reads the deductee table every time it is enumerated.
                var detaileQuery = from row in dsFinalData.Tables[deducteeTableName].AsEnumerable()
                                   group row by new { challanNo = row.Field<string>(deducteeDetailsChallanNo), dateOnWhichTaxDeducted = row.Field<string>(dateOnWhichTaxDeducted), rateAtWhichTaxDeducted = row.Field<string>(rateAtWhichTaxDeducted) } into g
                                   select new { challanDetailRecordNumber = g.Key.challanNo, TotalTDS_TCS = g.Sum(s => Convert.ToDouble(s.Field<string>(deducteeTds_Tcs))), TotalSurcharge = g.Sum(s => Convert.ToDouble(s.Field<string>(deducteeSurcharge))), TotalEduCess = g.Sum(s => Convert.ToDouble(s.Field<string>(deducteeeduCess))), TotalTDSDeducted = g.Sum(s => Convert.ToDouble(s.Field<string>(deducteeTotalTdsDeducted))), TotalTaxDeposited = g.Sum(s => Convert.ToDouble(s.Field<string>(deducteeTotalTaxDeposited))), DeducteeRecordNo = "", DeducteeChallanDetailRecordNo = "" };

                // Counting runs the grouping. With no deductee rows, no voucher or deductee row is
                // touched at all.
                if (detaileQuery.Count() >= 1)
                {
                    #endregion

                    #region Challan Details TCS_TDS
                    foreach (DataRow rowOfChallan in dsFinalData.Tables[challanTableName].Rows)
                    {
                        // The mode is compared after ToUpper, so "add", "Add" and "ADD" all match.
                        if (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "ADD" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "MODIFY" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE")
                        {
                            // Yields one row of totals across all date and rate groups of this
                            // voucher, or no row if the voucher has no deductees.
                            var detaileSumQuery = from s in detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                                  group s by s.challanDetailRecordNumber into g
                                                  select new { D_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS), D_TotalSurcharge = g.Sum(i => i.TotalSurcharge), D_TotalEduCess = g.Sum(i => i.TotalEduCess), D_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted), D_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited) };

                            // Uses the same filter, grouping and sums as detaileSumQuery. In the
                            // assignments below, the D_ term times -1 and the A_ term therefore
                            // cancel to 0, and each stored value equals its _SUM value.
                            var detaiGrouplQuery = from s in detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                                   group s by s.challanDetailRecordNumber into g
                                                   select new { A_TotalTDS_TCS = g.Sum(i => i.TotalTDS_TCS), A_TotalSurcharge = g.Sum(i => i.TotalSurcharge), A_TotalEduCess = g.Sum(i => i.TotalEduCess), A_TotalTDSDeducted = g.Sum(i => i.TotalTDSDeducted), A_TotalTaxDeposited = g.Sum(i => i.TotalTaxDeposited) };


                            // A materialised per-group list for this voucher. Its
                            // M_DeducteeRecordNo values are all the empty string carried over from
                            // detaileQuery.
                            var detailDeducteeListWithSum = (from s in detaileQuery.AsEnumerable().Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString())
                                                             select new { M_TotalTDS_TCS = s.TotalTDS_TCS, M_TotalSurcharge = s.TotalSurcharge, M_TotalEduCess = s.TotalEduCess, M_TotalTDSDeducted = s.TotalTDSDeducted, M_TotalTaxDeposited = s.TotalTaxDeposited, M_DeducteeRecordNo = s.DeducteeRecordNo, M_challanNumber = s.challanDetailRecordNumber }).ToList();
                            #region Deductee previous data for challan no
                            List<string> lstDeducteeRecordNo = detailDeducteeListWithSum.Select(s => s.M_DeducteeRecordNo).ToList();

                            // Keeps submitted rows whose column 1 matches this voucher's number.
                            // They are grouped by that column, so FirstOrDefault below reads the
                            // single group for this voucher.
                            var detaileQuerySheetData = from row in dsAllSheetData.Tables[deducteeColoneName].AsEnumerable().Where(row => row.Field<string>(columnChallanNo) == rowOfChallan[challanDetailsChallanNo].ToString())
                                                        group row by new { challanNo = row.Field<string>(columnChallanNo) } into g
                                                        select new { TotalTDS_TCS_SheetData = g.Sum(s => Convert.ToDouble(s.Field<string>(columnTDS))), TotalSurcharge_SheetData = g.Sum(s => Convert.ToDouble(s.Field<string>(columnSurcharge))), TotalEduCess_SheetData = g.Sum(s => Convert.ToDouble(s.Field<string>(columnEducationCess))), TotalTDSDeducted_SheetData = g.Sum(s => Convert.ToDouble(s.Field<string>(columnTotalTDSDeducted))), TotalTaxDeposited_SheetData = g.Sum(s => Convert.ToDouble(s.Field<string>(columnTotalTaxDeposited))), ChallanDetailRecordno_SheetData = g.Key.challanNo };
                            #endregion

                            #region Challan List sum
                            // Every entry shares this voucher's number, so this gives at most one
                            // group: the voucher's current totals.
                            var detaileGroupQueryList = from s in detailDeducteeListWithSum
                                                        group s by s.M_challanNumber into g
                                                        select new { M_TotalTDS_TCS = g.Sum(i => i.M_TotalTDS_TCS), M_TotalSurcharge = g.Sum(i => i.M_TotalSurcharge), M_TotalEduCess = g.Sum(i => i.M_TotalEduCess), M_TotalTDSDeducted = g.Sum(i => i.M_TotalTDSDeducted), M_TotalTaxDeposited = g.Sum(i => i.M_TotalTaxDeposited) };

                            #region Set the incremental data

                            // Each _SUM is the current total minus the submitted total when
                            // submitted rows were found; otherwise it is the current total alone.
                            double TotalTDS_TCS_SUM = 0;
                            double TotalSurcharge_SUM = 0;
                            double TotalEduCess_SUM = 0;
                            double TotalTDSDeducted_SUM = 0;
                            double TotalTaxDeposited_SUM = 0;

                            // Example: a current TDS of 1500 and a submitted TDS of 1000 give
                            // TotalTDS_TCS_SUM = 500. With no submitted rows, it stays 1500.
                            if (detaileQuerySheetData.Count() > 0 && detaileQuerySheetData != null)
                            {
                                TotalTDS_TCS_SUM = (detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTDS_TCS) - (detaileQuerySheetData.Count() == 0 ? 0 : detaileQuerySheetData.FirstOrDefault().TotalTDS_TCS_SheetData);
                                TotalSurcharge_SUM = (detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalSurcharge) - (detaileQuerySheetData.Count() == 0 ? 0 : detaileQuerySheetData.FirstOrDefault().TotalSurcharge_SheetData);
                                TotalEduCess_SUM = (detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalEduCess) - (detaileQuerySheetData.Count() == 0 ? 0 : detaileQuerySheetData.FirstOrDefault().TotalEduCess_SheetData);
                                TotalTDSDeducted_SUM = (detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTDSDeducted) - (detaileQuerySheetData.Count() == 0 ? 0 : detaileQuerySheetData.FirstOrDefault().TotalTDSDeducted_SheetData);
                                TotalTaxDeposited_SUM = (detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTaxDeposited) - (detaileQuerySheetData.Count() == 0 ? 0 : detaileQuerySheetData.FirstOrDefault().TotalTaxDeposited_SheetData);
                            }
                            else
                            {
                                // With no deductee groups for this voucher, Count() is 0 and every
                                // _SUM stays 0.
                                TotalTDS_TCS_SUM = detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTDS_TCS;
                                TotalSurcharge_SUM = detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalSurcharge;
                                TotalEduCess_SUM = detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalEduCess;
                                TotalTDSDeducted_SUM = detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTDSDeducted;
                                TotalTaxDeposited_SUM = detaileGroupQueryList.Count() == 0 ? 0 : detaileGroupQueryList.FirstOrDefault().M_TotalTaxDeposited;
                            }
                            #endregion
                            #region Add master data
                            // Written as text in fixed-point format. "F" uses the current
                            // culture's number of decimal digits; with two, 500 becomes "500.00".
                            string strECDataGreaterThan = (((detaileSumQuery.Count() == 0 ? 0 : detaileSumQuery.FirstOrDefault().D_TotalTDS_TCS) * -1) + (detaiGrouplQuery.Count() == 0 ? 0 : detaiGrouplQuery.FirstOrDefault().A_TotalTDS_TCS) + TotalTDS_TCS_SUM).ToString("F");
                            rowOfChallan[TotalTDS_TCS] = strECDataGreaterThan;

                            string strECSurchargeDataGreaterThan = (((detaileSumQuery.Count() == 0 ? 0 : detaileSumQuery.FirstOrDefault().D_TotalSurcharge) * -1) + (detaiGrouplQuery.Count() == 0 ? 0 : detaiGrouplQuery.FirstOrDefault().A_TotalSurcharge) + TotalSurcharge_SUM).ToString("F");
                            rowOfChallan[TotalSurcharge] = strECSurchargeDataGreaterThan;

                            string strECEduCessDataGreaterThan = (((detaileSumQuery.Count() == 0 ? 0 : detaileSumQuery.FirstOrDefault().D_TotalEduCess) * -1) + (detaiGrouplQuery.Count() == 0 ? 0 : detaiGrouplQuery.FirstOrDefault().A_TotalEduCess) + TotalEduCess_SUM).ToString("F");
                            rowOfChallan[TotalEduCess] = strECEduCessDataGreaterThan;

                            string strECTotalTDSDeductedDataGreaterThan = (((detaileSumQuery.Count() == 0 ? 0 : detaileSumQuery.FirstOrDefault().D_TotalTDSDeducted) * -1) + (detaiGrouplQuery.Count() == 0 ? 0 : detaiGrouplQuery.FirstOrDefault().A_TotalTDSDeducted) + TotalTDSDeducted_SUM).ToString("F");
                            rowOfChallan[TotalTDSDeducted] = strECTotalTDSDeductedDataGreaterThan;


                            string strECTotalTaxDepositedDataGreaterThan = (((detaileSumQuery.Count() == 0 ? 0 : detaileSumQuery.FirstOrDefault().D_TotalTaxDeposited) * -1) + (detaiGrouplQuery.Count() == 0 ? 0 : detaiGrouplQuery.FirstOrDefault().A_TotalTaxDeposited) + TotalTaxDeposited_SUM).ToString("F");
                            rowOfChallan[TotalTaxDeposited] = strECTotalTaxDepositedDataGreaterThan;
                            #endregion
                            #endregion
                        }
                        #region PAN update
                        else if (rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "PAN_UPDATE")
                        {
                            // Copies the sum of all date and rate groups of this voucher. With no
                            // group, the sum is 0 and "0.00" is written.
                            rowOfChallan[TotalTDS_TCS] = detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTDS_TCS).Sum().ToString("F");
                            rowOfChallan[TotalSurcharge] = detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalSurcharge).Sum().ToString("F");
                            rowOfChallan[TotalEduCess] = detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalEduCess).Sum().ToString("F");
                            rowOfChallan[TotalTDSDeducted] = detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTDSDeducted).Sum().ToString("F");
                            rowOfChallan[TotalTaxDeposited] = detaileQuery.Where(s => s.challanDetailRecordNumber == rowOfChallan[challanDetailsChallanNo].ToString()).Select(s => s.TotalTaxDeposited).Sum().ToString("F");
                        }
                        #endregion
                        #region IF Deductee correction mode is delete, then set deductee amount as 0 
                        // Runs for every voucher row whatever its mode, after that voucher's
                        // totals are set. Because detaileQuery re-reads the table, moving this
                        // loop above the totals would make deleted deductees count as 0 in their
                        // voucher's totals.
                        for (int j = 0; j < dsFinalData.Tables[deducteeTableName].Rows.Count; j++)
                        {
                            if (rowOfChallan[challanDetailsChallanNo].ToString() == dsFinalData.Tables[deducteeTableName].Rows[j][deducteeDetailsChallanNo].ToString())//Challan record no
                            {
                                if (dsFinalData.Tables[deducteeTableName].Rows[j][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE")
                                {
                                    // Given the DELETE check just above, the middle test is always
                                    // true. Every deductee marked DELETE on this voucher is
                                    // therefore zeroed, whatever the voucher's mode.
                                    if (dsFinalData.Tables[deducteeTableName].Rows[j][eTDSCorrectionModeColumnName].ToString().ToUpper() == rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() || dsFinalData.Tables[deducteeTableName].Rows[j][eTDSCorrectionModeColumnName].ToString().ToUpper() == "DELETE" || rowOfChallan[eTDSCorrectionModeColumnName].ToString().ToUpper() == "MODIFY")
                                    {
                                        dsFinalData.Tables[deducteeTableName].Rows[j][deducteeTds_Tcs] = "0.00";
                                        dsFinalData.Tables[deducteeTableName].Rows[j][deducteeSurcharge] = "0.00";
                                        dsFinalData.Tables[deducteeTableName].Rows[j][deducteeeduCess] = "0.00";
                                        dsFinalData.Tables[deducteeTableName].Rows[j][deducteeTotalTdsDeducted] = "0.00";
                                        dsFinalData.Tables[deducteeTableName].Rows[j][deducteeTotalTaxDeposited] = "0.00";
                                        // The deduction date is blanked rather than set to a zero
                                        // value.
                                        dsFinalData.Tables[deducteeTableName].Rows[j][dateOnWhichTaxDeducted] = "";
                                        // Scans every BatchHeader row, comparing
                                        // case-insensitively. For 24Q the rate is left blank;
                                        // otherwise it is written as "0.0000".
                                        if ((from row in dsFinalData.Tables["BatchHeader"].Select() where row["FormNumber"].ToString().ToUpper() == "24Q" select row).ToList().Exists(row => row["FormNumber"].ToString().ToUpper() == "24Q"))
                                            dsFinalData.Tables[deducteeTableName].Rows[j][rateAtWhichTaxDeducted] = "";
                                        else
                                            dsFinalData.Tables[deducteeTableName].Rows[j][rateAtWhichTaxDeducted] = "0.0000";
                                        dsFinalData.Tables[deducteeTableName].Rows[j][amountOfPayment_Credit] = "0.00";
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            catch (Exception objException)
            {
                throw;
            }
            // Returns the DataSet that was passed in, changed in place.
            return dsFinalData;
        }
    }
}
