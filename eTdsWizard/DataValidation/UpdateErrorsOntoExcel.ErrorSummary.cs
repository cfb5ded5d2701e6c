/*
 * Builds per-sheet error summaries and plain-text error reports for a tax-form workbook. The
 * constructor runs first. It finds the active sheet-list configuration for the given product, form
 * and financial year in MasterConfig.xml and loads it into dtSheetConfig, which GetSheetType then
 * queries. GetSheetwiseErrorSummary fills a table shaped by CreateErrorSummaryTable.
 * CreatestaticErrorTextFile turns a separate error log into one text line per row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace eTdsWizard.DataValidation
{
    public partial class UpdateErrorsOntoExcel
    {
        /// <summary>
        /// Loaded once in the constructor. GetSheetType reads it without reloading.
        /// </summary>
        DataTable dtSheetConfig;
        string strFormNo, strFinYear, strQuarter, strSheetConfigName, strApplicationPath;
        const string strPassword = "<sheet-protection-password>";
        string strProductName;
        eTDSWizard.InitialLoadConfigFile.LoadConfigFiles loadConfig = new eTDSWizard.InitialLoadConfigFile.LoadConfigFiles();
        eTDSWizard.InitialLoadConfigFile.CommonModule commonModule = new eTDSWizard.InitialLoadConfigFile.CommonModule();
        public UpdateErrorsOntoExcel(string strProductName,string strFormNo, string strFinYear, string strQuarter, string strApplicationPath)
        {
            this.strFormNo = strFormNo;
            this.strFinYear = strFinYear;
            this.strQuarter = strQuarter;
            this.strApplicationPath = strApplicationPath;
            this.strProductName = strProductName;
            using (DataTable dtSheetList = loadConfig.LoadingConfigFiles("MasterConfig.xml"))
            {
                // SingleOrDefault gives null when no row matches and throws when more than one
                // active row matches, so MasterConfig.xml must hold at most one active entry per
                // form, product and year. Active is compared case-sensitively against the string
                // "true".
                strSheetConfigName = (from s in dtSheetList.AsEnumerable()
                                      where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName &&
                                      s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                      select s.Field<string>("SheetListConfigName")).SingleOrDefault();
                // Read inside the using block because dtSheetList is disposed afterwards. Only the
                // loaded sheet configuration outlives this constructor.
                dtSheetConfig = loadConfig.LoadingConfigFiles(strSheetConfigName);
            }

        }
        public string GetSheetType(string strsheetName)
        {
            // The lookup is filtered by both sheet name and form number. An unknown sheet yields
            // null, and a duplicate sheet/form pair throws.
            string strSheetType = (from s in dtSheetConfig.AsEnumerable()
                                   where s.Field<string>("SheetName") == strsheetName && s.Field<string>("FormNo") == strFormNo
                                   select s.Field<string>("Type")).SingleOrDefault();
            return strSheetType;
        }
        public DataTable GetSheetwiseErrorSummary(DataTable dtErrorLogTable)
        {
            DataTable dtErrorSum = CreateErrorSummaryTable();
            // Only sheets that appear in the log get a summary row, so a sheet with no entries is
            // absent rather than listed with zero counts.
            List<string> lststrUniqueSheet = (from s in dtErrorLogTable.AsEnumerable()
                                              select s.Field<string>("ExcelSheetName")).Distinct().ToList();
            int intErrorCount, intWarningCount;
            foreach (string sheetname in lststrUniqueSheet)
            {
                intErrorCount = 0; intWarningCount = 0;
                // A row counts as a warning only when its trimmed, upper-cased Warning value is
                // exactly "Y". Null, blank or any other value counts as an error. For example,
                // Warning values "y", " Y " and null on one sheet give 2 warnings and 1 error.
                intErrorCount = (from s in dtErrorLogTable.AsEnumerable()
                                 where s.Field<string>("ExcelSheetName") == sheetname && (s.Field<string>("Warning") ?? string.Empty).Trim().ToUpper() != "Y"
                                 select s.Field<string>("ExcelSheetName")).Count();
                intWarningCount = (from s in dtErrorLogTable.AsEnumerable()
                                   where s.Field<string>("ExcelSheetName") == sheetname && (s.Field<string>("Warning") ?? string.Empty).Trim().ToUpper() == "Y"
                                   select s.Field<string>("ExcelSheetName")).Count();
                DataRow dr = dtErrorSum.NewRow();
                dr["ExcelSheetName"] = sheetname;
                dr["CountOfWarning"] = intWarningCount;
                dr["CountOfErrors"] = intErrorCount;
                dtErrorSum.Rows.Add(dr);

            }
            return dtErrorSum;
        }
        public DataTable CreateErrorSummaryTable()
        {
            // The two count columns are Int64, and the int counts are widened on assignment.
            DataTable dtErrorSumTemp = new DataTable("ErrorSummaryTable");
            dtErrorSumTemp.Columns.Add("ExcelSheetName", typeof(string));
            dtErrorSumTemp.Columns.Add("CountOfWarning", typeof(System.Int64));
            dtErrorSumTemp.Columns.Add("CountOfErrors", typeof(System.Int64));
            return dtErrorSumTemp;
        }
        public System.Text.StringBuilder CreatestaticErrorTextFile(DataTable dtStaticErrorLogTable)
        {
            System.Text.StringBuilder sbr = new System.Text.StringBuilder();
            // Each log row becomes one line, with its fields separated by single spaces. A DBNull
            // field prints as empty text through ToString. An empty table returns an empty
            // builder.
            for (int i = 0; i <= dtStaticErrorLogTable.Rows.Count - 1; i++)
            {

                sbr.Append("Table Name :- " + dtStaticErrorLogTable.Rows[i]["TableName"].ToString() + " ");
                sbr.Append("Column Name :- " + dtStaticErrorLogTable.Rows[i]["ColumnName"].ToString() + " ");
                sbr.Append("Row No :- " + dtStaticErrorLogTable.Rows[i]["ExcelRow"].ToString() + " ");
                sbr.Append("ErrorMessage :- " + dtStaticErrorLogTable.Rows[i]["ErrorMessage"].ToString() + " ");
                sbr.Append(System.Environment.NewLine);
            }
            return sbr;
        }
    }
}
