/*
 * Copies one source row's configured columns into row i of correction table j. Config column names
 * are matched to source column names once spaces are removed, and each value is written as a
 * string. It scans all source columns for each config name, and any exception ends the copy,
 * is logged and is passed on to the caller.
 */
using System;
using System.Data;
using System.IO;

namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        #region Private Functions
        /// <summary>
        ///  Creating Updated Dataset .If Some Column Is delete in config .It Wont Be Exported in Form16.
        ///  Because Config File Have Major Role in Form16 Creation.
        /// </summary>
        private void GetUpadtedCorrectionMode(DataTable dtFromScqConfig, DataTable dtWithTableData, DataSet dsFinalData, DataSet dsWithCorrectionData, ref int i, ref int j)
        {
            try
            {
                // Lets the blank row added below be accepted before LineNumber has a value.
                dsWithCorrectionData.Tables[j].Columns["LineNumber"].AllowDBNull = true;

                for (int k = 0; k < dtWithTableData.Rows.Count; k++)
                {
                    int l = 0;
                    foreach (DataRow f in dtFromScqConfig.Rows)
                    {
                        string p = f["Column"].ToString();

                        for (l = 0; l < dtWithTableData.Columns.Count; l++)
                        {
                            // For example, a config entry of "Line Number" matches the source
                            // column "LineNumber".
                            p = p.Replace(" ", "");

                            if (p.Trim() == dtWithTableData.Columns[l].ColumnName)
                            {
                                // Only one row is added here, so i must not exceed the table's
                                // current row count.
                                if (!(dsWithCorrectionData.Tables[j].Rows.Count > i))
                                {
                                    DataRow newRow = dsWithCorrectionData.Tables[j].NewRow();
                                    dsWithCorrectionData.Tables[j].Rows.Add(newRow);
                                }
                                dsWithCorrectionData.Tables[j].Rows[i][p] = dtWithTableData.Rows[k][p].ToString();

                                break;

                            }
                        }
                        // The next config name is searched again from the first source column, so
                        // config order and unmatched names do not affect later columns.
                        l++;

                    }
                }
            }
            catch (Exception ex)
            {
                // A missing target column or a bad row index lands here, skips all remaining
                // columns and reaches the caller.
                ErrorTracing.Logger.WriteLog(ex.Message);
                throw;
            }
        }
        #endregion
    }

}
