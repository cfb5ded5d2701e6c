/*
 * Loads XML configuration tables embedded in the assembly and selects from them by product,
 * financial year, form number and quarter. GetRequiredConfigTable filters the master configuration
 * to the active row for those keys and loads the files that row names into one DataSet: table,
 * sheet-list, Excel-mapping, validation and enum files, plus deductee and salary files in some
 * cases. GetListOfTablesTobeCreate and CreateDataTableForFinalOutPut then build empty, all-string
 * output tables from the table and mapping configuration. GetSampleAndTemplateName resolves
 * template and sample paths from the master rows, and CheckRequiredFiles collects messages for
 * files missing on disk.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using eTdsWizard.ErrorTracing;
using System.IO;

namespace eTDSWizard.InitialLoadConfigFile
{
    public class LoadConfigFiles
    {
        public DataTable LoadingConfigFiles(string filename)
        {
            using (DataSet dsTemp = new DataSet())
            {
                // The file name is appended to a fixed resource prefix, so it must match the
                // embedded resource name exactly, including case and extension; only the first
                // table of the XML is kept.
                using (Stream resourceStream = GetType().Assembly.GetManifestResourceStream("eTDSWizard.InitialLoadConfigFile.eTdsWizardConfigFile." + filename))
                    dsTemp.ReadXml(resourceStream);
                // Copy detaches the table from dsTemp, which is disposed on return. The copy can
                // then be added to the caller's DataSet, which would be refused for a table that
                // still belonged to another DataSet.
                DataTable dtTemp = dsTemp.Tables[0].Copy();
                return dtTemp;
            }
        }

        public List<string> GetListOfTablesTobeCreate(DataTable dtTableConfig, string strFormNo, string strQuarter)
        {
            List<string> enumTableList;

            // strQuarter is used as a column name, not as a value: the configuration has one
            // column per quarter, holding "Y" when the table applies to that quarter. The result
            // keeps the order of the configuration rows.
            enumTableList = dtTableConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y" && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("TableName")).ToList();
            return enumTableList;
        }

        public DataSet CreateDataTableForFinalOutPut(DataTable dtExcelMapping, IEnumerable<string> strenumTableList, string strFormNo)
        {
            DataColumn column;

            using (DataSet dsFinalOutput = new DataSet())
            {
                foreach (var strTableName in strenumTableList)
                {
                    using (DataTable dtNew = new DataTable(strTableName))
                    {
                        List<string> enumColumnList;
                        // Distinct stops a column that is mapped several times from being added
                        // twice, which DataColumnCollection would reject as a duplicate name.
                        enumColumnList = dtExcelMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column")).Distinct().ToList();
                        foreach (string strColumnName in enumColumnList)
                        {
                            // Every output column is typed string whatever the source data, so
                            // values are held as text.
                            column = new DataColumn(strColumnName, typeof(string));
                            dtNew.Columns.Add(column);
                        }
                        dsFinalOutput.Tables.Add(dtNew);
                    }
                }
                return dsFinalOutput;
            }
        }
        public DataSet GetRequiredConfigTable(string strProductName, string strMasterConfigFileName, string strFinYear, string strFormNo, string strQuarter)
        {
            DataSet dsConfig;
            DataTable dtConfigTemp;
            DataTable dtConfigTemp2;

            dsConfig = new DataSet();
            dtConfigTemp = LoadingConfigFiles(strMasterConfigFileName);
            dtConfigTemp.TableName = "MasterConfig";
            dsConfig.Tables.Add(dtConfigTemp);
            // CopyToDataTable throws InvalidOperationException when no row matches, so an unknown
            // product, year, form or quarter, or an inactive entry, fails here. When several rows
            // match, only the first is used below. Active is compared case-insensitively against
            // TRUE.
            dtConfigTemp2 = dsConfig.Tables["MasterConfig"].AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();

            // Each file-name column of the chosen master row names another embedded resource. Each
            // one is loaded and renamed so that later code can find it by a fixed table name.
            dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["TableConfigName"].ToString());
            dtConfigTemp.TableName = "TableConfig";
            dsConfig.Tables.Add(dtConfigTemp);

            dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["SheetListConfigName"].ToString());
            dtConfigTemp.TableName = "SheetListConfig";
            dsConfig.Tables.Add(dtConfigTemp);

            dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["ExcelMappingName"].ToString());

            dtConfigTemp.TableName = "ExcelMappingConfig";
            dsConfig.Tables.Add(dtConfigTemp);

            dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["ValidationConfigName"].ToString());
            dtConfigTemp.TableName = "ValidationConfig";
            dsConfig.Tables.Add(dtConfigTemp);

            dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["EnumConfigName"].ToString());
            dtConfigTemp.TableName = "EnumConfig";
            dsConfig.Tables.Add(dtConfigTemp);

            // The deductee sheet is loaded only for the ReadConso product, and the three salary
            // tables only when that product is used with form 24Q.
            if (strProductName == "ReadConso")
            {
                dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["DeducteeSheetConfig"].ToString());
                dtConfigTemp.TableName = "DeducteeExcelSheet";
                dsConfig.Tables.Add(dtConfigTemp);

                if (strFormNo == "24Q")
                {
                    dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["SalarySheetConfig"].ToString());
                    dtConfigTemp.TableName = "SalaryExcelSheet";
                    dsConfig.Tables.Add(dtConfigTemp);

                    dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["SalaryTableConfigName"].ToString());
                    dtConfigTemp.TableName = "SalaryTableConfigSheet";
                    dsConfig.Tables.Add(dtConfigTemp);

                    dtConfigTemp = LoadingConfigFiles(dtConfigTemp2.Rows[0]["SalaryExcelMappingName"].ToString());
                    dtConfigTemp.TableName = "SalaryExcelMappingConfigSheet";
                    dsConfig.Tables.Add(dtConfigTemp);

                }
            }
            return dsConfig;
        }

        public void GetSampleAndTemplateName(string strProductName, string strApplicationPath, DataTable dtConfig, bool blnIsXLXSLicensed, string strFinYear, string strFormNo, string strQuarter, out string strTemplatePath, out string strTemplateFile, out string strSamplePath, out string strSampleFile, out string strNilSamplePath, out string strNilSampleFile, out string strFormDesc)
        {
            // Uses the same filter as GetRequiredConfigTable, with the same exception on no match
            // and the same first-row choice, but applies it to a master table passed in by the
            // caller.
            DataTable dtConfigTemp = dtConfig.AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();

            strTemplatePath = dtConfigTemp.Rows[0]["ExcelTemplatePath"].ToString();

            strSamplePath = dtConfigTemp.Rows[0]["ExcelSamplePath"].ToString();

            strNilSamplePath = dtConfigTemp.Rows[0]["ExcelNilSamplePath"].ToString();

            strSampleFile = dtConfigTemp.Rows[0]["ExcelSample"].ToString();

            strNilSampleFile = dtConfigTemp.Rows[0]["ExcelNilSample"].ToString();

            strFormDesc = dtConfigTemp.Rows[0]["FormDescription"].ToString();

            // When the xlsx format is licensed, the configured template keeps its base name and
            // takes an .xlsx extension, so "Form.xls" becomes "Form.xlsx". Otherwise the
            // configured name is used unchanged.
            if (blnIsXLXSLicensed == true)
            {
                strTemplateFile = Path.GetFileNameWithoutExtension(dtConfigTemp.Rows[0]["ExcelTemplate"].ToString());
                strTemplateFile = strTemplateFile + ".xlsx";
            }
            else
            {
                strTemplateFile = dtConfigTemp.Rows[0]["ExcelTemplate"].ToString();
            }

            // Replace path @AppPath with applcation path.
            strTemplatePath = strTemplatePath.StartsWith("@AppPath") ? strTemplatePath.Replace("@AppPath", strApplicationPath) : strTemplatePath;

            // A path is rewritten only when it begins with the token. For example,
            // "@AppPath\Samples" with application path "D:\Tool" becomes "D:\Tool\Samples", and
            // any other path is used as it stands.
            strSamplePath = strSamplePath.StartsWith("@AppPath") ? strSamplePath.Replace("@AppPath", strApplicationPath) : strSamplePath;

            strNilSamplePath = strNilSamplePath.StartsWith("@AppPath") ? strNilSamplePath.Replace("@AppPath", strApplicationPath) : strNilSamplePath;
        }

        public string CheckRequiredFiles()
        {
            string strErrorMsg = string.Empty;
            // RequiredFile.xml gives a folder, a file name and an error message for each required
            // file, and each folder and name pair is joined with Path.Combine before the existence
            // check.
            using (DataTable dtConfigTemp = LoadingConfigFiles("RequiredFile.xml"))
            {
                for (int i = 0; i <= dtConfigTemp.Rows.Count - 1; i++)
                {
                    if (!File.Exists(Path.Combine(dtConfigTemp.Rows[i]["FilePath"].ToString(), dtConfigTemp.Rows[i]["FileName"].ToString())))
                    {
                        // Messages for missing files are joined with newlines in configuration
                        // order; an empty result means every listed file exists.
                        if (strErrorMsg.Length == 0)
                            strErrorMsg = dtConfigTemp.Rows[i]["ErrorMessage"].ToString();
                        else
                            strErrorMsg = strErrorMsg + System.Environment.NewLine + dtConfigTemp.Rows[i]["ErrorMessage"].ToString();
                    }
                }
            }
            return strErrorMsg;
        }
    }
}
