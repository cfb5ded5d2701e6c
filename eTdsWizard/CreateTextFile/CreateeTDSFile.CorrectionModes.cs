/*
 * Prepares the challan and deductee tables of an eTDS correction data set before its text file is
 * written. Values from a source table are copied into a correction table by matching configured
 * column names. Challan rows are added so that each correction mode used by a challan's deductees
 * also appears on a challan row. Challan rows are then reordered by mode or by challan number, and
 * mode words are turned into the codes C3 or C5, with the word kept in ModeOfCorrection. The
 * two-argument SetFirstModifyMode sets two instance flags and returns a pre-sort copy;
 * ChkIsBatchHeaderUpdateSuccessfully reads those flags and takes that copy as an argument, passing
 * it to the three-argument overload.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using eTdsWizard.ErrorTracing;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace eTdsWizard.CreateTextFile
{
    /// <summary>
    /// This Class contains the Functions to create the ETDS File.
    /// </summary>
    public partial class CreateeTDSFile
    {
        #region Variables

        /// <summary>
        /// Get Updated Correction Mode
        /// </summary>
        /// <param name="dtFromScqConfig"></param>
        /// <param name="dtWithTableData"></param>
        /// <param name="dsFinalData"></param>
        /// <param name="dsWithCorrectionData"></param>
        /// <param name="i"></param>
        /// <param name="j"></param>
        private void GetUpadtedCorrectionMode(DataTable dtFromScqConfig, DataTable dtWithTableData,
                                                DataSet dsFinalData, DataSet dsWithCorrectionData, ref int i, ref int j)
        {
            try
            {
                // LineNumber is made nullable first because a row added below gets only the
                // configured columns. A new row whose non-nullable LineNumber is left as DBNull
                // would throw when added. Table j must have a LineNumber column.
                dsWithCorrectionData.Tables[j].Columns["LineNumber"].AllowDBNull = true;
                // For each source row, copies the columns named in the config table into row i of
                // table j, as text. Neither i nor j is changed here.
                for (int rowNo = 0; rowNo < dtWithTableData.Rows.Count; rowNo++)
                {
                    int colNumber = 0;
                    // colNumber is reset for every config row, so each config name is searched
                    // over all of dtWithTableData's columns, whatever their order.
                    foreach (DataRow dr in dtFromScqConfig.Rows)
                    {
                        string dbColumnName = dr["Column"].ToString();
                        for (colNumber = 0; colNumber < dtWithTableData.Columns.Count; colNumber++)
                        {
                            // Spaces are removed from the config name, so a config entry "Challan
                            // No" matches a column named ChallanNo. The comparison itself is exact
                            // and case-sensitive. The same name then indexes table j, so table j
                            // needs a column of that name.
                            dbColumnName = dbColumnName.Replace(" ", "");
                            string xmlDataColumnName = dtWithTableData.Columns[colNumber].ColumnName;
                            if (dbColumnName.Trim() == xmlDataColumnName)
                            {
                                // Table j must already hold at least i rows, because only one row
                                // is added. Example: with 3 rows and i = 3, a fourth row is added
                                // and filled. With 1 row and i = 3, the added row becomes index 1
                                // and Rows[3] throws.
                                if (dsWithCorrectionData.Tables[j].Rows.Count <= i)
                                {
                                    DataRow newRow = dsWithCorrectionData.Tables[j].NewRow();
                                    dsWithCorrectionData.Tables[j].Rows.Add(newRow);
                                }
                                // The value is stored as its string form; a DBNull source value
                                // becomes an empty string.
                                dsWithCorrectionData.Tables[j].Rows[i][dbColumnName] = dtWithTableData.Rows[rowNo][dbColumnName].ToString();
                                // Only the first matching column is used; the search then moves on
                                // to the next config name.
                                break;
                            }
                        }
                        colNumber++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and passed on, so the caller does not go on with table j
                // partly filled.
                Logger.WriteLog(ex.Message);
                throw;

            }
        }
        #endregion

        #region create challan details which is not existing in Uploaded deductee details
        /// <summary>
        /// Appends a copy of a challan row for each correction mode that appears among that
        /// challan's deductees but on none of its challan rows. Example: challan 7 has one Modify
        /// row and three deductee rows, two Modify and one PAN_Update. After the call,
        /// ChallanDetails also holds a copy of challan 7's first row with mode PAN_Update. A
        /// challan with fewer than two deductee rows is left as it is.
        /// </summary>
        private void AddInChallanDetailsExistsInDeductee(DataSet dsFinalData)
        {
            // The DataTableCollection indexer falls back to a case-insensitive match, so reading
            // TableName back gives the stored spelling. A missing table gives null, and reading
            // its name throws.
            string batchHeader = dsFinalData.Tables["BatchHeader"].TableName;

            string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;

            string deducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;

            // These column names are taken from ChallanDetails and used unchanged on
            // DeducteeDetails. Both tables therefore need ChallanDetailRecordNumber and
            // eTdsCorrMode as string columns, since Field<string> throws on other types.
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
            
            string challanNoColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            List<string> lstChallanNoInDeducteeDetails = new List<string>();
            // The scan starts at index 1, so a ChallanDetails table at index 0 is never processed.
            // With one ChallanDetails table, the body runs once.
            for (int index = 1; index < dsFinalData.Tables.Count; index++)
            {
                if (dsFinalData.Tables[index].TableName.ToString() == tableNameChallanDetails)
                {
                    // Holds the challan number last checked, so adjacent rows of the same challan
                    // are handled once.
                    string strChallanNo = "";
                    List<string> lstChallanNeedToAddForPanUpdate = new List<string>();
                    List<string> lstChallanNeedToAddForModify = new List<string>();
                    List<string> lstChallanNeedToAddForAddMode = new List<string>();
                    List<string> lstChallanNeedToAddForDeleteMode = new List<string>();
                    foreach (DataRow rowOfChallan in dsFinalData.Tables[tableNameChallanDetails].Rows)
                    {
                        // Only adjacent repeats are skipped. A challan that reappears after
                        // another one is checked again, and the Contains checks below stop it
                        // being listed twice. An empty challan number counts as no previous
                        // number, so adjacent empty numbers are not skipped.
                        if (strChallanNo == "")
                        {
                            strChallanNo = rowOfChallan[challanNoColumnName].ToString();
                        }
                        else if (strChallanNo == rowOfChallan[challanNoColumnName].ToString())
                        {
                            continue;
                        }
                        else
                        {
                            strChallanNo = rowOfChallan[challanNoColumnName].ToString();
                        }
                        // Collects the deductee rows that carry this challan number; more than one
                        // is needed before any mode is compared.
                        lstChallanNoInDeducteeDetails = dsFinalData.Tables[deducteeDetails].AsEnumerable()
                           .Where(s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString())
                           .Select(s => s.Field<string>(challanNoColumnName)).ToList();
                        if (lstChallanNoInDeducteeDetails.Count > 1)
                        {
                            // Field<string> returns null for DBNull, and ToString on null throws.
                            // Every deductee and challan row with a matching challan number
                            // therefore needs a mode value. The mode comparisons are exact and
                            // case-sensitive.
                            List<DataRow> lstDeducteeDetailsWithPan = dsFinalData.Tables[deducteeDetails].AsEnumerable().Where
                                (s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()
                                && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "PAN_Update").ToList();
                            if (lstDeducteeDetailsWithPan.Count > 0)
                            {
                                // The first matched deductee carries the current challan number,
                                // so this asks whether any challan row for the same challan
                                // already has PAN_Update.
                                List<DataRow> lstChallanDetails = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                                                                 (s => s.Field<string>(challanNoColumnName).ToString() == lstDeducteeDetailsWithPan[0].Field<string>(challanNoColumnName).ToString()
                                                                 && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "PAN_Update").ToList();
                                if (lstChallanDetails.Count == 0)
                                {
                                    // Both branches end in Add, and together they list each
                                    // challan number at most once per mode.
                                    if (lstChallanNeedToAddForPanUpdate.Count > 0)
                                    {
                                        if (!lstChallanNeedToAddForPanUpdate.Contains(rowOfChallan[challanNoColumnName].ToString()))
                                        {
                                            lstChallanNeedToAddForPanUpdate.Add(rowOfChallan[challanNoColumnName].ToString());
                                        }
                                    }
                                    else
                                    {
                                        lstChallanNeedToAddForPanUpdate.Add(rowOfChallan[challanNoColumnName].ToString());
                                    }
                                }
                            }
                            // The same test repeats for Modify, Add and Delete, each with its own
                            // list. The variable keeps its name but holds deductee rows of the
                            // mode being tested.
                            lstDeducteeDetailsWithPan = dsFinalData.Tables[deducteeDetails].AsEnumerable().Where
                                (s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()
                                && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Modify").ToList();
                            if (lstDeducteeDetailsWithPan.Count > 0)
                            {
                                List<DataRow> lstChallanDetails = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                                                                 (s => s.Field<string>(challanNoColumnName).ToString() == lstDeducteeDetailsWithPan[0].Field<string>(challanNoColumnName).ToString()
                                                                 && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Modify").ToList();
                                if (lstChallanDetails.Count == 0)
                                {
                                    if (lstChallanNeedToAddForModify.Count > 0)
                                    {
                                        if (!lstChallanNeedToAddForModify.Contains(rowOfChallan[challanNoColumnName].ToString()))
                                        {
                                            lstChallanNeedToAddForModify.Add(rowOfChallan[challanNoColumnName].ToString());
                                        }
                                    }
                                    else
                                    {
                                        lstChallanNeedToAddForModify.Add(rowOfChallan[challanNoColumnName].ToString());
                                    }
                                }
                            }

                            lstDeducteeDetailsWithPan = dsFinalData.Tables[deducteeDetails].AsEnumerable().Where
                                (s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()
                                && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Add").ToList();
                            if (lstDeducteeDetailsWithPan.Count > 0)
                            {
                                List<DataRow> lstChallanDetails = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                                                                 (s => s.Field<string>(challanNoColumnName).ToString() == lstDeducteeDetailsWithPan[0].Field<string>(challanNoColumnName).ToString()
                                                                 && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Add").ToList();
                                if (lstChallanDetails.Count == 0)
                                {
                                    if (lstChallanNeedToAddForAddMode.Count > 0)
                                    {
                                        if (!lstChallanNeedToAddForAddMode.Contains(rowOfChallan[challanNoColumnName].ToString()))
                                        {
                                            lstChallanNeedToAddForAddMode.Add(rowOfChallan[challanNoColumnName].ToString());
                                        }
                                    }
                                    else
                                    {
                                        lstChallanNeedToAddForAddMode.Add(rowOfChallan[challanNoColumnName].ToString());
                                    }
                                }
                            }

                            lstDeducteeDetailsWithPan = dsFinalData.Tables[deducteeDetails].AsEnumerable().Where
                                (s => s.Field<string>(challanNoColumnName) == rowOfChallan[challanNoColumnName].ToString()
                                && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Delete").ToList();
                            if (lstDeducteeDetailsWithPan.Count > 0)
                            {
                                List<DataRow> lstChallanDetails = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                                                                 (s => s.Field<string>(challanNoColumnName).ToString() == lstDeducteeDetailsWithPan[0].Field<string>(challanNoColumnName).ToString()
                                                                 && s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Delete").ToList();
                                if (lstChallanDetails.Count == 0)
                                {
                                    if (lstChallanNeedToAddForDeleteMode.Count > 0)
                                    {
                                        if (!lstChallanNeedToAddForDeleteMode.Contains(rowOfChallan[challanNoColumnName].ToString()))
                                        {
                                            lstChallanNeedToAddForDeleteMode.Add(rowOfChallan[challanNoColumnName].ToString());
                                        }
                                    }
                                    else
                                    {
                                        lstChallanNeedToAddForDeleteMode.Add(rowOfChallan[challanNoColumnName].ToString());
                                    }
                                }
                            }
                        }
                    }
                    // Rows are added only after the foreach over ChallanDetails has ended, because
                    // adding inside it would change the collection being enumerated and throw. New
                    // rows go in the order PAN_Update, Modify, Add, Delete. Within each mode,
                    // challans keep the order in which they were found.
                    if (lstChallanNeedToAddForPanUpdate.Count > 0)
                    {
                        for (int k = 0; k < lstChallanNeedToAddForPanUpdate.Count; k++)
                        {
                            // NewRow gives a detached row holding each column's default, which is
                            // DBNull unless a default is set. Setting the mode first makes that
                            // column non-empty, so the copy loop below keeps it.
                            DataRow rowToInset = dsFinalData.Tables[tableNameChallanDetails].NewRow();
                            rowToInset[eTDSCorrectionModeColumnName] = "PAN_Update";
                            // The template is the first challan row with this number. Added rows
                            // go to the end, so the template is still a row that existed before
                            // the call.
                            DataRow rowOfChallan = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                               (s => s.Field<string>(challanNoColumnName).ToString() == lstChallanNeedToAddForPanUpdate[k].ToString()).ToList().FirstOrDefault();
                            // Copies every column still empty on the new row: all but the mode and
                            // any column with a non-empty default. Such a default is kept instead
                            // of the template's value.
                            for (int p = 0; p < rowOfChallan.ItemArray.Length; p++)
                            {
                                if (rowToInset[p].ToString() == "")
                                {
                                    rowToInset[p] = rowOfChallan[p];
                                }
                            }
                            // Adding the ItemArray creates a fresh row from those values;
                            // rowToInset itself stays detached.
                            dsFinalData.Tables[tableNameChallanDetails].Rows.Add(rowToInset.ItemArray);
                        }
                    }
                    // Same copying as for PAN_Update, with the mode set to Modify; the Add and
                    // Delete blocks below follow the same pattern.
                    if (lstChallanNeedToAddForModify.Count > 0)
                    {
                        for (int k = 0; k < lstChallanNeedToAddForModify.Count; k++)
                        {
                            DataRow rowToInset = dsFinalData.Tables[tableNameChallanDetails].NewRow();
                            rowToInset[eTDSCorrectionModeColumnName] = "Modify";
                            DataRow rowOfChallan = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                               (s => s.Field<string>(challanNoColumnName).ToString() == lstChallanNeedToAddForModify[k].ToString()).ToList().FirstOrDefault();
                            for (int p = 0; p < rowOfChallan.ItemArray.Length; p++)
                            {
                                if (rowToInset[p].ToString() == "")
                                {
                                    rowToInset[p] = rowOfChallan[p];
                                }
                            }
                            dsFinalData.Tables[tableNameChallanDetails].Rows.Add(rowToInset.ItemArray);
                        }
                    }
                    if (lstChallanNeedToAddForAddMode.Count > 0)
                    {
                        for (int k = 0; k < lstChallanNeedToAddForAddMode.Count; k++)
                        {
                            DataRow rowToInset = dsFinalData.Tables[tableNameChallanDetails].NewRow();
                            rowToInset[eTDSCorrectionModeColumnName] = "Add";
                            DataRow rowOfChallan = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                               (s => s.Field<string>(challanNoColumnName).ToString() == lstChallanNeedToAddForAddMode[k].ToString()).ToList().FirstOrDefault();
                            for (int p = 0; p < rowOfChallan.ItemArray.Length; p++)
                            {
                                if (rowToInset[p].ToString() == "")
                                {
                                    rowToInset[p] = rowOfChallan[p];
                                }
                            }
                            dsFinalData.Tables[tableNameChallanDetails].Rows.Add(rowToInset.ItemArray);
                        }
                    }
                    if (lstChallanNeedToAddForDeleteMode.Count > 0)
                    {
                        for (int k = 0; k < lstChallanNeedToAddForDeleteMode.Count; k++)
                        {
                            DataRow rowToInset = dsFinalData.Tables[tableNameChallanDetails].NewRow();
                            rowToInset[eTDSCorrectionModeColumnName] = "Delete";
                            DataRow rowOfChallan = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable().Where
                               (s => s.Field<string>(challanNoColumnName).ToString() == lstChallanNeedToAddForDeleteMode[k].ToString()).ToList().FirstOrDefault();
                            for (int p = 0; p < rowOfChallan.ItemArray.Length; p++)
                            {
                                if (rowToInset[p].ToString() == "")
                                {
                                    rowToInset[p] = rowOfChallan[p];
                                }
                            }
                            dsFinalData.Tables[tableNameChallanDetails].Rows.Add(rowToInset.ItemArray);
                        }
                    }
                }
            }
        }
        #endregion


        #region SetFirstModifyMode
        /// <summary>
        /// Record of Type C1 Should Be First Entered And C3 In Second
        /// </summary>
        /// <param name="dsFinalData"></param>
        /// <param name="blnOrderByCorrectMode">whether to order ChallanDetails by E-Tds Correction mode before returning</param>
        /// <returns></returns>
        private DataSet SetFirstModifyMode(DataSet dsFinalData, bool blnOrderByCorrectMode)
        {
            // Reorders dsFinalData's ChallanDetails in place and returns a copy taken before the
            // reordering. On either early return, dsFinalData itself is returned.
            DataSet dsWithoutModifydsFinalData = new DataSet();
            try
            {
                string batchHeader = dsFinalData.Tables["BatchHeader"].TableName;

                string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;

                string deducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;

                string recordHash = dsFinalData.Tables[tableNameChallanDetails].Columns["RecordHash"].ColumnName;
                string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
                string challanNoColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
                DataTable dtTempDataTable = new DataTable();
                // Distinct modes on the challan rows; a DBNull mode appears here as null.
                List<string> lstMode = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                    .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).Distinct().ToList();
                // With exactly the two modes PAN_Update and Modify, this raises the flag that
                // makes ChkIsBatchHeaderUpdateSuccessfully return at once, and no sorting happens.
                // Neither flag is cleared in this method, so a true value from an earlier call
                // stays.
                if (lstMode.Count == 2 && lstMode.Contains("PAN_Update") && lstMode.Contains("Modify"))
                {
                    blnCHContains1C5N1C3Mode = true;
                    return dsFinalData;
                }
                else
                {
                    // PAN_Update, Add and Modify together raise the C3 flag whatever other modes
                    // exist; sorting then goes ahead.
                    List<string> lstMode1 = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                   .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).Distinct().ToList();
                    if (lstMode1.Contains("PAN_Update") && lstMode1.Contains("Add") && lstMode1.Contains("Modify"))
                    {
                        blnCHContainsC3Mode = true;
                    }
                }
                // This copy, taken before sorting, is what the method returns and what the
                // three-argument overload can rebuild from.
                dsWithoutModifydsFinalData = dsFinalData.Copy();
                // Without this check, CopyToDataTable below would throw on an empty sequence.
                if (dsFinalData.Tables[tableNameChallanDetails].Rows.Count == 0)
                {
                    return dsFinalData;
                }
                List<string> lstModeForRevertInCaseOfAddAndModify = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                .Select(s => s.Field<string>(eTDSCorrectionModeColumnName)).Distinct().ToList();
                // With exactly Add and Modify, rows sort on a bool key where false comes before
                // true. Modify rows therefore come first and Add rows after, each group keeping
                // its order because OrderBy is stable. Example: Add 1, Modify 2, Add 3 becomes
                // Modify 2, Add 1, Add 3.
                if (lstModeForRevertInCaseOfAddAndModify.Count == 2 && lstModeForRevertInCaseOfAddAndModify.Contains("Add") && lstModeForRevertInCaseOfAddAndModify.Contains("Modify"))
                {
                    dtTempDataTable = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                            .OrderBy(s => s.Field<string>(eTDSCorrectionModeColumnName).ToString() == "Add").CopyToDataTable();
                }
                else
                {
                    // Otherwise, rows sort by mode text with the default string comparer, for
                    // example Add, Delete, Modify, PAN_Update. Rows with a null mode sort first.
                    dtTempDataTable = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                            .OrderBy(s => s.Field<string>(eTDSCorrectionModeColumnName)).CopyToDataTable();
                }
                // The sorted rows live in a separate table built by CopyToDataTable, so clearing
                // ChallanDetails does not lose them. They are then re-added in sorted order as new
                // rows.
                dsFinalData.Tables[tableNameChallanDetails].Clear();
                List<DataRow> lstDataRow = dtTempDataTable.AsEnumerable().ToList<DataRow>();
                lstDataRow.ForEach(r => dsFinalData.Tables[tableNameChallanDetails].Rows.Add(r.ItemArray));
            }
            catch (Exception ex)
            {
                throw;
            }
            return dsWithoutModifydsFinalData;
        }

        /// <summary>
        /// Record of Type C1 Should Be First Entered And C3 In Second
        /// </summary>
        /// <param name="dsFinalData"></param>
        /// <param name="blnOrderByCorrectMode">whether to order ChallanDetails by E-Tds Correction mode before returning</param>
        /// <param name="dsTempWithoutModifydsFinalData"></param>
        /// <returns></returns>
        private DataSet SetFirstModifyMode(DataSet dsFinalData, bool blnOrderByCorrectMode, DataSet dsTempWithoutModifydsFinalData)
        {
            DataSet dsWithoutModifydsFinalData = new DataSet();
            try
            {
                string batchHeader = dsFinalData.Tables["BatchHeader"].TableName;

                string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;

                string deducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;

                string recordHash = dsFinalData.Tables[tableNameChallanDetails].Columns["RecordHash"].ColumnName;
                string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
                string challanNoColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
                DataTable dtTempDataTable = new DataTable();
                // This empty check looks at dsFinalData, but the sort uses the saved copy. If the
                // copy has no challan rows, CopyToDataTable throws.
                if (dsFinalData.Tables[tableNameChallanDetails].Rows.Count == 0)
                {
                    return dsFinalData;
                }
                // The local dsFinalData is replaced by a fresh copy of the saved set. The caller's
                // dsFinalData object is not changed, and anything it holds beyond the saved copy
                // is not in the result.
                dsFinalData = dsTempWithoutModifydsFinalData.Copy();
                // Challan numbers that are numeric text are sorted by value; any others follow,
                // in string order.
                dtTempDataTable = dsFinalData.Tables[tableNameChallanDetails].AsEnumerable()
                        .OrderBy(s => { long n; return long.TryParse(s.Field<string>(challanNoColumnName), out n) ? n : long.MaxValue; })
                        .ThenBy(s => s.Field<string>(challanNoColumnName)).CopyToDataTable();
                // Example: challan numbers 10, 2, A1 and 3 end in the order 2, 3, 10, A1.
                dsFinalData.Tables[tableNameChallanDetails].Clear();
                List<DataRow> lstDataRow = dtTempDataTable.AsEnumerable().ToList<DataRow>();
                lstDataRow.ForEach(r => dsFinalData.Tables[tableNameChallanDetails].Rows.Add(r.ItemArray));
            }
            catch (Exception ex)
            {
                throw;
            }
            return dsFinalData;
        }
        #endregion


        #region ChkIsBatchHeaderUpdateSuccessfully
        /// <summary>
        /// Reorders challan details and updates transaction types when C3 mode is present
        /// </summary>
        /// <param name="blnCHContainsC3Mode"></param>
        /// <param name="dsWithoutModifydsFinalData"></param>
        /// <param name="dsFinalData"></param>
        /// <param name="dtTranTypeConfig"></param>
        /// <param name="dtChallanCorrected"></param>
        /// <returns></returns>
        private DataSet ChkIsBatchHeaderUpdateSuccessfully(bool blnCHContainsC3Mode, DataSet dsWithoutModifydsFinalData, DataSet dsFinalData, DataTable dtTranTypeConfig, DataTable dtChallanCorrected)
        {
            // Returns dsFinalData unchanged unless the C3 flag is set and the
            // PAN_Update-with-Modify flag is not. In that case it returns a new set rebuilt from
            // dsWithoutModifydsFinalData, sorted by challan number and passed through
            // UpdateTransactionType.
            bool blnContains_C1_C3C5 = false;
            string tableBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;
            string transactiontype = dsFinalData.Tables[tableBatchHeader].Columns["TransactionType"].ColumnName;
            string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;
            string deducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;
            string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
            string challanNoColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            DataTable dtTranTypeConfigName = new DataTable();
            DataTable originalBatchHeader = new DataTable();
            try
            {
                if (dsFinalData.Tables[tableNameChallanDetails].Rows.Count == 0)
                {
                    return dsFinalData;
                }
                // Both flags are instance fields, which the two-argument SetFirstModifyMode sets.
                // Below, this. selects the field, which the argument of the same name hides.
                if (blnCHContains1C5N1C3Mode)
                {
                    return dsFinalData;
                }
                if (this.blnCHContainsC3Mode)
                {
                    List<string> transactionTypeList = dsFinalData.Tables[tableBatchHeader].AsEnumerable().Select(s => s.Field<string>(transactiontype)).Distinct().ToList();
                    // BatchHeader is saved only when its transaction types include all three exact
                    // values C1, C3 and the combined C5,C1.
                    if (transactionTypeList.Contains("C1") && transactionTypeList.Contains("C3") && transactionTypeList.Contains("C5,C1"))
                    {
                        blnContains_C1_C3C5 = true;
                        // The copy holds the header rows as they are on entry, before sorting and
                        // UpdateTransactionType.
                        originalBatchHeader = dsFinalData.Tables[tableBatchHeader].Copy();


                    }
                    // The result replaces dsFinalData, so the steps after this work on the rebuilt
                    // set.
                    dsFinalData = SetFirstModifyMode(dsFinalData, false, dsWithoutModifydsFinalData);
                    this.UpdateTransactionType(dsFinalData, dtTranTypeConfig, dtChallanCorrected);
                    // Restoring the saved rows drops any BatchHeader change made by
                    // UpdateTransactionType or carried in the rebuilt set, so the header keeps the
                    // rows it had on entry.
                    if (blnContains_C1_C3C5)
                    {
                        dsFinalData.Tables[tableBatchHeader].Clear();
                        List<DataRow> lstDataRow = originalBatchHeader.AsEnumerable().ToList<DataRow>();
                        lstDataRow.ForEach(r => dsFinalData.Tables[tableBatchHeader].Rows.Add(r.ItemArray));
                    }
                }

            }
            catch (Exception ex)
            {
                throw;
            }

            return dsFinalData;

        }
        #endregion

        /// <summary>
        /// Turns mode words in eTdsCorrMode into codes and keeps the word in ModeOfCorrection:
        /// PAN_Update becomes C5, while Modify, Add and Delete become C3. Matching ignores case, so
        /// "modify" also maps, and ModeOfCorrection gets the fixed spelling. A value matching none
        /// of the four, such as C3 from an earlier run, is left alone.
        /// </summary>
        private void UpdateTransactionTypeThoseBlank(DataSet dsFinalData)
        {
            string tableBatchHeader = dsFinalData.Tables["BatchHeader"].TableName;

            string tableNameChallanDetails = dsFinalData.Tables["ChallanDetails"].TableName;

            string deducteeDetails = dsFinalData.Tables["DeducteeDetails"].TableName;

            string eTDSCorrectionModeColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["eTdsCorrMode"].ColumnName;
            string challanNoColumnName = dsFinalData.Tables[tableNameChallanDetails].Columns["ChallanDetailRecordNumber"].ColumnName;
            // Both tables need this column, because it is read for every row.
            string colMOC = "ModeOfCorrection";
           
           
            string strECorrmode = string.Empty;
            DataTable dtBlankTransactionType = new DataTable();
           
            // Starts at index 1, so a deductee or challan table at index 0 is not processed.
            for (int index = 1; index < dsFinalData.Tables.Count; index++)
            {
                if (dsFinalData.Tables[index].TableName.ToString() == deducteeDetails)
                {
                    foreach (DataRow rowOfDeductee in dsFinalData.Tables[deducteeDetails].Rows)
                    {
                        // Deductee rows whose ModeOfCorrection is already filled are skipped, so a
                        // second call leaves converted rows unchanged.
                        if (string.IsNullOrEmpty(rowOfDeductee[colMOC].ToString()))
                        {
                            if (!string.IsNullOrEmpty(rowOfDeductee[eTDSCorrectionModeColumnName].ToString()))
                            {
                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                {
                                    case "PAN_UPDATE":
                                        rowOfDeductee[colMOC] = "PAN_Update";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                        break;
                                    case "MODIFY":
                                        rowOfDeductee[colMOC] = "Modify";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        // Deductee rows also get a Mode flag: U for Modify and
                                        // Delete, A for Add. PAN_Update leaves Mode as it is. The
                                        // table needs a Mode column whenever one of these three
                                        // cases is hit.
                                        rowOfDeductee["Mode"] = "U";
                                        break;
                                    case "ADD":
                                        rowOfDeductee[colMOC] = "Add";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        rowOfDeductee["Mode"] = "A";
                                        break;
                                    case "DELETE":
                                        rowOfDeductee[colMOC] = "Delete";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        rowOfDeductee["Mode"] = "U";
                                        break;
                                }
                            }
                        }
                    }
                }

                if (dsFinalData.Tables[index].TableName.ToString() == tableNameChallanDetails)
                {
                    foreach (DataRow rowOfDeductee in dsFinalData.Tables[tableNameChallanDetails].Rows)
                    {
                        // Challan rows follow the same mapping as deductee rows, but no Mode flag
                        // is set.
                        if (string.IsNullOrEmpty(rowOfDeductee[colMOC].ToString()))
                        {
                            if (!string.IsNullOrEmpty(rowOfDeductee[eTDSCorrectionModeColumnName].ToString()))
                            {
                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                {
                                    case "PAN_UPDATE":
                                        rowOfDeductee[colMOC] = "PAN_Update";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                        break;
                                    case "MODIFY":
                                        rowOfDeductee[colMOC] = "Modify";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                    case "ADD":
                                        rowOfDeductee[colMOC] = "Add";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                    case "DELETE":
                                        rowOfDeductee[colMOC] = "Delete";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                }
                            }
                        }
                      
                        // Second pass on the same row. After the first switch the mode is C3 or
                        // C5, which no case matches, so this acts only on rows that arrived with
                        // ModeOfCorrection already set. Example: ModeOfCorrection Add with
                        // eTdsCorrMode Modify ends as Modify and C3, so the word is replaced from
                        // the mode.
                        if (!string.IsNullOrEmpty(rowOfDeductee[eTDSCorrectionModeColumnName].ToString()))
                        {
                            if (!string.IsNullOrEmpty(rowOfDeductee[colMOC].ToString()))
                            {
                                switch (rowOfDeductee[eTDSCorrectionModeColumnName].ToString().ToUpper())
                                {
                                    case "PAN_UPDATE":
                                        rowOfDeductee[colMOC] = "PAN_Update";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C5";
                                        break;
                                    case "MODIFY":
                                        rowOfDeductee[colMOC] = "Modify";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                    case "ADD":
                                        rowOfDeductee[colMOC] = "Add";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                    case "DELETE":
                                        rowOfDeductee[colMOC] = "Delete";
                                        rowOfDeductee[eTDSCorrectionModeColumnName] = "C3";
                                        break;
                                }
                            }
                        }
                    }
                }
            }

        }
    }
}
