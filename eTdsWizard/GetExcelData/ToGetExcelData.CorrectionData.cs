/*
 * Cleans and completes a correction DataSet in place before it is written out. The DataSet holds
 * corrected and submitted challan and deductee sheets, plus salary sheets when present. Rows with
 * a blank correction mode are dropped, and duplicate corrected rows are written to a text file and
 * rejected. The remaining rows are checked against the submitted sheets by
 * ValidateCorrectedDataWithSubmitted. When a corrected deductee's challan has no matching
 * corrected challan row, the submitted challan row is copied into the corrected challan sheet
 * under the deductee's mode. For form 24Q in Q4, submitted salary details are copied into the
 * corrected salary rows, and the run refuses a correction that changes nothing.
 */
using eTdsWizard.ErrorTracing;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using eTDSWizard;
namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        /// <summary>
        /// Changes dsCorrectionData in place and returns the same instance. Column roles are fixed
        /// by position, not by name. In both corrected sheets column 0 is the correction mode. The
        /// challan number is column 1 of Challan_Corrected and column 2 of Deductee_Corrected, and
        /// the deductee serial is column 1 of Deductee_Corrected. Bad rows raise
        /// InvalidDataException, while blank serial numbers and an unchanged return raise
        /// ApplicationException.
        /// </summary>
        private DataSet GetDataForCorrection(DataSet dsCorrectionData, string selectedFormNo, string selectedQuarter)
        {
            DataRow drcorr = null;
            // Challan numbers that need a submitted challan row copied into the corrected challan
            // sheet; the entry at the same index in listOfPreviousModeDeductee holds the
            // deductee's mode for it.
            List<string> listOfPreviousChallanNo = new List<string>();
            List<string> listOfPreviousModeDeductee = new List<string>();
            // Salary numbers whose submitted details are copied into the corrected salary sheet,
            // with the mode of the corrected row at the same index in modeOfChangedSalaryNo and
            // that row's position in rowOfChangedSalaryNo.
            List<string> listOfModesOfSalary = new List<string>();
            List<string> correctedSalaryNo = new List<string>();
            List<string> modeOfChangedSalaryNo = new List<string>();
            List<int> rowOfChangedSalaryNo = new List<int>();
            string correctedDeducteeTableName = string.Empty, correctedChallanTableName = string.Empty, correctedSalaryTableName = string.Empty,
                   submittedSalaryTableName = string.Empty, submittedChallanTableName = string.Empty, submittedDeducteeTableName = string.Empty;
            // Names the sheet reported when a blank serial number makes a dynamic call fail; it is
            // switched to the salary sheet before the salary numbers are read.
            string currentTableName = string.Empty;
            string colChallanNoDeducteeCorrected, colChallanNoChallanCorrected, challanSerialNoOfSubmitted, correctionModeDeductee, correctionModeChallan,
                   previousDeducteeTableSerialNOColumn, deducteeSerialNoColumnInDeducteeSubmitted, serialNoOfDeducteeSubmitted,
                   salaryNoSubmitted = string.Empty, salaryNoColumnInSalaryCorrected = string.Empty, modeColumnInSalaryCorrected = string.Empty;
            try
            {
                correctedDeducteeTableName = dsCorrectionData.Tables["Deductee_Corrected"].TableName;
                correctedChallanTableName = dsCorrectionData.Tables["Challan_Corrected"].TableName;
                submittedChallanTableName = dsCorrectionData.Tables["Challan_Submitted"].TableName;
                submittedDeducteeTableName = dsCorrectionData.Tables["Deductee_Submitted"].TableName;
                // Column names are read by position and then used as keys, so the sheets must keep
                // this column order for every lookup below.
                colChallanNoDeducteeCorrected = dsCorrectionData.Tables[correctedDeducteeTableName].Columns[2].ToString();
                colChallanNoChallanCorrected = dsCorrectionData.Tables[correctedChallanTableName].Columns[1].ToString();
                challanSerialNoOfSubmitted = dsCorrectionData.Tables["Challan_Submitted"].Columns[0].ToString();
                correctionModeDeductee = dsCorrectionData.Tables[correctedDeducteeTableName].Columns[0].ToString();
                correctionModeChallan = dsCorrectionData.Tables[correctedChallanTableName].Columns[0].ToString();
                previousDeducteeTableSerialNOColumn = dsCorrectionData.Tables["Deductee_Submitted"].Columns[1].ToString();
                deducteeSerialNoColumnInDeducteeSubmitted = dsCorrectionData.Tables[correctedDeducteeTableName].Columns[1].ToString();
                serialNoOfDeducteeSubmitted = dsCorrectionData.Tables["Deductee_Submitted"].Columns[0].ToString();

                // More than five tables means the salary sheets are present; with five or fewer,
                // the salary table and column names stay empty strings.
                if (dsCorrectionData.Tables.Count > 5)
                {
                    submittedSalaryTableName = dsCorrectionData.Tables["Salary_Submitted"].TableName;
                    correctedSalaryTableName = dsCorrectionData.Tables["Salary_Corrected"].TableName;
                    salaryNoColumnInSalaryCorrected = dsCorrectionData.Tables["Salary_Corrected"].Columns[1].ToString();
                    salaryNoSubmitted = dsCorrectionData.Tables["Salary_Submitted"].Columns[0].ToString();
                    modeColumnInSalaryCorrected = dsCorrectionData.Tables["Salary_Corrected"].Columns[0].ToString();

                    // Walks from the last row down so RemoveAt never shifts a row still to be
                    // visited. For example, with rows 0 to 3 and row 1 blank, removing row 1 moves
                    // rows 2 and 3 down, and both were already checked.
                    for (int i = dsCorrectionData.Tables[correctedSalaryTableName].Rows.Count; i > 0; i--)
                    {
                        // DBNull gives an empty string from ToString, so a cell never filled in
                        // also counts as a blank mode.
                        string modeOfChange = dsCorrectionData.Tables[correctedSalaryTableName].Rows[i - 1][modeColumnInSalaryCorrected].ToString();
                        if (string.IsNullOrEmpty(modeOfChange))
                        {
                            dsCorrectionData.Tables[correctedSalaryTableName].Rows.RemoveAt(i - 1);
                            dsCorrectionData.Tables[correctedSalaryTableName].AcceptChanges();
                        }

                    }
                }
                // Same backward sweep for corrected challans; comparing with an empty string also
                // catches DBNull cells, because their ToString is empty.
                if (dsCorrectionData.Tables[correctedChallanTableName].Rows.Count >= 1)
                {
                    for (int i = dsCorrectionData.Tables[correctedChallanTableName].Rows.Count - 1; i >= 0; i--)
                    {
                        string modeOfChange = dsCorrectionData.Tables[correctedChallanTableName].Rows[i][correctionModeChallan].ToString();
                        if (modeOfChange == "")
                        {
                            dsCorrectionData.Tables[correctedChallanTableName].Rows.RemoveAt(i);
                            dsCorrectionData.Tables[correctedChallanTableName].AcceptChanges();
                        }
                    }
                }
                // Deductee rows are swept before correctedChallanNo is built, so that list lines
                // up row for row with the cleaned table and index i can be used on both.
                if (dsCorrectionData.Tables[correctedDeducteeTableName].Rows.Count >= 1)
                {
                    for (int i = dsCorrectionData.Tables[correctedDeducteeTableName].Rows.Count - 1; i >= 0; i--)
                    {
                        string modeOfChange = dsCorrectionData.Tables[correctedDeducteeTableName].Rows[i][correctionModeDeductee].ToString();
                        if (modeOfChange == "")
                        {
                            dsCorrectionData.Tables[correctedDeducteeTableName].Rows.RemoveAt(i);
                            dsCorrectionData.Tables[correctedDeducteeTableName].AcceptChanges();
                        }

                    }
                }
                currentTableName = correctedDeducteeTableName;
                // Field<dynamic> leaves a blank challan cell as null. The later ToString call on
                // that null dynamic value throws RuntimeBinderException, which the outer handler
                // turns into the blank-serial message naming the deductee sheet.
                var correctedChallanNo = dsCorrectionData.Tables[correctedDeducteeTableName].AsEnumerable()
                            .Select(r => new
                            {
                                ChallanNo = r.Field<dynamic>(colChallanNoDeducteeCorrected),
                                ChallanMode = r[correctionModeDeductee].ToString()
                            }).ToList();
                // Everything up to the challan copy runs only when at least one corrected deductee
                // row remains after the sweep.
                if (correctedChallanNo.Count() > 0)
                {
                    // Groups corrected challans by mode and challan number. Anonymous-type keys
                    // compare cell values with Equals, so two rows with the same mode and challan
                    // 5 form one group of two and are reported.
                    var duplicateRecords = dsCorrectionData.Tables[correctedChallanTableName]
                            .AsEnumerable()
                            .GroupBy(r => new { Mode = r[0], ChallanNo = r[1] })
                            .Where(gr => gr.Count() > 1)
                            .Select(s => new
                            {
                                Mode = s.Key.Mode,
                                ChallanNo = s.Key.ChallanNo
                            }).ToList().Distinct();
                    // Only the first duplicate group's mode is tested; blank modes were already
                    // removed by the sweep above.
                    if (duplicateRecords.Count() > 0 && !string.IsNullOrEmpty(duplicateRecords.FirstOrDefault().Mode.ToString()))
                    {
                        // The duplicate keys are written out by CreateTextFileWithInvalidRecord
                        // before the exception stops the run.
                        CreateTextFileWithInvalidRecord(duplicateRecords);
                        throw new InvalidDataException("Duplicate record found in : " + correctedChallanTableName);
                    }
                    // A deductee counts as a duplicate only when mode, challan number and deductee
                    // serial all repeat; the same deductee under two different modes passes.
                    var correctedDeducteeNo = dsCorrectionData.Tables[correctedDeducteeTableName]
                          .AsEnumerable()
                          .GroupBy(r => new { Mode = r[0], ChallanNo = r[2], DeducteeNo = r[1] })
                          .Where(gr => gr.Count() > 1)
                          .Select(s => new
                          {
                              Mode = s.Key.Mode,
                              ChallanNo = s.Key.ChallanNo,
                              DeducteeNo = s.Key.DeducteeNo
                          }).ToList().Distinct();
                    if (correctedDeducteeNo.Count() > 0 && !string.IsNullOrEmpty(correctedDeducteeNo.FirstOrDefault().Mode.ToString()))
                    {
                        CreateTextFileWithInvalidRecord(correctedDeducteeNo);
                        throw new InvalidDataException("Duplicate record found in : " + correctedDeducteeTableName);
                    }

                    //check if all the challan number exist OR duplicate or all the mandatory values are available for correction data
                    ArrayList arrInvalidData = new ArrayList();
                    // ValidateCorrectedDataWithSubmitted replaces arrInvalidData through its out
                    // parameter, so the empty list created above is never inspected itself. The
                    // returned text becomes part of the exception message.
                    StringBuilder msgDeducteeNoError = ValidateCorrectedDataWithSubmitted(dsCorrectionData, correctedChallanTableName,
                         submittedChallanTableName, correctedDeducteeTableName, submittedDeducteeTableName, correctionModeDeductee, correctedSalaryTableName, submittedSalaryTableName,
                         colChallanNoChallanCorrected, challanSerialNoOfSubmitted, colChallanNoDeducteeCorrected, previousDeducteeTableSerialNOColumn,
                         deducteeSerialNoColumnInDeducteeSubmitted, serialNoOfDeducteeSubmitted, salaryNoColumnInSalaryCorrected, salaryNoSubmitted, modeColumnInSalaryCorrected, correctionModeChallan, out arrInvalidData);

                    if (arrInvalidData.Count > 0)
                    {
                        CreateTextFileWithInvalidRecord(arrInvalidData);
                        throw new InvalidDataException("Invalid record found in " + msgDeducteeNoError.ToString());
                    }

                    // Looks each corrected deductee's challan number up in the submitted challan
                    // sheet through the column name taken from the corrected challan sheet, so
                    // both sheets must share that header.
                    for (int i = 0; i < correctedChallanNo.Count; i++)
                    {
                        for (int j = 0; j < dsCorrectionData.Tables[submittedChallanTableName].Rows.Count; j++)
                        {
                            if (correctedChallanNo.ElementAt(i).ChallanNo.ToString() == dsCorrectionData.Tables[submittedChallanTableName].Rows[j][colChallanNoChallanCorrected].ToString())
                            {
                                string modeOFChange = string.Empty;
                                string challanNo = correctedChallanNo.ElementAt(i).ChallanNo.ToString();
                                currentTableName = correctedDeducteeTableName;
                                // Collects corrected challan rows for this number; Equals on the
                                // cell object matches only when the cell holds the same string.
                                var dwNo = (from r in dsCorrectionData.Tables[correctedChallanTableName].AsEnumerable()
                                            where r[1].Equals(challanNo)
                                            select new
                                            {
                                                challanNo = r[colChallanNoChallanCorrected],
                                                challanMode = r[correctionModeChallan].ToString()
                                            }).ToList();
                                // If the challan already has a corrected row in mode W or D equal
                                // to the deductee's mode, nothing is copied. For example, deductee
                                // mode D with a challan row in D is skipped, while deductee mode U
                                // with a challan row in D goes on.
                                if (dwNo.Count() > 0 && dwNo.AsEnumerable().Any(gr => (gr.challanMode == "W" || gr.challanMode == "D") && gr.challanMode == correctedChallanNo.ElementAt(i).ChallanMode.ToString()))
                                {
                                    continue;
                                }

                                // Row i of the deductee sheet is the row that produced entry i of
                                // correctedChallanNo, since the list was built from the cleaned
                                // table in order.
                                modeOFChange = dsCorrectionData.Tables[correctedDeducteeTableName].Rows[i][correctionModeDeductee].ToString();
                                if (!string.IsNullOrEmpty(challanNo))
                                {
                                    // The break stops at the first matching submitted challan, so
                                    // each deductee row records its challan at most once.
                                    listOfPreviousChallanNo.Add(challanNo);
                                    listOfPreviousModeDeductee.Add(modeOFChange);
                                    break;
                                }
                            }
                        }
                    }

                    #region Set Remark InvalidChallanNo

                    // Remarks and the submitted-only helper columns are removed so the positional
                    // copy below finds a target for every column it copies; that copy writes
                    // submitted column k into corrected column k+1.
                    if (dsCorrectionData.Tables[correctedChallanTableName].Columns.Contains("Remarks"))
                        dsCorrectionData.Tables[correctedChallanTableName].Columns.Remove("Remarks");


                    if (dsCorrectionData.Tables[submittedChallanTableName].Columns.Contains("ChallanMatchingIndicator"))
                        dsCorrectionData.Tables[submittedChallanTableName].Columns.Remove("ChallanMatchingIndicator");

                    if (dsCorrectionData.Tables[submittedChallanTableName].Columns.Contains("TIN Challan Pending Balance Amount"))
                        dsCorrectionData.Tables[submittedChallanTableName].Columns.Remove("TIN Challan Pending Balance Amount");

                    if (dsCorrectionData.Tables[submittedChallanTableName].Columns.Contains("Expected Deductee Serial Number for New Deductee"))
                        dsCorrectionData.Tables[submittedChallanTableName].Columns.Remove("Expected Deductee Serial Number for New Deductee");

                    // For each recorded challan, a new corrected row gets the deductee's mode in
                    // column 0 and the submitted row's values after it. Submitted column 0, the
                    // challan serial, lands in corrected column 1, the challan number slot.
                    for (int i = 0; i < listOfPreviousChallanNo.Count; i++)
                    {
                        drcorr = dsCorrectionData.Tables[correctedChallanTableName].NewRow();
                        // The new row is added only when a submitted row with the same serial is
                        // found; otherwise it is never attached to the table.
                        for (int j = 0; j < dsCorrectionData.Tables["Challan_Submitted"].Rows.Count; j++)
                        {
                            if (listOfPreviousChallanNo[i].ToString() == dsCorrectionData.Tables["Challan_Submitted"].Rows[j][challanSerialNoOfSubmitted].ToString())
                            {
                                drcorr[0] = listOfPreviousModeDeductee[i].ToString();
                                for (int k = 0; k < dsCorrectionData.Tables["Challan_Submitted"].Columns.Count; k++)
                                {
                                    drcorr[k + 1] = dsCorrectionData.Tables["Challan_Submitted"].Rows[j][k].ToString();
                                }
                            }
                            else
                            {
                                continue;
                            }
                            // Rows added here come after the duplicate check, which has already
                            // run on the corrected challan sheet.
                            dsCorrectionData.Tables[correctedChallanTableName].Rows.Add(drcorr);
                            break;
                        }
                    }
                    #endregion
                }
                // Salary details are handled only for form 24Q in quarter Q4.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                {
                    try
                    {
                        correctedSalaryNo = dsCorrectionData.Tables[correctedSalaryTableName].AsEnumerable()
                            .Select(s => (string)s.Field<dynamic>(salaryNoColumnInSalaryCorrected).ToString()).ToList();
                    }
                    catch (RuntimeBinderException ex)
                    {
                        // Switches the reported sheet before rethrowing, so a blank salary number
                        // yields the blank-serial message naming the salary sheet.
                        currentTableName = correctedSalaryTableName;
                        throw ex;
                    }
                    if (correctedSalaryNo.Count() > 0)
                    {
                        // Salary rows count as duplicates when both mode and salary number repeat.
                        var duplicateSalary = dsCorrectionData.Tables[correctedSalaryTableName]
                           .AsEnumerable()
                           .GroupBy(r => new { Mode = r[0], SalaryNo = r[1] })
                           .Where(gr => gr.Count() > 1)
                           .Select(s => new
                           {
                               Mode = s.Key.Mode,
                               SalaryNo = s.Key.SalaryNo
                           }).ToList().Distinct();
                        if (duplicateSalary.Count() > 0 && !string.IsNullOrEmpty(duplicateSalary.FirstOrDefault().Mode.ToString()))
                        {
                            CreateTextFileWithInvalidRecord(duplicateSalary);
                            throw new InvalidDataException("Duplicate record found in : " + correctedSalaryTableName);
                        }
                        // Builds the list of salary numbers whose submitted details are copied. A
                        // number with any row in mode A is left out, and blank numbers are
                        // ignored.
                        for (int i = 0; i < correctedSalaryNo.Count; i++)
                        {
                            string salaryNo = correctedSalaryNo[i].ToString();
                            if (!string.IsNullOrEmpty(correctedSalaryNo[i].ToString()))
                            {
                                var result = dsCorrectionData.Tables[correctedSalaryTableName].AsEnumerable()
                                        .Where(r => r[salaryNoColumnInSalaryCorrected].ToString() == salaryNo && r[modeColumnInSalaryCorrected].ToString() == "A")
                                        .Select(r => r[modeColumnInSalaryCorrected].ToString())
                                        .ToList();
                                if (result.Count() > 0)
                                {
                                    continue;
                                }
                                listOfModesOfSalary.Add(correctedSalaryNo[i].ToString());
                                modeOfChangedSalaryNo.Add(dsCorrectionData.Tables[correctedSalaryTableName].Rows[i][modeColumnInSalaryCorrected].ToString());
                                rowOfChangedSalaryNo.Add(i);
                            }
                        }
                        // These two submitted-only columns are removed so the copy below maps
                        // submitted columns onto corrected ones by position.
                        if (dsCorrectionData.Tables[submittedSalaryTableName].Columns.Contains("IS PAN Valid"))
                            dsCorrectionData.Tables[submittedSalaryTableName].Columns.Remove("IS PAN Valid");
                        if (dsCorrectionData.Tables[submittedSalaryTableName].Columns.Contains("PAN Change Counter"))
                            dsCorrectionData.Tables[submittedSalaryTableName].Columns.Remove("PAN Change Counter");

                        // For each recorded number, the matching submitted row is found by its
                        // column 0. Submitted columns from 1 on then go to corrected column l+1,
                        // past the mode and salary-number columns, so submitted column 1 lands in
                        // corrected column 2.
                        for (int i = 0; i < listOfModesOfSalary.Count; i++)
                        {
                            for (int j = 0; j < dsCorrectionData.Tables[submittedSalaryTableName].Rows.Count; j++)
                            {
                                if (listOfModesOfSalary[i].ToString() == dsCorrectionData.Tables[submittedSalaryTableName].Rows[j][salaryNoSubmitted].ToString())
                                {
                                    for (int l = 1; l < dsCorrectionData.Tables[submittedSalaryTableName].Columns.Count; l++)
                                    {
                                        // The target is the corrected salary row the number was
                                        // recorded from, whatever rows were left out before it.
                                        dsCorrectionData.Tables[correctedSalaryTableName].Rows[rowOfChangedSalaryNo[i]][l + 1] =
                                            dsCorrectionData.Tables[submittedSalaryTableName].Rows[j][l].ToString();
                                    }
                                    // Only the first submitted row with that number is copied.
                                    break;
                                }
                            }
                        }

                    }
                }

                // A return counts as unchanged only when no corrected challan row remains (and no
                // corrected salary row, when salary sheets exist) and the Deductor table's
                // Corrected and Corrected1 columns hold no value.
                if (dsCorrectionData.Tables.Count > 5)
                {
                    if (dsCorrectionData.Tables[correctedChallanTableName].Rows.Count == 0 && dsCorrectionData.Tables["Salary_Corrected"].Rows.Count == 0)
                    {
                        int deductorTableIndex = dsCorrectionData.Tables.IndexOf("Deductor");
                        // A non-null entry in either Deductor column counts as a deductor-level
                        // change and lets the run go on.
                        var deductorCorrected = dsCorrectionData.Tables[deductorTableIndex].AsEnumerable().Where(s => s.Field<string>("Corrected") != null).Select(s => s.Field<string>("Corrected")).ToList();
                        var deductor_old_Corrected = dsCorrectionData.Tables[deductorTableIndex].AsEnumerable().Where(s => s.Field<string>("Corrected1") != null).Select(s => s.Field<string>("Corrected1")).ToList();
                        if (deductorCorrected.Count == 0 && deductor_old_Corrected.Count == 0)
                        {
                            throw new ApplicationException("Correction can not be carried out,because no changes has been done..!");
                        }
                    }
                }
                else
                {
                    // Without salary sheets, only the challan sheet and the deductor columns are
                    // checked.
                    if (dsCorrectionData.Tables[correctedChallanTableName].Rows.Count == 0)
                    {
                        int deductorTableIndex = dsCorrectionData.Tables.IndexOf("Deductor");
                        var deductorCorrected = dsCorrectionData.Tables[deductorTableIndex].AsEnumerable().Where(s => s.Field<string>("Corrected") != null).Select(s => s.Field<string>("Corrected")).ToList();
                        var deductor_old_Corrected = dsCorrectionData.Tables[deductorTableIndex].AsEnumerable().Where(s => s.Field<string>("Corrected1") != null).Select(s => s.Field<string>("Corrected1")).ToList();
                        if (deductorCorrected.Count == 0 && deductor_old_Corrected.Count == 0)
                        {
                            throw new ApplicationException("Correction can not be carried out,because no changes has been done..!");
                        }
                    }
                }
            }
            catch (InvalidDataException ex)
            {
                // Rethrows with the message only; InvalidDataException skips the logging in the
                // general handler below.
                throw new InvalidDataException(ex.Message);
            }
            catch (RuntimeBinderException ex)
            {
                // A null dynamic value read from a blank serial cell lands here, and
                // currentTableName says which sheet held it.
                throw new ApplicationException("The challan serial number & deductee serial number can not be blank in " + currentTableName + " sheet.");
            }
            catch (Exception ex)
            {
                // Every other failure, including the no-changes ApplicationException, is logged
                // before being rethrown.
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message);
                throw ex;
            }
            // Returns the DataSet that was passed in, with blank-mode rows removed and the
            // submitted details copied in.
            return dsCorrectionData;
        }
    }
}
