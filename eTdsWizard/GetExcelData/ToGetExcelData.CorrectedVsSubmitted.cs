using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using eTdsWizard.ErrorTracing;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Resources;
using System.Data.SqlTypes;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Compares the corrected workbook with the filed data in dsCorrectionData. Returns one "
        /// SheetName=&lt;table&gt;" entry for each check that finds rows, and fills
        /// arrayListWithData with anonymous objects that hold those rows' keys. Any exception is
        /// logged and passed on to the caller.
        /// </summary>
        private StringBuilder ValidateCorrectedDataWithSubmitted(   DataSet dsCorrectionData,
                                                                    #region Challan_Deductee
                                                                    string tableChallanCorrected,
                                                                    string tableChallanSubmitted,
                                                                    string tableDeducteeCorrected,
                                                                    string tableDeducteeSubmitted,
                                                                    string correctionModeDeductee,
                                                                    #endregion

                                                                    #region Salary_Details
                                                                    string tableSalaryCorrected,
                                                                    string tableSalarySubmitted,
                                                                    #endregion

                                                                    #region Columns_Used                                        
                                                                    // Challan
                                                                    string colChallanNoChallanCorrected,
                                                                    string colChallanNoChallanSubmitted,
                                                                    //Deductee
                                                                    string colChallanNoDeducteeCorrected,
                                                                    string colChallanNoDeducteeSubmitted,
                                                                    string colDeducteeCorrected,
                                                                    string colDeducteeSubmitted,
                                                                    //Salary Details
                                                                    string nameOfColumnSerialNoOfEmpCorrected,
                                                                    string nameOfColumnSerialNoOfEmpSubmitted,
                                                                    string nameOfColumnModeOfCorrectionFromCorrected,
                                                                    #endregion

                                                                   string correctionModeChallan,

                                                                    #region outarrsy
                                                                    out ArrayList arrayListWithData
                                                                    #endregion
                                                                    )
        {
            // Assigned before the try so the out parameter is always set, even when a check
            // throws.
            arrayListWithData = new ArrayList();
            StringBuilder strErrReport = new StringBuilder();
            try
            {
                #region Process of checking for Correction => Validating number of Challan with submitted - Challan

                // you can use distinct challan and get the last available max challan, other wise there is a chance of no sufficient records for detail and salary.
                //And its time consuming process.

                //Here first you take from user list of all distinct available challans, and take out for max challan number from it later on in for loop.   
                //You have to do this process becuse you dont know about error state of the submitted data. So there is no other sure way bellow or above, you can apply this error state in the try catch error
                List<string> challanList = dsCorrectionData.Tables[tableChallanSubmitted].AsEnumerable().Select(a => a.Field<string>(colChallanNoChallanSubmitted)).Distinct().ToList();

                // The highest value is taken, whatever the order of the rows in the filed challan
                // sheet. It throws on an empty sheet, and Convert.ToInt32 returns 0 for a
                // null number.
                int MaxChallanRunningNumber = challanList.Max(c => System.Convert.ToInt32(c));
                // When no number is above 0, the entry before the last is taken. With only one
                // distinct value, index ctchallanList - 2 is -1 and throws.
                if (MaxChallanRunningNumber == 0)
                {
                    int ctchallanList = challanList.Count;
                    MaxChallanRunningNumber = System.Convert.ToInt32(challanList[ctchallanList - 2].ToString());
                }

                // Corrected challans numbered above the filed maximum must be marked ADD. For
                // example, with a filed maximum of 5, challan 6 with mode "UPDATE" is reported. A
                // null mode value is treated as blank.
                var challanNoCorrected = dsCorrectionData.Tables[tableChallanCorrected].AsEnumerable().Where(s => ((System.Convert.ToInt32(s.Field<dynamic>(colChallanNoChallanCorrected)) > MaxChallanRunningNumber) &&
                    System.Convert.ToString(s.Field<object>(correctionModeChallan)).Trim().ToUpper() != "ADD")).Select(s => new { ChallanNo = s.Field<object>(colChallanNoChallanCorrected) }).ToList();
                if (challanNoCorrected.Count() > 0)
                {
                    strErrReport.Append("  SheetName=" + tableChallanCorrected);

                    foreach (var challanRecord in challanNoCorrected)
                    {
                        arrayListWithData.Add(new
                        {
                            ChallanNo = challanRecord.ChallanNo
                        });
                    }
                }
                #endregion

                #region Process of checking for Correction => Validating count of Deductee for Challan and submitted - Challan

                // Like the challan check above, this takes the highest number in the column, so
                // challan 10 counts above challan 9.
                int MaximumChallanNo = dsCorrectionData.Tables[tableChallanSubmitted].AsEnumerable().Max(s => System.Convert.ToInt32(s.Field<object>(colChallanNoChallanSubmitted)));
                // Assumes challan numbers run from 1 to the maximum with no gaps. A missing number
                // simply yields empty lists.
                for (int challanNo = 1; challanNo <= MaximumChallanNo; challanNo++)
                {
                    var deducteeListInCorrectedChallan = dsCorrectionData.Tables[tableDeducteeCorrected].AsEnumerable()
                        .Where(s => ((System.Convert.ToInt32(s.Field<dynamic>(colChallanNoDeducteeCorrected)) == challanNo) &&
                                s.Field<dynamic>(correctionModeDeductee).Trim().ToUpper() != "ADD"))
                        .Select(s => (System.Convert.ToInt32(s.Field<dynamic>(colDeducteeCorrected)))).ToList();

                    var deducteeListInSubmitedChallan = dsCorrectionData.Tables[tableDeducteeSubmitted].AsEnumerable()
                        .Where(s => (System.Convert.ToInt32(s.Field<dynamic>(colChallanNoDeducteeSubmitted)) == challanNo))
                        .Select(s => (System.Convert.ToInt32(s.Field<dynamic>(colDeducteeSubmitted))))
                        .ToList();

                    // A challan with no filed deductees is still checked, so all of its corrected
                    // deductees not marked ADD are reported.
                    if (deducteeListInCorrectedChallan.Count > 0)
                    {
                        // A corrected deductee that is not marked ADD must already exist under the
                        // same challan number in the filed data. Comparison is by integer value,
                        // so "007" and "7" match.
                        if (deducteeListInCorrectedChallan.Any(d => !deducteeListInSubmitedChallan.Contains(d)))
                        {
                            strErrReport.Append("  SheetName=" + tableDeducteeCorrected);
                            // A duplicate corrected deductee number is added to the list once for
                            // every row it appears in.
                            foreach (var deductee in deducteeListInCorrectedChallan)
                            {
                                if (!deducteeListInSubmitedChallan.Contains(deductee))
                                {
                                    arrayListWithData.Add(new
                                    {
                                        ChallanNo = challanNo,
                                        Deductee = deductee.ToString()
                                    });
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Process of checking of Corrected Salary details and number match with submitted Salary details

                // The salary check runs only when the set holds more than five tables. With five
                // or fewer, salary rows are never checked.
                if (dsCorrectionData.Tables.Count > 5) //Which is constant for our wizard.
                {
                    // Salary rows use the same rule as challans: a serial number above the filed
                    // maximum needs mode ADD. For example, with a filed maximum of 120, serial 121
                    // with mode "UPDATE" is flagged. With no filed salary rows (as in Q1 to Q3) the
                    // filed maximum is 0.
                    int maxSalaryRecordSubmitted = dsCorrectionData.Tables[tableSalarySubmitted].AsEnumerable().Select(s => System.Convert.ToInt32(s.Field<object>(nameOfColumnSerialNoOfEmpSubmitted))).DefaultIfEmpty().Max();
                    var salaryListInCorrected = dsCorrectionData.Tables[tableSalaryCorrected].AsEnumerable()
                        .Where(s => ((  System.Convert.ToInt32(s.Field<dynamic>(nameOfColumnSerialNoOfEmpCorrected)) > maxSalaryRecordSubmitted) &&
                                s.Field<dynamic>(nameOfColumnModeOfCorrectionFromCorrected).Trim().ToUpper() != "ADD"))
                        .Select(s => System.Convert.ToInt32(s.Field<dynamic>(nameOfColumnSerialNoOfEmpCorrected))).ToList();


                    if (salaryListInCorrected.Count() > 0)
                    {
                        strErrReport.Append("  SheetName=" + tableSalaryCorrected);
                        foreach (var salaryCount in salaryListInCorrected)
                        {
                            arrayListWithData.Add(new
                            {
                                SalaryCount = salaryCount
                            });
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is passed on, so a failed check is not
                // taken for no errors found.
                eTdsWizard.ErrorTracing.Logger.WriteLog("Inside ValidateCorrectedDataWithSubmitted() function" + ex.Message);
                throw;
            }
            return strErrReport;
        }
    }
}
