using System;
using System.Collections.Generic;
using System.Data;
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
        /// The header tables take the wizard's own mapping (DeductorExcelMappingConfig), the rest the
        /// ReadConso mapping; the deductee and salary tables are first narrowed to their mapped
        /// columns in the form's order.
        /// </summary>
        public bool SetDataToExcelTemplate_Optimize(string strExcelFilePath, string strProductName, out string strErrorMessage)
        {
            strErrorMessage = "";
            DataTable dtMapping = dsConfig.Tables.Contains("SalaryExcelMappingConfigSheet") ? dsConfig.Tables["SalaryExcelMappingConfigSheet"] : dsConfig.Tables["ExcelMappingConfig"];
            DataTable dtDeductorMapping = dsConfig.Tables.Contains("DeductorExcelMappingConfig") ? dsConfig.Tables["DeductorExcelMappingConfig"] : dtMapping;
            ExcelImport excelImport = new ExcelImport();
            List<Tuple<DataTable, DataTable>> tables = new List<Tuple<DataTable, DataTable>>();
            for (int i = 0; i < dsReadTXT.Tables.Count; i++)
            {
                DataTable dtData = dsReadTXT.Tables[i];
                if (dtData.TableName == "FileHeader" || dtData.TableName == "BatchHeader")
                {
                    tables.Add(Tuple.Create(dtData, dtDeductorMapping));
                    continue;
                }
                if (i == 3 || (i == 4 && strFormNo == "24Q"))
                {
                    DataTable dtFiltered = GetTableMapping(dtMapping, dtData.TableName).CopyToDataTable();
                    string strSheetName = i == 4 ? "SALARY_SUBMITTED" : dtFiltered.Rows[0].Field<string>("SheetName");
                    dtData = excelImport.AppendDataTableWithRequiredColumn(dtFiltered, dsReadTXT, dtMapping, strFormNo, strSheetName, out strErrorMessage);
                    if (strErrorMessage != "")
                        return false;
                    dtData.TableName = dsReadTXT.Tables[i].TableName;
                }
                tables.Add(Tuple.Create(dtData, dtMapping));
            }
            return WriteTablesToExcel(strExcelFilePath, tables, out strErrorMessage);
        }

        private IEnumerable<DataRow> GetTableMapping(DataTable dtMapping, string strTableName)
        {
            return dtMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo
                && !string.IsNullOrEmpty(s.Field<string>("SheetName")) && int.TryParse(s.Field<string>("ColNo"), out int intColNo));
        }

        private bool WriteTablesToExcel(string strExcelFilePath, IEnumerable<Tuple<DataTable, DataTable>> tables, out string strErrorMessage)
        {
            strErrorMessage = "";
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            try
            {
                DataTable dtSheetList = dsConfig.Tables["SheetListConfig"];
                excelApp = new Excel.Application();
                excelWorkbook = excelApp.Workbooks.Open(strExcelFilePath);
                foreach (var table in tables)
                {
                    DataTable dtData = table.Item1;
                    foreach (DataRow drMap in GetTableMapping(table.Item2, dtData.TableName))
                    {
                        string strColumn = drMap.Field<string>("Column");
                        if (!dtData.Columns.Contains(strColumn) || dtData.Rows.Count == 0)
                            continue;
                        Excel.Worksheet excelSheet = (Excel.Worksheet)excelWorkbook.Worksheets[drMap.Field<string>("SheetName")];
                        excelSheet.Unprotect(strPassword);
                        int intColNo = int.Parse(drMap.Field<string>("ColNo"));
                        string strFormatType = drMap.Table.Columns.Contains("FormateType") ? drMap.Field<string>("FormateType") : "";
                        if (drMap.Field<string>("RowNo") == "Details")
                        {
                            int intStartRow = int.Parse(dtSheetList.AsEnumerable().Where(s => s.Field<string>("SheetName") == drMap.Field<string>("SheetName") && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("StartRow")).First());
                            for (int i = 0; i < dtData.Rows.Count; i++)
                                excelSheet.Cells[intStartRow + i, intColNo] = GetExcelValue(dtData.Rows[i][strColumn].ToString(), strFormatType);
                        }
                        else if (int.TryParse(drMap.Field<string>("RowNo"), out int intRowNo))
                            excelSheet.Cells[intRowNo, intColNo] = GetExcelValue(dtData.Rows[0][strColumn].ToString(), strFormatType);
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

        // Text-file dates (ddMMyyyy) go in as dd/MM/yyyy and amounts as numbers, as a user types them.
        private object GetExcelValue(string strValue, string strFormatType)
        {
            if (strFormatType == "Date" && strValue.Length == 8 && strValue.All(char.IsDigit))
                return commonModule.GetDateWithSeparator(strValue);
            if ((strFormatType == "Amount" || strFormatType == "Rate") && double.TryParse(strValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblValue))
                return dblValue;
            return strValue.TrimStart('\'');
        }
    }
}
