/*
 * Reshapes one table from a DataSet read out of a text file into a table whose columns follow a
 * required column list chosen by table name and form number. The sheet name picks the source table
 * and which mapped columns count as kept. A pass over a copy drops unkept columns, and a new
 * all-string table is then built in required-list order. If that build fails, the trimmed copy is
 * reordered and returned instead. Errors are logged and handed back through strErrorMessage rather
 * than thrown.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;

namespace eTDSWizard.ReadFiles
{
    class ExcelImport
    {
        /// <summary>
        /// Expects dsReadTXT to hold at least five tables for SALARY_SUBMITTED and at least four
        /// otherwise, and string columns Column, TableName and FormNo in the config tables;
        /// strErrorMessage stays empty on success.
        /// </summary>
        public DataTable AppendDataTableWithRequiredColumn(DataTable dtExcelMappingConfigFiltered, DataSet dsReadTXT, DataTable dtExcelColumn, string strFormNo, string sheetname, out string strErrorMessage)
        {
            DataTable dtSalaryReportTemp = new DataTable();
            DataTable dtSalaryReport = new DataTable();

            List<string> lstExcelColumns = new List<string>();
            List<string> lstExcelSheetColumns = new List<string>();
            string strTableName = string.Empty;
            strErrorMessage = "";
            bool IsSpecial = false;
            try
            {
                //fill the source datatable and columnlist to fill the destination DataTable
                if (sheetname.ToUpper() == "SALARY_SUBMITTED")
                {
                    List<string> lstSalarySubmitted = new List<string>();
                    strTableName = dsReadTXT.Tables[4].TableName;
                    // Working on a copy keeps the column removals and reorderings below off the
                    // caller's DataSet table.
                    dtSalaryReportTemp = dsReadTXT.Tables[4].Copy();
                    lstSalarySubmitted = dtExcelMappingConfigFiltered.AsEnumerable().Select(s => s.Field<string>("Column")).ToList();
                    // Required columns for this table and form, uppercased; their order becomes
                    // the output column order.
                    lstExcelColumns = dtExcelColumn.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column").ToUpper()).ToList();

                    foreach (string str in lstSalarySubmitted)
                    {
                        // The comparison ignores case, but lstExcelSheetColumns keeps the
                        // mapping's own spelling. The removal check further down also ignores
                        // case when comparing against that spelling.
                        if (lstExcelColumns.Contains(str.ToUpper()))
                        {
                            lstExcelSheetColumns.Add(str);
                        }
                    }
                }
                else
                {
                    strTableName = dsReadTXT.Tables[3].TableName;
                    dtSalaryReportTemp = dsReadTXT.Tables[3].Copy();
                    // Here every mapped column is kept, whether or not the required list names it.
                    lstExcelSheetColumns = dtExcelMappingConfigFiltered.AsEnumerable().Select(s => s.Field<string>("Column")).ToList();
                    lstExcelColumns = dtExcelColumn.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column").ToUpper()).ToList();
                }
                int ColumnsOuter = dtSalaryReportTemp.Columns.Count;
                for (int ColumnsInner = 0; ColumnsInner < ColumnsOuter; ++ColumnsInner)
                {
                    // Only DEDUCTEEDETAILS and SALARYDETAILS tables are trimmed; any other table
                    // name leaves every column of the copy in place.
                    switch (dtSalaryReportTemp.TableName.ToUpper())
                    {
                        case "DEDUCTEEDETAILS":
                            if (!lstExcelSheetColumns.Contains(dtSalaryReportTemp.Columns[ColumnsInner].ToString(), StringComparer.OrdinalIgnoreCase))
                            {
                                dtSalaryReportTemp.Columns.RemoveAt(ColumnsInner);
                                dtSalaryReportTemp.AcceptChanges();
                                ColumnsOuter = dtSalaryReportTemp.Columns.Count;
                                // After RemoveAt the next column slides into this index, so
                                // stepping back re-examines it, and ColumnsOuter is refreshed so
                                // the loop bound tracks the shrinking table.
                                ColumnsInner--;
                            }
                            break;
                        case "SALARYDETAILS":
                            if (!lstExcelSheetColumns.Contains(dtSalaryReportTemp.Columns[ColumnsInner].ToString(), StringComparer.OrdinalIgnoreCase))
                            {
                                dtSalaryReportTemp.Columns.RemoveAt(ColumnsInner);
                                dtSalaryReportTemp.AcceptChanges();
                                ColumnsOuter = dtSalaryReportTemp.Columns.Count;
                                ColumnsInner--;
                            }
                            break;
                    }
                }
                try
                {
                    #region Ordering the column as per form wise

                    //prepare datatable having a required columns
                    for (int RowCount = 0; RowCount < lstExcelColumns.Count; RowCount++)
                    {
                        // Every output column is typed string whatever the source type; a name
                        // repeated in the required list throws here and sends control to the
                        // fallback.
                        dtSalaryReport.Columns.Add(lstExcelColumns[RowCount].ToString(), typeof(string));
                    }
                    //copy the value to row wise
                    foreach (DataRow dRowTemp in dtSalaryReportTemp.Rows)
                    {
                        DataRow drExportInsert = dtSalaryReport.NewRow();
                        for (int RowCount = 0; RowCount < lstExcelColumns.Count; RowCount++)
                        {
                            string strResultColumn = lstExcelColumns[RowCount].ToString();
                            // If the trimmed copy lacks a required column, for example one the
                            // mapping did not list, this lookup throws and the catch below returns
                            // the copy instead.
                            drExportInsert[strResultColumn] = dRowTemp[strResultColumn];
                        }
                        dtSalaryReport.Rows.Add(drExportInsert);
                    }
                    for (int cols = 0; cols < dtSalaryReport.Columns.Count; cols++)
                    {
                        // Whenever a column moves, cols = -1 restarts the scan at 0 because
                        // SetOrdinal shifts its neighbours. Example: list [A,B,C], table [B,A,C]:
                        // B sits at 0 but belongs at 1, moving it gives [A,B,C], and the rescan
                        // finds every column in place.
                        if (dtSalaryReport.Columns[dtSalaryReport.Columns[cols].ToString().ToUpper()].Ordinal != lstExcelColumns.IndexOf(dtSalaryReport.Columns[cols].ToString().ToUpper()))
                        {
                            int intOrdinal = lstExcelColumns.IndexOf(dtSalaryReport.Columns[cols].ToString().ToUpper());
                            dtSalaryReport.Columns[dtSalaryReport.Columns[cols].ToString()].SetOrdinal(intOrdinal);
                            dtSalaryReport.AcceptChanges();
                            cols = -1;
                        }
                    }
                    #endregion
                }
                catch (Exception)
                {
                    // From here on the trimmed copy, not dtSalaryReport, is the result.
                    IsSpecial = true;
                    #region Ordering the column as per existing
                    for (int cols = 0; cols < dtSalaryReportTemp.Columns.Count; cols++)
                    {
                        // Moves each copy column to its index in the required list. A column
                        // absent from the list gives IndexOf -1 and SetOrdinal throws; the outer
                        // catch records the message, and the partly ordered copy is still returned
                        // because IsSpecial is already set.
                        if (dtSalaryReportTemp.Columns[dtSalaryReportTemp.Columns[cols].ToString().ToUpper()].Ordinal != lstExcelColumns.IndexOf(dtSalaryReportTemp.Columns[cols].ToString().ToUpper()))
                        {
                            int intOrdinal = lstExcelColumns.IndexOf(dtSalaryReportTemp.Columns[cols].ToString().ToUpper());
                            dtSalaryReportTemp.Columns[dtSalaryReportTemp.Columns[cols].ToString()].SetOrdinal(intOrdinal);
                            dtSalaryReportTemp.AcceptChanges();
                            cols = -1;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exp)
            {
                // Logs the message together with this type's full name and the method name.
                eTdsWizard.ErrorTracing.Logger.WriteLog(exp.Message.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodInfo.GetCurrentMethod().Name.ToString() + "()");
                // A non-empty strErrorMessage is how callers learn of failure; the table returned
                // then may be empty or only partly filled.
                strErrorMessage = exp.Message.ToString();
            }
            finally
            {
                GC.Collect();
            }
            // The flag set in the fallback decides which of the two tables goes back to the
            // caller.
            if (IsSpecial == true)
            {
                return dtSalaryReportTemp;
            }
            else
            {
                return dtSalaryReport;
            }
        }
    }
}
