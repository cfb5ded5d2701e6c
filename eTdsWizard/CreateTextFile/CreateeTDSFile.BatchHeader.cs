/*
 * Adjusts a DataSet of return tables in place before output, blanking or copying column values
 * according to each row's update indicator, its correction-mode code (C1, C2, C3, C5) and the
 * starting year of the selected period. UpdateDeducterStatusInBatchHeader walks the tables by
 * position and acts on BatchHeader, ChallanDetails and ChapVIADetails#, and it also edits the
 * table that follows each of BatchHeader and ChapVIADetails#, plus the table at index 4.
 * UpdatePanNumberInDeducteeDetails copies PAN values from C5 deductee rows onto matching C3 rows.
 * UpdateBatchHeaderData empties most deductor and responsible-person fields on batch rows whose
 * indicator is "0". The three methods share nothing but the DataSet passed to them. No call order
 * is enforced here, but UpdateBatchHeaderData empties LastDeductorType on indicator-"0" rows, so
 * it overwrites whatever the first method wrote there if it runs later.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Linq;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Takes the year from the text before the first '-', so "2008-09" gives 2008. Every year
        /// test below is inclusive. Tables are addressed by index as well as by name, so the
        /// DataSet's table order matters.
        /// </summary>
        private void UpdateDeducterStatusInBatchHeader(DataSet dsFinalData, string strSelectedYear)
        {
            int intYear = 0;

            string[] strYear = strSelectedYear.Split('-');

            // On a failed parse intYear is 0. That fails every year range below, so only the rules
            // that ignore the year still apply.
            var result = int.TryParse(strYear[0], out intYear);

            // Starts at index 1, so table 0 is neither examined nor stripped of ModeOfCorrection.
            for (int tableCount = 1; tableCount < dsFinalData.Tables.Count; tableCount++)
            {
                // Runs for every table from index 1 onward, before the name checks.
                if (dsFinalData.Tables[tableCount].Columns.Contains("ModeOfCorrection"))
                    dsFinalData.Tables[tableCount].Columns.Remove("ModeOfCorrection");

                string strLastDeductorType = "LastDeductorType";
                string strDeductorType = "DeductorType";

                if (dsFinalData.Tables[tableCount].TableName == "BatchHeader")
                {
                    for (int i = 0; i < dsFinalData.Tables[tableCount].Rows.Count; i++)
                    {
                        string batchUpdation = dsFinalData.Tables[tableCount].Rows[i]["BatchUpdationIndicator"].ToString();
                        string transType = dsFinalData.Tables[tableCount].Rows[i]["TransactionType"].ToString();

                        // Because && binds tighter than ||, this clears LastDeductorType on non-C1
                        // rows when it has a value and the indicator is set, or when it is longer
                        // than one character and the indicator is empty. The "DEDUCTOR STATUS"
                        // clause is already covered by the first one. Example: "A" with an empty
                        // indicator on a C3 row is kept.
                        if (!string.IsNullOrEmpty(dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString()) && !string.IsNullOrEmpty(batchUpdation) && transType != "C1" || (dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString().ToUpper() == "DEDUCTOR STATUS" && !string.IsNullOrEmpty(batchUpdation) && transType != "C1") ||
                            (dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString().ToCharArray().Count() > 1 && string.IsNullOrEmpty(batchUpdation) && transType != "C1"))
                        {
                            dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType] = string.Empty;
                        }

                        // Runs after the clearing above, so on non-C1 rows with a non-empty
                        // indicator the value is already empty here. The copy therefore takes
                        // effect only on C1 rows with indicator "1" that still hold a
                        // LastDeductorType.
                        if (!string.IsNullOrEmpty(dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString()) && batchUpdation == "1" && transType != "C5" || (dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString().ToUpper() == "DEDUCTOR STATUS" && batchUpdation == "1" && transType != "C5") || (dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString().ToCharArray().Count() > 1 && batchUpdation == "1" && transType != "C5"))
                        {
                            dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType] = dsFinalData.Tables[tableCount].Rows[i][strDeductorType].ToString();
                        }

                        // C1 rows with an empty indicator get DeductorType copied in when
                        // LastDeductorType is empty or reads "DEDUCTOR STATUS" in any letter case.
                        if (((string.IsNullOrEmpty(dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString()) &&
                            string.IsNullOrEmpty(batchUpdation) && transType == "C1") || 
                            (dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType].ToString().ToUpper() == "DEDUCTOR STATUS" && string.IsNullOrEmpty(batchUpdation) && transType == "C1")))
                        {
                             dsFinalData.Tables[tableCount].Rows[i][strLastDeductorType] = dsFinalData.Tables[tableCount].Rows[i][strDeductorType].ToString();
                        }

                        // Fires only for the first BatchHeader row. When its DeductorType,
                        // compared in upper case, is neither "A" nor "S", LastTransferVoucherNo is
                        // emptied in every row of the next table by index.
                        if (dsFinalData.Tables[tableCount].Rows[i][strDeductorType].ToString().ToUpper() != "A" && i == 0 && dsFinalData.Tables[tableCount].Rows[i][strDeductorType].ToString().ToUpper() != "S" && i == 0)
                        {
                            for (int j = 0; j < dsFinalData.Tables[tableCount + 1].Rows.Count; j++)
                                dsFinalData.Tables[tableCount + 1].Rows[j]["LastTransferVoucherNo"] = string.Empty;
                        }
                    }
                }

                if (dsFinalData.Tables[tableCount].TableName == "ChallanDetails")
                {
                    for (int ChallanCountln = 0; ChallanCountln < dsFinalData.Tables[tableCount].Rows.Count; ChallanCountln++)
                    {
                        // Years 2007 to 2009: rows with indicator "0" that are not C2 lose
                        // Section.
                        if (dsFinalData.Tables[tableCount].Rows[ChallanCountln]["ChallanUpdationIndicator"].ToString() == "0" && (intYear >= 2007 && intYear <= 2009)
                            && dsFinalData.Tables[tableCount].Rows[ChallanCountln]["eTdsCorrMode"].ToString() != "C2")
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["Section"] = string.Empty;

                        // Years 2007 to 2009: every C5 row loses BookEntryFlag, whatever its
                        // indicator.
                        if (dsFinalData.Tables[tableCount].Rows[ChallanCountln]["eTdsCorrMode"].ToString() == "C5" && (intYear >= 2007 && intYear <= 2009))
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["BookEntryFlag"] = string.Empty;

                        // From 2013 on, rows with indicator "0" or an empty indicator, other than
                        // C2, lose MinorHeadofChallan. For example, 2014, empty indicator and C3
                        // clears it.
                        if ((dsFinalData.Tables[tableCount].Rows[ChallanCountln]["ChallanUpdationIndicator"].ToString() == "0" && intYear >= 2013
                            && dsFinalData.Tables[tableCount].Rows[ChallanCountln]["eTdsCorrMode"].ToString() != "C2")
                            || (string.IsNullOrEmpty(dsFinalData.Tables[tableCount].Rows[ChallanCountln]["ChallanUpdationIndicator"].ToString())
                            && intYear >= 2013 && dsFinalData.Tables[tableCount].Rows[ChallanCountln]["eTdsCorrMode"].ToString() != "C2"))
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["MinorHeadofChallan"] = string.Empty;

                        // Applies in any year: a C3 row with indicator "0" has its OLTAS amounts
                        // and cheque number emptied.
                        if (dsFinalData.Tables[tableCount].Rows[ChallanCountln]["ChallanUpdationIndicator"].ToString() == "0" && dsFinalData.Tables[tableCount].Rows[ChallanCountln]["eTdsCorrMode"].ToString() == "C3")
                        {
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["OLTAS_TDS"] = string.Empty;
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["OLTAS_SC"] = string.Empty;
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["OLTAS_CESS"] = string.Empty;
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["OLTAS_INT"] = string.Empty;
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["OLTAS_OTH"] = string.Empty;
                            dsFinalData.Tables[tableCount].Rows[ChallanCountln]["ChqNo"] = string.Empty;
                        }
                    }
                }

                // In 2007 to 2009 every row of this table is deleted. In 2010 and 2011 each row's
                // section is set to 80CCF. Other years leave it as it is.
                if (dsFinalData.Tables[tableCount].TableName == "ChapVIADetails#")
                {
                    if (intYear >= 2007 && intYear <= 2009)
                    {
                        for (int i = 0; i < dsFinalData.Tables[tableCount].Rows.Count; i++)
                        {
                            string strSalaryDetailRecordNo = dsFinalData.Tables[tableCount].Rows[i]["SalaryDetailRecordNo"].ToString();

                            // Resetting i makes every pass read index 0 again. The loop ends only
                            // as the table empties, which needs Delete to take each row out of
                            // Rows, as it does for rows added since the last AcceptChanges.
                            dsFinalData.Tables[tableCount].Rows[i].Delete();

                            //Next indexed record will be visited in the next loop iteration
                            //Reset i to -1 so that 1st index record is satisfied
                            i = -1;

                            // Uses the table at index 4 directly. Only the first employee row
                            // whose serial number equals the deleted row's SalaryDetailRecordNo is
                            // set to 2.
                            for (int j = 0; j < dsFinalData.Tables[4].Rows.Count; j++)
                            {
                                if (dsFinalData.Tables[4].Rows[j]["SerialNumberofEmployee"].ToString() == strSalaryDetailRecordNo)
                                {
                                    dsFinalData.Tables[4].Rows[j]["CountofSalaryDetails_ChapterVIA"] = 2;
                                    break;
                                }
                            }

                            // In the table right after ChapVIADetails#, the first row with the
                            // same SalaryDetailRecordNo gets SDChapVIADetailsRecordNo set to 2.
                            for (int j = 0; j < dsFinalData.Tables[tableCount + 1].Rows.Count; j++)
                            {
                                if (dsFinalData.Tables[tableCount + 1].Rows[j]["SalaryDetailRecordNo"].ToString() == strSalaryDetailRecordNo)
                                {
                                    dsFinalData.Tables[tableCount + 1].Rows[j]["SDChapVIADetailsRecordNo"] = 2;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < dsFinalData.Tables[tableCount].Rows.Count; i++)
                        {
                            // Years outside 2010 and 2011, including 0 from a failed parse, still
                            // loop but change nothing.
                            if (intYear >= 2010 && intYear <= 2011)
                                dsFinalData.Tables[tableCount].Rows[i]["ChapterVIASectionID"] = "80CCF";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each C3 deductee row that shares a challan record number and deductee record number
        /// with a C5 row, both DeducteePAN and LastDeducteePAN are overwritten with the C5 row's
        /// DeducteePAN. Example: C3 (challan 1, deductee 5, PAN X) with C5 (1, 5, PAN Y) leaves the
        /// C3 row holding Y in both columns.
        /// </summary>
        private void UpdatePanNumberInDeducteeDetails(DataSet dsFinalData)
        {
            // These lookups need the DeducteeDetails table and its three key columns to exist.
            string strDeducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;
            string strCorrMode = dsFinalData.Tables[strDeducteeDetails].Columns["eTdsCorrMode"].ColumnName;
            string strChallanDetailRecordNum = dsFinalData.Tables[strDeducteeDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            string strDeducteeRecordNum = dsFinalData.Tables[strDeducteeDetails].Columns["DeducteeRecordNo"].ColumnName;

            if (dsFinalData.Tables[strDeducteeDetails] != null && dsFinalData.Tables[strDeducteeDetails].Rows.Count > 0)
            {
                // Field<string> returns null for DBNull, so a row whose eTdsCorrMode holds no
                // value is not picked.
                var corrRows = dsFinalData.Tables[strDeducteeDetails].AsEnumerable().Where(s => s.Field<string>(strCorrMode) == "C3" ||
                s.Field<string>(strCorrMode) == "C5");
                // CopyToDataTable throws on an empty sequence, so an empty clone with the same
                // columns stands in when there are no C3 or C5 rows.
                DataTable objdt = corrRows.Any() ? corrRows.CopyToDataTable() : dsFinalData.Tables[strDeducteeDetails].Clone();

                if (objdt.Rows.Count > 0)
                {
                    // Nested loops to compare each pair of rows
                    for (int i = 0; i < objdt.Rows.Count; i++)
                    {
                        // Each unordered pair of copied rows is checked once. A pair must match on
                        // both record numbers before the source table is scanned.
                        for (int j = i + 1; j < objdt.Rows.Count; j++) // Start from i + 1 to avoid duplicates
                        {
                            // Compare rows based on specific columns
                            if (objdt.Rows[i][strChallanDetailRecordNum].ToString() == objdt.Rows[j][strChallanDetailRecordNum].ToString())
                            {
                                if (objdt.Rows[i][strDeducteeRecordNum].ToString() == objdt.Rows[j][strDeducteeRecordNum].ToString())
                                {
                                    // The whole source table is scanned for every matching pair.
                                    // When several pairs share the same keys, the same C3 rows are
                                    // rewritten each time with the same value.
                                    foreach (DataRow dr4 in dsFinalData.Tables[strDeducteeDetails].Rows)
                                    {
                                        // Only C3 rows in the source table are changed, and only
                                        // when the copied set holds a C5 row with the same challan
                                        // and deductee record numbers. A pair made of two C3 rows
                                        // still reaches here.
                                        if (dr4[strCorrMode].ToString() == "C3" && dr4[strDeducteeRecordNum].ToString() == objdt.Rows[i][strDeducteeRecordNum].ToString() &&
                                        dr4[strChallanDetailRecordNum].ToString() == objdt.Rows[i][strChallanDetailRecordNum].ToString() &&
                                        objdt.AsEnumerable().Where(s => s.Field<string>(strCorrMode) == "C5" &&
                                        s.Field<string>(strChallanDetailRecordNum) == objdt.Rows[i][strChallanDetailRecordNum].ToString()
                                        && s.Field<string>(strDeducteeRecordNum) == objdt.Rows[i][strDeducteeRecordNum].ToString()).Count() > 0)
                                        {
                                            // Field<string> needs these columns to hold strings.
                                            // When more than one C5 row matches, the first in copy
                                            // order supplies the PAN.
                                            dr4["DeducteePAN"] = objdt.AsEnumerable().Where(s => s.Field<string>(strCorrMode) == "C5" &&
                                              s.Field<string>(strChallanDetailRecordNum) == objdt.Rows[i][strChallanDetailRecordNum].ToString()
                                              && s.Field<string>(strDeducteeRecordNum) == objdt.Rows[i][strDeducteeRecordNum].ToString()).Select(s => s.Field<string>("DeducteePAN")).FirstOrDefault().ToString();

                                            // Receives the same C5 PAN as DeducteePAN, so both
                                            // columns end equal.
                                            dr4["LastDeducteePAN"] = objdt.AsEnumerable().Where(s => s.Field<string>(strCorrMode) == "C5" &&
                                            s.Field<string>(strChallanDetailRecordNum) == objdt.Rows[i][strChallanDetailRecordNum].ToString()
                                            && s.Field<string>(strDeducteeRecordNum) == objdt.Rows[i][strDeducteeRecordNum].ToString()).Select(s => s.Field<string>("DeducteePAN")).FirstOrDefault().ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rows of BatchHeader whose BatchUpdationIndicator is exactly "0" have their deductor
        /// identity, address, contact, responsible-person, government-office and AIN fields set to
        /// empty strings. Rows with any other value, including empty, are left untouched.
        /// </summary>
        private void UpdateBatchHeaderData(DataSet dsFinalData)
        {
            string strBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;
            for (int tableRow = 0; tableRow < dsFinalData.Tables[strBatchHeader].Rows.Count; tableRow++)
            {
                string strBatchUpdationIndicator = dsFinalData.Tables[strBatchHeader].Rows[tableRow]["BatchUpdationIndicator"].ToString();

                if (strBatchUpdationIndicator == "0")
                {
                    // Empty strings are written rather than DBNull, so later ToString checks on
                    // these columns see "".
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["PAN"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["EmployerBranch"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorAddress1"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorAddress2"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorAddress3"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorAddress4"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorAddress5"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorState"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorPIN"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorEmailID"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorSTDcode"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DeductorsTelPhoneNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ChangeofAddressofemployersincelastReturn"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonName"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonDesignation"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonAddress1"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonAddress2"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonAddress3"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonAddress4"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonAddress5"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonState"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonPIN"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonEmailID1"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["Mobilenumber"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonSTDCODE"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ResponsiblePersonTelPhoneNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["ChangeOfAddrOfRespPersonSinceLastReturn"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["LastDeductorType"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["StateName"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["PAOCode"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DDOCode"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["MinistryName"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["PAORegistrationNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["DDORegistrationNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltDeductorSTDcode"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltDeductorTel_PhoneNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltDeductorEmailID"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltResponsiblePersonSTDCode"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltResponsiblePersonTel_PhoneNo"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AltResponsiblePersonEmailID"] = "";
                    dsFinalData.Tables[strBatchHeader].Rows[tableRow]["AIN"] = "";
                }
            }
        }
    }
}
