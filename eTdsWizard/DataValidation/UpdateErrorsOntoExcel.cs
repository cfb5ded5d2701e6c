/*
 * Resolves, at construction, which sheet-list configuration applies to a form number, financial
 * year and product by querying the master configuration, then keeps that sheet table for later
 * lookups. GetSheetType reads a sheet's type from that table. GetSheetwiseErrorSummary groups a
 * validation log by sheet into error and warning counts, using the table shaped by
 * CreateErrorSummaryTable. CreatestaticErrorTextFile turns table-level errors into one text line
 * per row. The constructor must finish loading before any lookup runs.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using eTDSWizard.InitialLoadConfigFile;
using eTdsWizard.DataValidation;
using System.Collections.Generic;
using System.Data.OleDb;

namespace eTdsWizard.DataValidation
{
    public class UpdateErrorsOntoExcel
    {
        const string strPassword = "PLACEHOLDER_PASSWORD";
        DataTable dtSheetConfig;
        string strFormNo;
        string strFinYear;
        string strQuarter;
        string strSheetConfigName;
        string strApplicationPath;
        LoadConfigFiles loadConfig = new LoadConfigFiles();
        CommonModule commonModule = new CommonModule();
        string strProductName;
        public UpdateErrorsOntoExcel(string strProductName, string strFormNo, string strFinYear, string strQuarter, string strApplicationPath)
        {
            this.strFormNo = strFormNo;
            this.strFinYear = strFinYear;
            this.strQuarter = strQuarter;
            this.strApplicationPath = strApplicationPath;
            this.strProductName = strProductName;
            using (DataTable dtmasterconfig = loadConfig.LoadingConfigFiles("MasterConfig.xml"))
            {
                // SingleOrDefault yields null when no active row matches and throws when more than
                // one matches, so exactly one active entry per form, product and year is expected.
                strSheetConfigName = dtmasterconfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName
                && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true").Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();
                dtSheetConfig = loadConfig.LoadingConfigFiles(this.strSheetConfigName);
            }
        }
        public string GetSheetType(string strsheetName)
        {
            // Filters on both the sheet name and the form number stored at construction; returns
            // null when no row matches and throws on duplicates.
            string strSheetType = dtSheetConfig.AsEnumerable().Where(s => s.Field<string>("SheetName") == strsheetName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Type")).SingleOrDefault();
            return strSheetType;
        }
        public DataTable GetSheetwiseErrorSummary(DataTable dtErrorLogTable)
        {

            DataTable table = CreateErrorSummaryTable();

            // Each distinct sheet name in the log gets one summary row, so sheets with no log rows
            // are absent from the result.
            List<string> query = (from s in dtErrorLogTable.AsEnumerable() select s.Field<string>("ExcelSheetName")).Distinct().ToList();
            foreach (string sheetname in query)
            {
                long CountofErrors = 0, CountofWarning = 0;
                // A row counts as a warning only when its Warning value, trimmed and upper-cased,
                // equals "Y"; every other value, including blank, counts as an error. For example,
                // the values "y ", "N" and "" give one warning and two errors.
                CountofErrors = dtErrorLogTable.AsEnumerable().Where(s => s.Field<string>("ExcelSheetName") == sheetname && (s.Field<string>("Warning") ?? "").Trim().ToUpper() != "Y").Select(s => s.Field<string>("ExcelSheetName")).Count();
                CountofWarning = dtErrorLogTable.AsEnumerable().Where(s => s.Field<string>("ExcelSheetName") == sheetname && (s.Field<string>("Warning") ?? "").Trim().ToUpper() == "Y").Select(s => s.Field<string>("ExcelSheetName")).Count();
                DataRow row = table.NewRow();
                row["ExcelSheetName"] = sheetname;
                row["CountOfWarning"] = CountofWarning;
                row["CountOfErrors"] = CountofErrors;
                table.Rows.Add(row);
            }
            return table;
        }
        public DataTable CreateErrorSummaryTable()
        {
            // These column names must match the ones written in GetSheetwiseErrorSummary.
            DataTable table = new DataTable("ErrorSummaryTable")
            {
                Columns = {
                { "ExcelSheetName", typeof(string) },
                { "CountOfWarning", typeof(System.Int64) },
                { "CountOfErrors", typeof(System.Int64) }
            }
            };
            return table;
        }

        public StringBuilder CreatestaticErrorTextFile(DataTable dtStaticErrorLogTable)
        {
            StringBuilder sbStaticErrorText = new StringBuilder();
            // Each row yields four labelled fields separated by spaces, then a newline; an empty
            // table yields an empty builder.
            for (int i = 0; i <= dtStaticErrorLogTable.Rows.Count - 1; i++)
            {
                sbStaticErrorText.Append("Table Name :- " + dtStaticErrorLogTable.Rows[i]["TableName"].ToString() + " ");
                sbStaticErrorText.Append("Column Name :- " + dtStaticErrorLogTable.Rows[i]["ColumnName"].ToString() + " ");
                sbStaticErrorText.Append("Row No :- " + dtStaticErrorLogTable.Rows[i]["ExcelRow"].ToString() + " ");
                sbStaticErrorText.Append("ErrorMessage :- " + dtStaticErrorLogTable.Rows[i]["ErrorMessage"].ToString() + " ");
                sbStaticErrorText.Append(Environment.NewLine);
            }
            return sbStaticErrorText;
        }
    }
}
