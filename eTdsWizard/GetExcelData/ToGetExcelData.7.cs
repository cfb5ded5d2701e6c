/*
 * Compares a data set holding corrected and originally submitted tax-deduction sheets, and
 * collects the records that exist only in the corrected data: challans marked with the addition
 * mode, deductees under each challan number, and salary rows. ValidateCorrectedDataWithSubmitted
 * returns the names of the sheets involved and hands back the offending records as anonymous
 * objects in an ArrayList. CreateTextFileWithInvalidRecord takes such a sequence, writes one
 * record per line to a text file beside the executable and opens that file. Both methods log
 * exceptions rather than throw them, so callers always get a result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Function to get the no of corrected challan through which no of deductee is corrected
        /// </summary>
        private StringBuilder ValidateCorrectedDataWithSubmitted(DataSet dsCorrectionData, 
            string tableChallanCorrected, string tableChallanSubmitted, 
            string tableDeducteeCorrected, string tableDeducteeSubmitted, 
            string correctionModeDeductee, string tableSalaryCorrected, 
            string tableSalarySubmitted, string colChallanNoChallanCorrected, 
            string colChallanNoChallanSubmitted, string colChallanNoDeducteeCorrected, 
            string colChallanNoDeducteeSubmitted, string colDeducteeCorrected, 
            string colDeducteeSubmitted, string nameOfColumnSerialNoOfEmpCorrected, 
            string nameOfColumnSerialNoOfEmpSubmitted, string nameOfColumnModeOfCorrectionFromCorrected, 
            string correctionModeChallan, out ArrayList arrayListWithData)
        {
            // The out list is created before the try block, so the caller gets a non-null list
            // even when an exception ends the method early.
            arrayListWithData = new ArrayList();
            StringBuilder strSheet = new StringBuilder();
            // Any exception is only logged, so the returned sheet names and the list hold whatever
            // was collected before the failure.
            try
            {                
                //Get Max ChallanRunningNo from Submitted Sheet i.e Sheet Last Record ChallanRunningNo              
                List<string> lst=dsCorrectionData.Tables[tableChallanSubmitted].AsEnumerable().Select(t =>
                 t.Field<string>(colChallanNoChallanSubmitted)).Distinct().ToList();
                int MaxChallanRunningNumber = Convert.ToInt32(lst.Last());

                //Get all Those challan which are corrected by using mode ADD in Submitted Sheet
                var lstCorrectionModeChallan = dsCorrectionData.Tables[tableChallanCorrected].AsEnumerable()
                    .Where(ChallanMode => ChallanMode != null &&
                           (ChallanMode.Field<string>(nameOfColumnModeOfCorrectionFromCorrected)) != null &&
                           ChallanMode.Field<string>(nameOfColumnModeOfCorrectionFromCorrected).ToString()
                               .Equals(correctionModeChallan, StringComparison.OrdinalIgnoreCase)).Select(Row => new
                               {
                                   ChallanNo = Row.Field<object>(colChallanNoChallanCorrected)
                               }).ToList();

                if (lstCorrectionModeChallan.Count() > 0)//if challan corrected by challan correction mode=Additition =ADD
                {
                    // The challan sheet name is added once, with two leading spaces, no matter how
                    // many challans match.
                    strSheet.Append("  SheetName=" + tableChallanCorrected);
                    foreach (var item in lstCorrectionModeChallan)
                    {
                        // Entries stay anonymous objects. The list mixes three shapes: { ChallanNo
                        // }, { ChallanNo, DeducteeNo } and { SalaryRecordNo }. The caller prints
                        // them through their ToString.
                        arrayListWithData.Add(new { ChallanNo = item.ChallanNo });
                    }
                }

                //for each challan
                int challanNo = 0;
                int maxChallan =Convert.ToInt32( dsCorrectionData.Tables[tableChallanSubmitted].AsEnumerable().
                    Max(x => Convert.ToInt32(x.Field<object>(colChallanNoChallanSubmitted))));

                //Get One by One challan
                for (challanNo = 1; challanNo <= maxChallan; challanNo++)
                {
                    //Get Deductees Corrected in Those challan which are corrected by using mode ADD in Submitted Sheet
                    List<object> lstCorrectedDeductees = dsCorrectionData.Tables[tableDeducteeCorrected]
                        .AsEnumerable().Where(challanNoDeducteeCorrectedSheet =>
                        challanNoDeducteeCorrectedSheet!=null &&
                           challanNoDeducteeCorrectedSheet.Field<object>(colChallanNoDeducteeCorrected) !=null && 
                           challanNoDeducteeCorrectedSheet.Field<object>(colChallanNoDeducteeCorrected).ToString()
                               .Equals(challanNo.ToString(), StringComparison.OrdinalIgnoreCase))
                               .Select<DataRow, object>(Row => Row.Field<object>(colDeducteeCorrected).ToString()).ToList();
                       
                    //Get Deductees in those challan which are corrected by using NULL Mode in submitted sheet
                    List<object> lstCorrectedDeducteesInSubmittedSheet = dsCorrectionData.Tables[tableDeducteeSubmitted]
                        .AsEnumerable().Where(challanNoDeducteeSubmittedSheet => challanNoDeducteeSubmittedSheet!=null &&
                           challanNoDeducteeSubmittedSheet.Field<object>(colChallanNoDeducteeSubmitted)!=null &&
                           challanNoDeducteeSubmittedSheet.Field<object>(colChallanNoDeducteeSubmitted).ToString()
                               .Equals(challanNo.ToString(), StringComparison.OrdinalIgnoreCase)
                            ).Select<DataRow, object>(Row => Row.Field<object>(colDeducteeSubmitted).ToString()).ToList();

                    // A challan is checked only when it has corrected deductees and also deductees
                    // in the submitted sheet, so deductees under a challan that has no submitted
                    // deductees are never listed.
                    if (lstCorrectedDeductees.Count > 0)
                    {
                        if (lstCorrectedDeducteesInSubmittedSheet.Count > 0)
                        {
                            if (lstCorrectedDeductees.Except(lstCorrectedDeducteesInSubmittedSheet).Any())
                            {                        
                                // This append sits inside the per-challan loop, so the deductee
                                // sheet name can appear once for each challan that qualifies.
                                strSheet.Append("  SheetName=" + tableDeducteeCorrected);
                                foreach (dynamic item in lstCorrectedDeductees)
                                {                               
                                    // Both lists hold ToString values, so Contains compares
                                    // strings. For example, if challan 2 has corrected deductees
                                    // "1","2","3" and submitted "1","2", only { ChallanNo = 2,
                                    // DeducteeNo = "3" } is added.
                                    if (!lstCorrectedDeducteesInSubmittedSheet.Contains(item))
                                    {
                                        arrayListWithData.Add(new { ChallanNo = challanNo, DeducteeNo = item.ToString() });
                                    }
                                }
                            }
                        }
                    }
                }

                //Validate Salary Sheet only if sheet is present
                if (dsCorrectionData.Tables.Count > 5)
                {
                    int maxSalaryRecordSubmitted = Convert.ToInt32(dsCorrectionData.Tables[tableSalarySubmitted].AsEnumerable().
                        Max(x => Convert.ToInt32(x.Field<object>(nameOfColumnSerialNoOfEmpSubmitted))));
                    List<object> lstCorrectedSalaries = dsCorrectionData.Tables[tableSalaryCorrected]
                        .AsEnumerable().Where(challanNoSalaryCorrectedSheet =>
                            challanNoSalaryCorrectedSheet.Field<object>(nameOfColumnSerialNoOfEmpCorrected) != null &&
                            Convert.ToInt32(challanNoSalaryCorrectedSheet.Field<object>(nameOfColumnSerialNoOfEmpCorrected)) > maxSalaryRecordSubmitted)
                                .Select<DataRow, object>(Row => new { SalaryRecordNo = Row.Field<object>(nameOfColumnSerialNoOfEmpCorrected) }).ToList();

                    if (lstCorrectedSalaries.Count() > 0)
                    {
                        strSheet.Append("  SheetName=" + tableSalaryCorrected);
                        foreach (dynamic item in lstCorrectedSalaries)
                        {
                            // The projection keeps the property name, so each entry prints as {
                            // SalaryRecordNo = ... }.
                            arrayListWithData.Add(new { item.SalaryRecordNo });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog("Inside ValidateCorrectedDataWithSubmitted() function" + ex.Message);
            }
            return strSheet;
        }
        /// <summary>
        /// Function to view the List Of Invalid Record
        /// </summary>
        /// <param name="lstOfDuplicateRecord"></param>
        private void CreateTextFileWithInvalidRecord(object lstOfDuplicateRecord)
        {
            string strFilePath=string.Empty;
            try
            {
                // The file has a fixed name in the application's startup folder, so every call
                // overwrites the previous list.
                string path = Application.StartupPath + "\\InvalidRecord.txt";
                TextWriter _testData = new StreamWriter(path);
                if (!File.Exists(path))
                {
                    File.Create(path);
                }

                _testData.Write(DateTime.Now);
                _testData.Close();
                strFilePath=path;

                StreamWriter file = new StreamWriter(strFilePath);               
                StringBuilder strFinal = new StringBuilder();
                strFinal.Append("---------------------List Of Invalid Record---------------------------");
                // The argument is enumerated dynamically, so any enumerable works. Each item is
                // written through its ToString, which for the anonymous objects built above gives
                // text such as "{ ChallanNo = 3, DeducteeNo = 7 }".
                foreach (dynamic item in (dynamic)lstOfDuplicateRecord)
                {
                    strFinal.Append(Environment.NewLine);
                    strFinal.Append(item);
                }
                // WriteLine adds one trailing newline after the header and all the records.
                file.WriteLine(strFinal.ToString());
                file.Close();
            }
            catch (Exception ex)
            {
                // A failure is only logged; the finally block still runs.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message);
            }
            finally
            {
                // strFilePath is set only after the first writer closes, so the file is opened
                // only if that step succeeded, even if writing the records failed afterwards.
                if (!string.IsNullOrEmpty(strFilePath))
                {
                    // Starting a process with a file name opens the text file in the program the
                    // shell has registered for it.
                    Process P = new Process();
                    P.StartInfo.FileName = strFilePath;
                    P.Start(); 
                }
            }
        }
    }
}
