using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTDSWizard.ReadFiles
{
    /// <summary>
    /// The writing half of ReadFile: puts the tables read from the text file (dsReadTXT) into the
    /// copy of the Excel template, cell by cell as the Excel mapping config places each column
    /// (SheetName, RowNo = a row number or "Details", ColNo), "Details" rows starting at the
    /// sheet's StartRow (sheet list config).
    /// </summary>
    public partial class ReadFile
    {
        public bool SetDataToExcelTemplate(string strExcelFilePath, out string strErrorMessage)
        {
            DataTable dtMapping = dsConfig.Tables.Contains("SalaryExcelMappingConfigSheet") ? dsConfig.Tables["SalaryExcelMappingConfigSheet"] : dsConfig.Tables["ExcelMappingConfig"];
            return WriteTablesToExcel(strExcelFilePath, dsReadTXT.Tables.Cast<DataTable>().Select(t => Tuple.Create(t, dtMapping)), out strErrorMessage);
        }

        /// <summary>
        /// "Create Excel Template": only the deductor's own details (the tables that sit in fixed
        /// cells, not in "Details" rows) are copied.
        /// </summary>
        public bool SetDataToExcelTemplateForCopyDeductor(string strExcelFilePath, out string strErrorMessage)
        {
            DataTable dtMapping = dsConfig.Tables["ExcelMappingConfig"];
            var tables = dsReadTXT.Tables.Cast<DataTable>().Where(t => !GetTableMapping(dtMapping, t.TableName).Any(s => s.Field<string>("RowNo") == "Details"));
            return WriteTablesToExcel(strExcelFilePath, tables.Select(t => Tuple.Create(t, dtMapping)), out strErrorMessage);
        }

        /// <summary>
        /// The header tables were built from the wizard's own mapping (DeductorExcelMappingConfig)
        /// and are placed by it; the other tables by the ReadConso mapping.
        /// </summary>
        public bool SetDataToExcelTemplate_Optimize(string strExcelFilePath, string strProductName, out string strErrorMessage)
        {
            DataTable dtMapping = dsConfig.Tables.Contains("SalaryExcelMappingConfigSheet") ? dsConfig.Tables["SalaryExcelMappingConfigSheet"] : dsConfig.Tables["ExcelMappingConfig"];
            DataTable dtDeductorMapping = dsConfig.Tables.Contains("DeductorExcelMappingConfig") ? dsConfig.Tables["DeductorExcelMappingConfig"] : dtMapping;
            var tables = dsReadTXT.Tables.Cast<DataTable>().Select(t => Tuple.Create(t, t.TableName == "FileHeader" || t.TableName == "BatchHeader" ? dtDeductorMapping : dtMapping));
            return WriteTablesToExcel(strExcelFilePath, tables, out strErrorMessage);
        }

        // The mapping rows of a table that name a sheet cell.
        private IEnumerable<DataRow> GetTableMapping(DataTable dtMapping, string strTableName)
        {
            return dtMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo
                && !string.IsNullOrEmpty(s.Field<string>("SheetName")) && GetColNo(s) > 0);
        }

        // The sheet column of a mapping row: its ColNo or, for a column computed from a column of the
        // sheet that no other row fills (the bank challan / DDO serial no. from column 11), that
        // column; 0 for none.
        private int GetColNo(DataRow drMap)
        {
            string strColNo = drMap.Field<string>("ColNo") == "StaticCompute" && drMap.Table.Columns.Contains("StaticComputeColumnNo") ? drMap.Field<string>("StaticComputeColumnNo") : drMap.Field<string>("ColNo");
            bool blnFilled = strColNo != drMap.Field<string>("ColNo") && drMap.Table.AsEnumerable().Any(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>("SheetName") == drMap.Field<string>("SheetName") && s.Field<string>("ColNo") == strColNo);
            return !blnFilled && int.TryParse(strColNo, out int intColNo) ? intColNo : 0;
        }

        private bool WriteTablesToExcel(string strExcelFilePath, IEnumerable<Tuple<DataTable, DataTable>> tables, out string strErrorMessage)
        {
            strErrorMessage = "";
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            try
            {
                excelApp = new Excel.Application();
                excelWorkbook = excelApp.Workbooks.Open(strExcelFilePath);
                foreach (var table in tables)
                {
                    DataTable dtData = table.Item1;
                    foreach (var sheetMapping in GetTableMapping(table.Item2, dtData.TableName).GroupBy(s => s.Field<string>("SheetName")))
                    {
                        Excel.Worksheet excelSheet = (Excel.Worksheet)excelWorkbook.Worksheets[sheetMapping.Key];
                        excelSheet.Unprotect(strPassword);
                        bool blnOwnRows = true;
                        int[] intDetailRows = sheetMapping.Any(s => s.Field<string>("RowNo") == "Details") ? GetDetailRows(dtData, table.Item2, sheetMapping.Key, out blnOwnRows) : new int[0];
                        // Detail rows of their own are numbered in the sheet's first column, as
                        // SetDataInExcel does; a column that the mapping puts there overwrites it.
                        if (blnOwnRows)
                            for (int i = 0; i < intDetailRows.Length; i++)
                                excelSheet.Cells[intDetailRows[i], 1] = i + 1;
                        foreach (DataRow drMap in sheetMapping)
                        {
                            string strColumn = drMap.Field<string>("Column");
                            if (!dtData.Columns.Contains(strColumn) || dtData.Rows.Count == 0)
                                continue;
                            int[] intRows = drMap.Field<string>("RowNo") == "Details" ? intDetailRows : int.TryParse(drMap.Field<string>("RowNo"), out int intRowNo) ? new[] { intRowNo } : new int[0];
                            int intColNo = GetColNo(drMap);
                            string strFormatType = drMap.Table.Columns.Contains("FormateType") ? drMap.Field<string>("FormateType") : "";
                            string strEnumId = GetSplitEnumId(drMap, dtData.TableName);
                            // An empty field leaves the template's cell as it is.
                            for (int i = 0; i < intRows.Length; i++)
                            {
                                object objValue = GetExcelValue(dtData.Rows[i][strColumn].ToString(), strFormatType, strEnumId);
                                if (objValue != null && intRows[i] > 0)
                                    excelSheet.Cells[intRows[i], intColNo] = objValue;
                            }
                        }
                    }
                }
                excelApp.DisplayAlerts = false;
                excelWorkbook.Save();
                return true;
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + "()");
                strErrorMessage = ex.Message;
                return false;
            }
            finally
            {
                if (excelWorkbook != null)
                    excelWorkbook.Close(false);
                if (excelApp != null)
                    excelApp.Quit();
            }
        }

        /// <summary>
        /// The sheet row of each data row: one after another from the sheet's StartRow; a table whose
        /// mapping names a parent table on the same sheet (ParentTable, ParentKey = ChildKey) goes on
        /// its parent's rows, e.g. the section 16 and Chapter VI-A lines on their employee's row
        /// (0 where the parent is missing).
        /// </summary>
        private int[] GetDetailRows(DataTable dtData, DataTable dtMapping, string strSheetName, out bool blnOwnRows)
        {
            int intStartRow = int.Parse(dsConfig.Tables["SheetListConfig"].AsEnumerable().Where(s => s.Field<string>("SheetName") == strSheetName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("StartRow")).First());
            DataRow drLink = !dtMapping.Columns.Contains("ParentTable") ? null : dtMapping.AsEnumerable().FirstOrDefault(s => s.Field<string>("TableName") == dtData.TableName && s.Field<string>("FormNo") == strFormNo && !string.IsNullOrEmpty(s.Field<string>("ParentTable")));
            blnOwnRows = drLink == null || !dsReadTXT.Tables.Contains(drLink.Field<string>("ParentTable"))
                || !GetTableMapping(dtMapping, drLink.Field<string>("ParentTable")).Any(s => s.Field<string>("SheetName") == strSheetName);
            if (blnOwnRows)
                return Enumerable.Range(intStartRow, dtData.Rows.Count).ToArray();
            List<string> listParentKeys = dsReadTXT.Tables[drLink.Field<string>("ParentTable")].AsEnumerable().Select(s => s[drLink.Field<string>("ParentKey")].ToString()).ToList();
            return dtData.AsEnumerable().Select(s => listParentKeys.IndexOf(s[drLink.Field<string>("ChildKey")].ToString())).Select(i => i < 0 ? 0 : intStartRow + i).ToArray();
        }

        // A cell that the mapping splits on "-" holds the list's "code-name" text: the column's enum.
        private string GetSplitEnumId(DataRow drMap, string strTableName)
        {
            string strSplit = drMap.Table.Columns.Contains("Split") ? drMap.Field<string>("Split") : "";
            if (string.IsNullOrEmpty(strSplit) || !strSplit.StartsWith("-"))
                return "";
            return dsConfig.Tables["ValidationConfig"].AsEnumerable()
                .Where(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>("TableName") == strTableName && s.Field<string>("Column") == drMap.Field<string>("Column"))
                .Select(s => s.Field<string>("Enum")).FirstOrDefault() ?? "";
        }

        // As a user types the value: dates (ddMMyyyy in the file, or the reader's short date) as
        // dates, amounts as numbers, list codes as their list text, anything else as text; null
        // for an empty field.
        private object GetExcelValue(string strValue, string strFormatType, string strEnumId)
        {
            strValue = strValue.TrimStart('\'');
            if (strValue == "")
                return null;
            if (strFormatType == "Date" && (DateTime.TryParseExact(strValue, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dtDate) || DateTime.TryParse(strValue, out dtDate)))
                return dtDate;
            if ((strFormatType == "Amount" || strFormatType == "Rate") && double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double dblValue))
                return dblValue;
            if (strEnumId != "")
                strValue = GetComboValueFromEnumTable(strEnumId, strValue) ?? strValue;
            return "'" + strValue;
        }
    }
}
