/*
 * Prepares a correction workbook, held as a DataSet of corrected and submitted challan and
 * deductee sheets plus a Deductor sheet, with salary sheets read only when the set holds more than
 * five tables. It drops corrected rows that have no mode of correction and rejects duplicate
 * corrections. For each deductee correction whose challan is not already in the corrected challan
 * sheet under the same mode, the submitted challan row is copied into the corrected challan sheet
 * with that mode. For Form 24Q in Q4, each corrected salary row is filled from its submitted
 * salary row. Blank serials, duplicates and a workbook with no changes end in exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using eTDSWizard.Model;
using eTDSWizard.ValidationLib;
using eTdsWizard.ErrorTracing;
using eTDSWizard.DataUtilityManagers;
using eTDSWizard.LogicalValidationLib;
using System.Collections;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {        
        #region GetCorrectionData
        /// <summary>
        /// Returns the same DataSet it was given, changed in place. Sheets are found by fixed table
        /// names, and most columns by position: column 0 of each corrected sheet is the mode of
        /// correction. The tables "Challan_Corrected", "Deductee_Corrected", "Challan_Submitted",
        /// "Deductee_Submitted" and "Deductor" must exist.
        /// </summary>
        private DataSet GetDataForCorrection(DataSet dsCorrectionData,string selectedFormNo,string selectedQuarter)
        {
            // ModeCombo and SerialNoModeCombo are parallel lists: index k pairs the challan serial
            // in SerialNoModeCombo[k] with the mode in ModeCombo[k].
            List<string> ModeCombo = new List<string>();
            List<string> SerialNoModeCombo = new List<string>();
            // SalarySerialNoCombo[i] is paired with SalaryModeCombo[i]. Index i must also match
            // row i of the corrected salary sheet, because the copy loop below writes into
            // Rows[i].
            List<string> SalarySerialNoCombo = new List<string>();
            List<string> SalaryModeCombo = new List<string>();
            // Names the sheet given in the blank-serial error message. It is set just before each
            // projection that calls ToString on a dynamic cell value, so the outer
            // RuntimeBinderException handler can report where the blank was found.
            string sheetnameForError = string.Empty;
            try
            {
                string challanSheetname = dsCorrectionData.Tables["Challan_Corrected"].TableName;
                string deducteeSheetname = dsCorrectionData.Tables["Deductee_Corrected"].TableName;
                string submittedChallanShietName = dsCorrectionData.Tables["Challan_Submitted"].TableName;
                string submitedDeducteeSheetName = dsCorrectionData.Tables["Deductee_Submitted"].TableName;
                // Column headers are read by position. Deductee corrected is laid out as mode (0),
                // deductee serial (1), challan serial (2). Challan corrected is laid out as mode
                // (0), challan serial (1). Challan submitted has the challan serial at position 0.
                string nameOfColumnDeducteeChallanSerialNoInCorrected = dsCorrectionData.Tables[deducteeSheetname].Columns[2].ToString();
                string nameOfColumnChallanSerialNoInCorrected = dsCorrectionData.Tables[challanSheetname].Columns[1].ToString();
                string nameofColumnChallanSerialNoInSubmitted = dsCorrectionData.Tables[submittedChallanShietName].Columns[0].ToString();
                string nameOfColumnModeOfCorrectionFromDeducteeCorrected = dsCorrectionData.Tables[deducteeSheetname].Columns[0].ToString();
                string nameOfColumnModeOfCorrectionFromChallanCorrected = dsCorrectionData.Tables[challanSheetname].Columns[0].ToString();
                string nameOfColumnDeducteeSerialNoOfInSubmitted = dsCorrectionData.Tables[submitedDeducteeSheetName].Columns[1].ToString();

                string nameOfColumnSerialNoOfDeducteeInCorrected = dsCorrectionData.Tables[deducteeSheetname].Columns[1].ToString();
                string nameOfColumnSerialNoOfDeducteeInSubmitted = dsCorrectionData.Tables[submitedDeducteeSheetName].Columns[0].ToString();
                DataRow newRow = null;
                string sheetNameForCorrectingSerialNoWithChallanSerialNo = string.Empty;
                string submittedSalarySheetname = string.Empty;
                string correctedSalarySheetname = string.Empty;
                string nameOfColumnSerialNoOfEmpCorrected = string.Empty;
                string nameofColumnChallanSerialNoInSubmittedSalary = string.Empty;
                string nameOfColumnModeOfCorrectionFromCorrected = string.Empty;
                // Only a six-or-more-table set has salary sheets. Otherwise the salary names stay
                // empty strings, and the 24Q/Q4 branch below depends on them.
                if (dsCorrectionData.Tables.Count > 5)
                {
                    submittedSalarySheetname = dsCorrectionData.Tables["Salary_Submitted"].TableName;
                    correctedSalarySheetname = dsCorrectionData.Tables["Salary_Corrected"].TableName;
                    nameOfColumnSerialNoOfEmpCorrected = dsCorrectionData.Tables[correctedSalarySheetname].Columns[1].ToString();
                    nameofColumnChallanSerialNoInSubmittedSalary = dsCorrectionData.Tables[submittedSalarySheetname].Columns[0].ToString();
                    nameOfColumnModeOfCorrectionFromCorrected = dsCorrectionData.Tables[correctedSalarySheetname].Columns[0].ToString();                    
                    if (dsCorrectionData.Tables[correctedSalarySheetname].Rows.Count >= 1)
                    {
                        int rowcount = dsCorrectionData.Tables[correctedSalarySheetname].Rows.Count;
                        // Forward scan. After a row is removed, rowcount is refreshed and i is
                        // stepped back, so the row that slid into index i is examined next and no
                        // row is skipped.
                        for (int i = 0; i < rowcount; i++)
                        {
                            string modeOfCorrection = dsCorrectionData.Tables[correctedSalarySheetname].Rows[i][nameOfColumnModeOfCorrectionFromCorrected].ToString();
                            if (string.IsNullOrEmpty(modeOfCorrection))
                            {
                                dsCorrectionData.Tables[correctedSalarySheetname].Rows.RemoveAt(i);
                                dsCorrectionData.Tables[correctedSalarySheetname].AcceptChanges();
                                rowcount = dsCorrectionData.Tables[correctedSalarySheetname].Rows.Count;
                                i--;
                            }
                        }
                    }
                }
                // The challan and deductee sheets are scanned from the last row down. Removing row
                // i then only shifts rows already checked, so no index adjustment is needed. A
                // DBNull mode also gives "" from ToString and is removed.
                if (dsCorrectionData.Tables[challanSheetname].Rows.Count >= 1)
                {
                    int rowcount = dsCorrectionData.Tables[challanSheetname].Rows.Count - 1;
                    for (int i = rowcount; i >= 0; i--)
                    {
                        string modeOfCorrection = dsCorrectionData.Tables[challanSheetname].Rows[i][nameOfColumnModeOfCorrectionFromChallanCorrected].ToString();
                        if (modeOfCorrection == "")
                        {
                            dsCorrectionData.Tables[challanSheetname].Rows.RemoveAt(i);
                            dsCorrectionData.Tables[challanSheetname].AcceptChanges();
                        }
                    }
                }
                if (dsCorrectionData.Tables[deducteeSheetname].Rows.Count >= 1)
                {
                    oCls_Memory.flush_memory();
                    int rowcount = dsCorrectionData.Tables[deducteeSheetname].Rows.Count - 1;
                    for (int i = rowcount; i >= 0; i--)
                    {
                        string modeOfCorrection = dsCorrectionData.Tables[deducteeSheetname].Rows[i][nameOfColumnModeOfCorrectionFromDeducteeCorrected].ToString();
                        if (modeOfCorrection == "")
                        {
                            dsCorrectionData.Tables[deducteeSheetname].Rows.RemoveAt(i);
                            dsCorrectionData.Tables[deducteeSheetname].AcceptChanges();
                        }
                    }                    
                }
                sheetnameForError = deducteeSheetname;
                // A blank challan serial yields a null dynamic value, and calling ToString on it
                // throws RuntimeBinderException. The outer handler turns that into the "can not be
                // blank" message for the deductee sheet.
                var modeOfCorrectionAndSerialNo = (dsCorrectionData.Tables[deducteeSheetname].AsEnumerable().Select(s => new { ChallanNo = s.Field<dynamic>(nameOfColumnDeducteeChallanSerialNoInCorrected).ToString(), ChallanMode = s.Field<string>(nameOfColumnModeOfCorrectionFromDeducteeCorrected) }).ToList()); 
                if (modeOfCorrectionAndSerialNo.Count() > 0)
                {
                    // Groups corrected challan rows by (challan serial, mode). For example, two
                    // rows with serial 2 and the same mode form one group of size 2. That key is
                    // written through CreateTextFileWithInvalidRecord and the method throws. The
                    // same serial under different modes is allowed.
                    var duplicateDetails = dsCorrectionData.Tables[challanSheetname]
                        .AsEnumerable()
                        .GroupBy(r => new { ChallanNo = r[1], Mode = r[0] })
                        .Where(gr => gr.Count() > 1)
                        .Select(s => new { s.Key.Mode, s.Key.ChallanNo }).Distinct().ToList();
                    // Only the first duplicate group's mode is tested for emptiness.
                    if (duplicateDetails.Count() > 0 && !string.IsNullOrEmpty(duplicateDetails.FirstOrDefault().Mode.ToString()))
                    {
                        this.CreateTextFileWithInvalidRecord(duplicateDetails);
                        throw new InvalidDataException("Duplicate record found in : " + challanSheetname);
                    }
                    // Deductee duplicates are keyed on deductee serial, mode and challan serial
                    // together. A deductee serial may repeat under another challan or another
                    // mode.
                    var duplicateDetailsOfDeductee = dsCorrectionData.Tables[deducteeSheetname]
                        .AsEnumerable()
                        .GroupBy(r => new { DeducteeNo = r[1], Mode = r[0], ChallanNo = r[2] })
                        .Where(gr => gr.Count() > 1)
                        .Select(s => new { s.Key.Mode, s.Key.ChallanNo, s.Key.DeducteeNo }).Distinct().ToList();
                    if (duplicateDetailsOfDeductee.Count() > 0 && !string.IsNullOrEmpty(duplicateDetailsOfDeductee.FirstOrDefault().Mode.ToString()))
                    {
                        this.CreateTextFileWithInvalidRecord(duplicateDetailsOfDeductee);
                        throw new InvalidDataException("Duplicate record found in : " + deducteeSheetname);
                    }
                    ArrayList rowss = new ArrayList();
                    StringBuilder stringBuilder = this.ValidateCorrectedDataWithSubmitted(dsCorrectionData, challanSheetname, submittedChallanShietName, deducteeSheetname, submitedDeducteeSheetName, nameOfColumnModeOfCorrectionFromDeducteeCorrected, correctedSalarySheetname, submittedSalarySheetname, nameOfColumnChallanSerialNoInCorrected, nameofColumnChallanSerialNoInSubmitted, nameOfColumnDeducteeChallanSerialNoInCorrected, nameOfColumnDeducteeSerialNoOfInSubmitted, nameOfColumnSerialNoOfDeducteeInCorrected, nameOfColumnSerialNoOfDeducteeInSubmitted, nameOfColumnSerialNoOfEmpCorrected, nameofColumnChallanSerialNoInSubmittedSalary, nameOfColumnModeOfCorrectionFromCorrected, nameOfColumnModeOfCorrectionFromChallanCorrected, out rowss);
                    oCls_Memory.flush_memory();
                    // For each deductee correction i, looks for the submitted challan with the
                    // same serial. The submitted row is read through the corrected sheet's
                    // challan-serial header, so the submitted challan sheet must have a column
                    // with that same header.
                    for (int i = 0; i < modeOfCorrectionAndSerialNo.Count; i++)
                    {
                        for (int j = 0; j < dsCorrectionData.Tables[submittedChallanShietName].Rows.Count; j++)
                        {
                            if (modeOfCorrectionAndSerialNo.ElementAt(i).ChallanNo.ToString() == dsCorrectionData.Tables[submittedChallanShietName].Rows[j][nameOfColumnChallanSerialNoInCorrected].ToString())
                            {
                                string mode = string.Empty;
                                string challanNo = modeOfCorrectionAndSerialNo.ElementAt(i).ChallanNo.ToString();
                                sheetnameForError = deducteeSheetname;
                                // Collects every corrected challan row carrying this challan
                                // serial, to check whether the challan is already being corrected.
                                var dInFile = (dsCorrectionData.Tables[challanSheetname]
                                .AsEnumerable()
                                .Where(s => s.Field<dynamic>(nameOfColumnChallanSerialNoInCorrected).ToString() == challanNo)
                                .Select(s => new { challanNo = s.Field<dynamic>(nameOfColumnChallanSerialNoInCorrected).ToString(), challanMode = s.Field<string>(nameOfColumnModeOfCorrectionFromChallanCorrected).ToString() })
                                .ToList());
                                if (dInFile.Count() > 0)
                                {
                                    // If the corrected challan sheet already has this challan and
                                    // its first listed mode equals the deductee's challan mode,
                                    // nothing is queued for this submitted row.
                                    if (dInFile.Where(s => s.challanNo == challanNo).Select(s => s.challanMode).FirstOrDefault().ToString()==modeOfCorrectionAndSerialNo.ElementAt(i).ChallanMode.ToString())
                                    {
                                        continue;
                                    }
                                }
                                // Reads the mode from corrected deductee row i. This works because
                                // the list above was projected from that sheet in row order, after
                                // blank-mode rows were removed.
                                mode = dsCorrectionData.Tables[deducteeSheetname].Rows[i][nameOfColumnModeOfCorrectionFromDeducteeCorrected].ToString();
                                if (!string.IsNullOrEmpty(challanNo))
                                {
                                    // Searches the parallel lists by index k for a pair with the
                                    // same serial and the same mode. A challan can be queued once
                                    // for each distinct mode.
                                    if (!SerialNoModeCombo.Where((queued, k) => queued == challanNo && ModeCombo[k] == mode).Any())
                                    {
                                        SerialNoModeCombo.Add(challanNo);
                                        ModeCombo.Add(mode);
                                    }
                                    // One entry per challan and mode: break stops the search once
                                    // a match is found. A challan already queued with the same
                                    // mode is not queued again.
                                    break;
                                }
                            }
                        }
                    }
                    // The copy loop below writes submitted column c into corrected column c + 1.
                    // These removals drop the extra columns so the two sheets line up after column
                    // 0 in the corrected sheet.
                    if (dsCorrectionData.Tables[challanSheetname].Columns.Contains("Remarks")) { dsCorrectionData.Tables[challanSheetname].Columns.Remove("Remarks"); }
                    if (dsCorrectionData.Tables[submittedChallanShietName].Columns.Contains("ChallanMatchingIndicator")) { dsCorrectionData.Tables[submittedChallanShietName].Columns.Remove("ChallanMatchingIndicator"); }
                    if (dsCorrectionData.Tables[submittedChallanShietName].Columns.Contains("TIN Challan Pending Balance Amount")) { dsCorrectionData.Tables[submittedChallanShietName].Columns.Remove("TIN Challan Pending Balance Amount"); }
                    if (dsCorrectionData.Tables[submittedChallanShietName].Columns.Contains("Expected Deductee Serial Number for New Deductee")) { dsCorrectionData.Tables[submittedChallanShietName].Columns.Remove("Expected Deductee Serial Number for New Deductee"); }
                    for (int i = 0; i < SerialNoModeCombo.Count; i++)
                    {
                        // The new row is added only when a submitted row with the queued serial is
                        // found. If no row matches, the row is never added to the table.
                        newRow = dsCorrectionData.Tables[challanSheetname].NewRow();

                        for (int j = 0; j < dsCorrectionData.Tables[submittedChallanShietName].Rows.Count; j++)
                        {
                            if (SerialNoModeCombo[i].ToString() == dsCorrectionData.Tables[submittedChallanShietName].Rows[j][nameofColumnChallanSerialNoInSubmitted].ToString())
                            {
                                newRow[0] = ModeCombo[i].ToString();
                                // Builds the corrected challan row as mode, then every submitted
                                // column shifted right by one. For example, submitted [3, A, B]
                                // under mode M becomes [M, 3, A, B].
                                for (int cols = 0; cols < dsCorrectionData.Tables[submittedChallanShietName].Columns.Count; cols++)
                                    newRow[cols + 1] = dsCorrectionData.Tables[submittedChallanShietName].Rows[j][cols].ToString();
                            }
                            else
                            {
                                continue;
                            }
                            // Adds the row and stops at the first submitted match, so each queued
                            // (serial, mode) pair adds at most one challan row.
                            dsCorrectionData.Tables[challanSheetname].Rows.Add(newRow);
                            break;
                        }
                    }
                }

                // Salary handling runs only for Form 24Q in quarter Q4. It relies on the salary
                // sheet names, which are set only when the set has more than five tables.
                if (selectedFormNo == "24Q" && selectedQuarter == "Q4")
                {
                    List<string> SerialNoModeComboForSalary = new List<string>();
                    try
                    {
                        // Projecting the employee serial column throws RuntimeBinderException on a
                        // blank cell. The catch below points sheetnameForError at the salary sheet
                        // before rethrowing to the outer handler.
                        SerialNoModeComboForSalary = (dsCorrectionData.Tables[correctedSalarySheetname].AsEnumerable().Select(s => s.Field<dynamic>(nameOfColumnSerialNoOfEmpCorrected).ToString()).ToList());
                    }
                    catch(Microsoft.CSharp.RuntimeBinder.RuntimeBinderException e)
                    {
                        sheetnameForError = correctedSalarySheetname;
                        throw e;
                    }
                    
                    if (SerialNoModeComboForSalary.Count() > 0)
                    {
                        // Rejects corrected salary rows that repeat the same (employee serial,
                        // mode) pair. The check and the text file work as for the challan sheet.
                        var duplicateDetails = dsCorrectionData.Tables[correctedSalarySheetname]
                        .AsEnumerable()
                        .GroupBy(r => new { SalaryNo = r[1], Mode = r[0] })
                        .Where(gr => gr.Count() > 1)
                        .Select(s => new { s.Key.Mode, s.Key.SalaryNo }).Distinct().ToList();
                        if (duplicateDetails.Count() > 0 && !string.IsNullOrEmpty(duplicateDetails.FirstOrDefault().Mode.ToString()))
                        {
                            this.CreateTextFileWithInvalidRecord(duplicateDetails);
                            throw new InvalidDataException("Duplicate record found in : " + correctedSalarySheetname);
                        }
                        // One entry per corrected salary row, in row order, pairing the employee
                        // serial with the mode of correction.
                        var isPan = (from b in (dsCorrectionData.Tables[correctedSalarySheetname].AsEnumerable())
                                     where !string.IsNullOrEmpty(b[nameOfColumnSerialNoOfEmpCorrected].ToString())
                                     select new { MySubmittedSerialNo = b[nameOfColumnSerialNoOfEmpCorrected].ToString(), MyCorrectedSerialNo = b[nameOfColumnModeOfCorrectionFromCorrected].ToString() }).ToList();
                        List<string> MySubsSerialNo = (isPan.Select(a => a.MySubmittedSerialNo).ToList());
                        List<string> MySubsModeOfCorrection = (isPan.Select(a => a.MyCorrectedSerialNo).ToList());
                        SalarySerialNoCombo.AddRange(MySubsSerialNo);
                        SalaryModeCombo.AddRange(MySubsModeOfCorrection);
                        // Removes these two columns from the submitted salary sheet before the
                        // shifted column copy below.
                        if (dsCorrectionData.Tables[submittedSalarySheetname].Columns.Contains("IS PAN Valid")) { dsCorrectionData.Tables[submittedSalarySheetname].Columns.Remove("IS PAN Valid"); }
                        if (dsCorrectionData.Tables[submittedSalarySheetname].Columns.Contains("PAN Change Counter")) { dsCorrectionData.Tables[submittedSalarySheetname].Columns.Remove("PAN Change Counter"); }
                        // For each queued salary serial i, finds the submitted salary row whose
                        // column 0 holds that serial. The loop breaks after the first match.
                        for (int i = 0; i < SalarySerialNoCombo.Count; i++)
                        {
                            for (int j = 0; j < dsCorrectionData.Tables[submittedSalarySheetname].Rows.Count; j++)
                            {
                                if (SalarySerialNoCombo[i].ToString() == dsCorrectionData.Tables[submittedSalarySheetname].Rows[j][nameofColumnChallanSerialNoInSubmittedSalary].ToString())
                                {
                                    // Copying starts at submitted column 1, because column 0 is
                                    // the serial already present in the corrected row. Submitted
                                    // column c goes to corrected column c + 1. For example,
                                    // submitted [5, X, Y] fills corrected row i as [mode, 5, X,
                                    // Y].
                                    for (int cols = 1; cols < dsCorrectionData.Tables[submittedSalarySheetname].Columns.Count; cols++)
                                    {

                                        // Writes into existing corrected salary row i rather than
                                        // adding a row.
                                        dsCorrectionData.Tables[correctedSalarySheetname].Rows[i][cols + 1] = dsCorrectionData.Tables[submittedSalarySheetname].Rows[j][cols].ToString();
                                    }
                                    break;
                                }
                    
                            }
                        }
                    }

                }
                // No-change guard. When the corrected challan sheet ends empty (and, with salary
                // sheets present, the corrected salary sheet too), the Deductor sheet must have a
                // non-null value in its "Corrected" or "Corrected1" column. Challan rows queued
                // from deductee corrections count as changes here.
                if (dsCorrectionData.Tables.Count > 5)
                {
                    if (dsCorrectionData.Tables[challanSheetname].Rows.Count == 0 && dsCorrectionData.Tables["Salary_Corrected"].Rows.Count == 0)
                    {
                        int indexOfSheet = dsCorrectionData.Tables.IndexOf("Deductor");
                        // Collects the non-null values of the Deductor sheet's "Corrected" and
                        // "Corrected1" columns. If both lists are empty, the correction is
                        // refused.
                        List<string> Corrected = (from row in dsCorrectionData.Tables[indexOfSheet].AsEnumerable()
                                                  where row.Field<string>("Corrected") != null
                                                  select row.Field<string>("Corrected")).ToList();
                        List<string> Corrected1 = (from row in dsCorrectionData.Tables[indexOfSheet].AsEnumerable()
                                                   where row.Field<string>("Corrected1") != null
                                                   select row.Field<string>("Corrected1")).ToList();
                        if (Corrected.Count == 0 && Corrected1.Count == 0)
                        {
                            throw (new ApplicationException("Correction can not be carried out,because no changes has been done..!"));
                        }
                    }
                }
                else
                {
                    // Without salary sheets, only the corrected challan sheet's row count is
                    // checked before consulting the Deductor sheet.
                    if (dsCorrectionData.Tables[challanSheetname].Rows.Count == 0)
                    {
                        int indexOfSheet = dsCorrectionData.Tables.IndexOf("Deductor");
                        List<string> Corrected = (from row in dsCorrectionData.Tables[indexOfSheet].AsEnumerable()
                                                  where row.Field<string>("Corrected") != null
                                                  select row.Field<string>("Corrected")).ToList();
                        List<string> Corrected1 = (from row in dsCorrectionData.Tables[indexOfSheet].AsEnumerable()
                                                   where row.Field<string>("Corrected1") != null
                                                   select row.Field<string>("Corrected1")).ToList();
                        if (Corrected.Count == 0 && Corrected1.Count == 0)
                        {
                            throw (new ApplicationException("Correction can not be carried out,because no changes has been done..!"));
                        }
                    }
                }
            }
            catch (System.IO.InvalidDataException e)
            {
                // Rethrows duplicate-record errors as a new InvalidDataException that carries only
                // the original message.
                throw new System.IO.InvalidDataException(e.Message);
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
            {
                // Any RuntimeBinderException in the try block, from a blank serial in a dynamic
                // projection, becomes an ApplicationException that names the sheet held in
                // sheetnameForError.
                throw new System.ApplicationException("The challan serial number & deductee serial number can not be blank in " + sheetnameForError + " sheet.");
            }
            catch (Exception ex)
            {
                // Other exceptions, including the "no changes" ApplicationException, are logged
                // and then rethrown.
                Logger.WriteLog(ex.Message);
                throw ex;
            }
            return dsCorrectionData;
        }
        #endregion
    }
}
