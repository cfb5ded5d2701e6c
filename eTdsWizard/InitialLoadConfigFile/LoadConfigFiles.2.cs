/*
 * Loads XML configuration tables embedded as resources in the assembly and uses them to set up an
 * import. A master configuration table is filtered by product, financial year, form and quarter,
 * and the first matching row names the other embedded files to load. Each of those files becomes a
 * table with a fixed name in the returned DataSet. Other methods build empty, all-string output
 * tables from the mapping configuration, resolve template and sample file paths, and check that
 * required files exist on disk. Each loaded file is copied out of its own DataSet so it can be
 * added to another one.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.IO;
namespace eTDSWizard.InitialLoadConfigFile
{
    public class LoadConfigFiles
    {
        /// <summary>
        /// Reads the embedded resource "eTDSWizard.InitialLoadConfigFile.eTdsWizardConfigFile." +
        /// filename as XML and returns a copy of its first table; a missing resource gives a null
        /// stream, and the StreamReader constructor then throws.
        /// </summary>
        public DataTable LoadingConfigFiles(string filename)
        {
            using (DataSet ds = new DataSet())
            {
                using (StreamReader sr = new StreamReader(this.GetType().Assembly.GetManifestResourceStream("eTDSWizard.InitialLoadConfigFile.eTdsWizardConfigFile." + filename)))
                {
                    string xmlSchema = sr.ReadToEnd();
                }
                // A fresh resource stream is opened for ReadXml because the reader above has
                // already disposed the first one.
                using (Stream xmlStream = this.GetType().Assembly.GetManifestResourceStream("eTDSWizard.InitialLoadConfigFile.eTdsWizardConfigFile." + filename))
                {
                    ds.ReadXml(xmlStream);
                }
                // Copied because a table that belongs to one DataSet cannot be added to another;
                // callers such as GetRequiredConfigTable add the result to their own DataSet.
                System.Data.DataTable dt = ds.Tables[0].Copy();
                return dt;
            }
        }
        /// <summary>
        /// Returns the TableName values, in table order, of rows for the given form whose column
        /// named by strQuarter holds "Y"; strQuarter is a column name, not a value.
        /// </summary>
        public List<string> GetListOfTablesTobeCreate(DataTable dtTableConfig, string strFormNo, string strQuarter)
        {
            List<string> liststrTableList = dtTableConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y" && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("TableName")).ToList();
            return liststrTableList;
        }
        /// <summary>
        /// Builds one empty table per name, in list order, with a string column for each distinct
        /// Column value mapped to that table and form; an empty list gives an empty DataSet.
        /// </summary>
        public DataSet CreateDataTableForFinalOutPut(DataTable dtExcelMapping, IEnumerable<string> strenumTableList, string strFormNo)
        {
            using (DataSet oDs = new DataSet())
            {
                foreach (string strTableName in strenumTableList)
                {
                    using (DataTable odt = new DataTable(strTableName))
                    {
                        // Distinct is needed because the mapping can list the same column for
                        // several source cells, and adding a duplicate column name would throw.
                        var l = dtExcelMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column")).Distinct().ToList();
                        foreach (string strColumn in l)
                        {
                            DataColumn oC = new DataColumn(strColumn, typeof(System.String));
                            odt.Columns.Add(oC);
                        }
                        // A name that appears twice in strenumTableList makes this Add throw,
                        // because DataSet table names must be unique.
                        oDs.Tables.Add(odt);
                    }
                }
                return oDs;
            }
        }
        /// <summary>
        /// Works like CreateDataTableForFinalOutPut, except that the FileHeader and BatchHeader
        /// tables take their columns from the deductor mapping table.
        /// </summary>
        public DataSet CreateDataTableForFinalOutPut_Optimize(DataTable dtExcelMapping, DataTable dtDeductorExcelMapping, IEnumerable<string> strenumTableList, string strFormNo)
        {
            using (DataSet oDs = new DataSet())
            {
                foreach (string strTableName in strenumTableList)
                {
                    using (DataTable odt = new DataTable(strTableName))
                    {
                        // The comparison is case-sensitive and exact, so any other spelling takes
                        // its columns from dtExcelMapping.
                        if (strTableName == "FileHeader" || strTableName == "BatchHeader")
                        {
                            var l = dtDeductorExcelMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column")).Distinct().ToList();
                            foreach (string strColumn in l)
                            {
                                DataColumn oC = new DataColumn(strColumn, typeof(System.String));
                                odt.Columns.Add(oC);
                            }
                        }
                        else
                        {
                            var l = dtExcelMapping.AsEnumerable().Where(s => s.Field<string>("TableName") == strTableName && s.Field<string>("FormNo") == strFormNo).Select(s => s.Field<string>("Column")).Distinct().ToList();
                            foreach (string strColumn in l)
                            {
                                DataColumn oC = new DataColumn(strColumn, typeof(System.String));
                                odt.Columns.Add(oC);
                            }

                        }
                        oDs.Tables.Add(odt);
                    }
                }
                return oDs;
            }
        }
        /// <summary>
        /// Loads the master file, picks the configuration row for the request, and returns a
        /// DataSet holding MasterConfig, TableConfig, SheetListConfig, ExcelMappingConfig,
        /// ValidationConfig and EnumConfig, with extra tables for ReadConso.
        /// </summary>
        public DataSet GetRequiredConfigTable(string strProductName, string strMasterConfigFileName, string strFinYear, string strFormNo, string strQuarter)
        {
            DataSet oDs = new DataSet();
            DataTable MasterConfigTable;
            DataTable dtTemp = LoadingConfigFiles(strMasterConfigFileName);
            dtTemp.TableName = "MasterConfig";
            oDs.Tables.Add(dtTemp);
            // A row matches when its product, year and form are equal, Active reads TRUE in any
            // letter case, and the quarter column holds "Y"; CopyToDataTable throws
            // InvalidOperationException when no row matches.
            MasterConfigTable = oDs.Tables["MasterConfig"].AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();
            // Only the first matching row is used, and each of its name columns is the file name
            // passed to LoadingConfigFiles.
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["TableConfigName"].ToString());
            dtTemp.TableName = "TableConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SheetListConfigName"].ToString());
            dtTemp.TableName = "SheetListConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["ExcelMappingName"].ToString());
            dtTemp.TableName = "ExcelMappingConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["ValidationConfigName"].ToString());
            dtTemp.TableName = "ValidationConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["EnumConfigName"].ToString());
            dtTemp.TableName = "EnumConfig";
            oDs.Tables.Add(dtTemp);
            // ReadConso also adds DeducteeExcelSheet, and for form 24Q it adds the three salary
            // tables as well.
            if (strProductName == "ReadConso")
            {
                dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["DeducteeSheetConfig"].ToString());
                dtTemp.TableName = "DeducteeExcelSheet";
                oDs.Tables.Add(dtTemp);
                if (strFormNo == "24Q")
                {
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalarySheetConfig"].ToString());
                    dtTemp.TableName = "SalaryExcelSheet";
                    oDs.Tables.Add(dtTemp);
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalaryTableConfigName"].ToString());
                    dtTemp.TableName = "SalaryTableConfigSheet";
                    oDs.Tables.Add(dtTemp);
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalaryExcelMappingName"].ToString());
                    dtTemp.TableName = "SalaryExcelMappingConfigSheet";
                    oDs.Tables.Add(dtTemp);
                }
            }
            return oDs;
        }
        /// <summary>
        /// Returns the same tables as GetRequiredConfigTable, and for ReadConso also adds
        /// DeductorExcelMappingConfig and DeductorValidationConfig, taken from the eTdsWizard row.
        /// </summary>
        public DataSet GetRequiredConfigTable_Optimize(string strProductName, string strMasterConfigFileName, string strFinYear, string strFormNo, string strQuarter)
        {
            DataSet oDs = new DataSet();
            DataTable MasterConfigTable;
            DataTable dtTemp = LoadingConfigFiles(strMasterConfigFileName);
            dtTemp.TableName = "MasterConfig";
            oDs.Tables.Add(dtTemp);
            MasterConfigTable = oDs.Tables["MasterConfig"].AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();

            // This lookup runs for every product, so an active eTdsWizard row for the same year,
            // form and quarter must exist, or CopyToDataTable throws before any file is loaded.
            DataTable MasterConfigTableForeTdsWixard = oDs.Tables["MasterConfig"].AsEnumerable().Where(s => s.Field<string>("ProductName") == "eTdsWizard" && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["TableConfigName"].ToString());
            dtTemp.TableName = "TableConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SheetListConfigName"].ToString());
            dtTemp.TableName = "SheetListConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["ExcelMappingName"].ToString());
            dtTemp.TableName = "ExcelMappingConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["ValidationConfigName"].ToString());
            dtTemp.TableName = "ValidationConfig";
            oDs.Tables.Add(dtTemp);
            dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["EnumConfigName"].ToString());
            dtTemp.TableName = "EnumConfig";
            oDs.Tables.Add(dtTemp);
            if (strProductName == "ReadConso")
            {
                dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["DeducteeSheetConfig"].ToString());
                dtTemp.TableName = "DeducteeExcelSheet";
                oDs.Tables.Add(dtTemp);
                if (strFormNo == "24Q")
                {
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalarySheetConfig"].ToString());
                    dtTemp.TableName = "SalaryExcelSheet";
                    oDs.Tables.Add(dtTemp);
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalaryTableConfigName"].ToString());
                    dtTemp.TableName = "SalaryTableConfigSheet";
                    oDs.Tables.Add(dtTemp);
                    dtTemp = LoadingConfigFiles(MasterConfigTable.Rows[0]["SalaryExcelMappingName"].ToString());
                    dtTemp.TableName = "SalaryExcelMappingConfigSheet";
                    oDs.Tables.Add(dtTemp);
                }
                // The deductor tables come from the eTdsWizard row's file names, not from the
                // requesting product's row.
                dtTemp = LoadingConfigFiles(MasterConfigTableForeTdsWixard.Rows[0]["ExcelMappingName"].ToString());
                dtTemp.TableName = "DeductorExcelMappingConfig";
                oDs.Tables.Add(dtTemp);
                dtTemp = LoadingConfigFiles(MasterConfigTableForeTdsWixard.Rows[0]["ValidationConfigName"].ToString());
                dtTemp.TableName = "DeductorValidationConfig";
                oDs.Tables.Add(dtTemp);
            }
            return oDs;
        }
        /// <summary>
        /// Uses the same filter as GetRequiredConfigTable on dtConfig and returns paths and names
        /// from the first matching row through the out parameters.
        /// </summary>
        public void GetSampleAndTemplateName(string strProductName, string strApplicationPath, DataTable dtConfig, bool blnIsXLXSLicensed, string strFinYear, string strFormNo, string strQuarter, out string strTemplatePath, out string strTemplateFile, out string strSamplePath, out string strSampleFile, out string strNilSamplePath, out string strNilSampleFile, out string strFormDesc)
        {
            DataTable v = dtConfig.AsEnumerable().Where(s => s.Field<string>("ProductName") == strProductName && s.Field<string>("Active").ToString().ToUpper() == "TRUE" && s.Field<string>("FinYear") == strFinYear && s.Field<string>("FormNo") == strFormNo && s.Field<string>(strQuarter) == "Y").CopyToDataTable();
            strTemplatePath = v.Rows[0]["ExcelTemplatePath"].ToString();
            strSamplePath = v.Rows[0]["ExcelSamplePath"].ToString();
            strNilSamplePath = v.Rows[0]["ExcelNilSamplePath"].ToString();
            strSampleFile = v.Rows[0]["ExcelSample"].ToString();
            strNilSampleFile = v.Rows[0]["ExcelNilSample"].ToString();
            strFormDesc = v.Rows[0]["FormDescription"].ToString();
            // When licensed, the template's extension is replaced according to CheckXlsorXlsx:
            // "Template.xls" becomes "Template.xlsx" unless xls.txt exists in the application
            // folder; otherwise the configured name is used as it is.
            if (blnIsXLXSLicensed)
            {
                strTemplateFile = Path.GetFileNameWithoutExtension(v.Rows[0]["ExcelTemplate"].ToString());
                if ((CheckXlsorXlsx(strApplicationPath)) == ".xls")
                {
                    strTemplateFile = strTemplateFile + ".xls";
                }
                else
                {
                    strTemplateFile = strTemplateFile + ".xlsx";
                }
            }
            else
            {
                strTemplateFile = v.Rows[0]["ExcelTemplate"].ToString();
            }

            // Only a path that begins with "@AppPath" is expanded, so "@AppPath\Templates" becomes
            // the application path followed by "\Templates", and any other path is returned
            // unchanged.
            strTemplatePath = strTemplatePath.StartsWith("@AppPath", StringComparison.Ordinal) ? strTemplatePath.Replace("@AppPath", strApplicationPath) : strTemplatePath;
            strSamplePath = strSamplePath.StartsWith("@AppPath", StringComparison.Ordinal) ? strSamplePath.Replace("@AppPath", strApplicationPath) : strSamplePath;
            strNilSamplePath = strNilSamplePath.StartsWith("@AppPath", StringComparison.Ordinal) ? strNilSamplePath.Replace("@AppPath", strApplicationPath) : strNilSamplePath;
        }
        /// <summary>
        /// A marker file named xls.txt in the application folder selects ".xls"; without it the
        /// result is ".xlsx".
        /// </summary>
        public string CheckXlsorXlsx(string strAppPath)
        {
            if (File.Exists(strAppPath + "\\xls.txt"))
            {
                return ".xls";
            }
            else
            {
                return ".xlsx";
            }
        }
        /// <summary>
        /// Checks each row of the embedded RequiredFile.xml, joining FilePath and FileName, and
        /// returns the ErrorMessage of each missing file separated by line breaks; an empty string
        /// means every file was found.
        /// </summary>
        public string CheckRequiredFiles()
        {
            string strErrorMessage = "";
            using (DataTable dt = LoadingConfigFiles("RequiredFile.xml"))
            {
                for (int counter = 0; counter <= dt.Rows.Count - 1; counter++)
                {
                    if (File.Exists(Path.Combine(dt.Rows[counter]["FilePath"].ToString(), dt.Rows[counter]["FileName"].ToString())) == false)
                    {
                        if (counter == 0)
                        {
                            strErrorMessage = dt.Rows[counter]["ErrorMessage"].ToString();
                        }
                        else
                        {
                            strErrorMessage = strErrorMessage + Environment.NewLine + dt.Rows[counter]["ErrorMessage"].ToString();
                        }
                    }
                }
            }
            return strErrorMessage;
        }
    }

}
