/*
 * Runs the configured field checks over data tables read from a workbook and turns each failure
 * into an error row tied to a sheet cell. Validate takes the active configuration file names from
 * MasterConfig.xml and calls DataValidations, which runs seven checks per cell through the
 * single-purpose validator methods below. Each failure is recorded with FillErrorDataTable in a
 * table built by CreateErrorDataTable, and the same table is then passed to BusinessValidation.
 * AppendingErrorMessages merges the rows that point at the same cell. UpdateErrorsOntoExcel first
 * clears the workbook's error column and then writes the messages only when some check failed, so
 * the calls must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using eTDSWizard.InitialLoadConfigFile;
using System.Reflection;
using eTdsWizard.ErrorTracing;
using System.Text.RegularExpressions;

namespace eTdsWizard.DataValidation
{
    public partial class DataValidation
    {
        /// <summary>
        /// One loader instance serves every configuration lookup; each LoadingConfigFiles call
        /// returns a DataTable for the file name given.
        /// </summary>
        LoadConfigFiles loadConfigFiles = new LoadConfigFiles();
        /// <summary>
        /// These are set once by the constructor; form number, product name and financial year pick
        /// the MasterConfig row, and all five are passed on to UpdateErrorsOntoExcel.
        /// </summary>
        string strFinYear;
        string strQuarter;
        string strFormNo;
        string strApplicationPath;
        string strProductName;
        /// <summary>
        /// Filled by each Validate call from the chosen MasterConfig row, so they hold the values
        /// of the latest call on this instance.
        /// </summary>
        string strControlSheetConfigName;
        string strControlSheetFileName;
        const string strFormulaSheetName = "Data";
        const int intFormulaColNo = 100;
        const int intFormulaRowNo = 2000;
        const string strPassword = "<password>";
        /// <summary>
        /// Used by the DATE checks to turn an eight-character date into a separated form before
        /// DateTime.TryParse.
        /// </summary>
        CommonModule commonModule = new CommonModule();

        /// <summary>
        /// Only stores the arguments and reads no configuration, so a product, year or form with no
        /// active MasterConfig row only shows up once Validate runs.
        /// </summary>
        public DataValidation(string strProductName, string strFinYear, string strQuarter, string strFormNo, string strApplicationPath)
        {
            this.strFinYear = strFinYear;
            this.strFormNo = strFormNo;
            this.strQuarter = strQuarter;
            this.strApplicationPath = strApplicationPath;
            this.strProductName = strProductName;
        }

        /// <summary>
        /// To implement validations menioned in the validation.xml
        /// on the data which was read from excel
        /// </summary>
        /// <param name="dsWithData">Data which was read from the excel</param>
        public bool Validate(DataSet dsWithData, string excelPath, out DataTable dtFinalErrorsLog, out bool blnStaticErrors, out string strErrorMessage)
        {
            // Every out value is set before the try block, so a caller reading them after an early
            // failure gets false, an empty message and a null log.
            bool blnCheckingPassed = false;
            blnStaticErrors = false;
            strErrorMessage = "";
            dtFinalErrorsLog = null;
            try
            {
                // A single error table collects the rows from DataValidations and is then passed
                // to BusinessValidation, so the merge step later sees both sets of failures
                // together.
                DataTable dtFinalErrorsTable = CreateErrorDataTable();
                // The master table is disposed at the end of the using block, so every name lookup
                // has to happen inside it.
                using (DataTable masterConfigDt = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
                {
                    // Each lookup keeps the one active row for this form, product and year; after
                    // Distinct, SingleOrDefault returns null when no row matches and throws
                    // InvalidOperationException when the rows hold two different values, which the
                    // general catch turns into a false result.
                    string strValidationConfigName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true").
                        Select(s => s.Field<string>("ValidationConfigName")).
                        Distinct().SingleOrDefault();
                    string strExcelMappingConfigName = masterConfigDt.AsEnumerable().Where(s =>
                      s.Field<string>("FormNo") == strFormNo &&
                       s.Field<string>("ProductName") == strProductName &&
                       s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true").
                       Select(s => s.Field<string>("ExcelMappingName")).
                        Distinct().SingleOrDefault();
                    string strGroupValidationConfigName = masterConfigDt.AsEnumerable().Where(s =>
                       s.Field<string>("FormNo") == strFormNo &&
                       s.Field<string>("ProductName") == strProductName &&
                       s.Field<string>("FinYear") == strFinYear &&
                       s.Field<string>("Active") == "true").
                       Select(s => s.Field<string>("GroupValidationConfigName")).
                       Distinct().SingleOrDefault();
                    string strENUMConfigName = masterConfigDt.AsEnumerable().Where(s =>
                       s.Field<string>("FormNo") == strFormNo &&
                       s.Field<string>("ProductName") == strProductName &&
                       s.Field<string>("FinYear") == strFinYear &&
                       s.Field<string>("Active") == "true").
                       Select(s => s.Field<string>("ENUMConfigName")).
                       Distinct().SingleOrDefault();
                    string strPatternConfig = masterConfigDt.AsEnumerable().Where(s =>
                                    s.Field<string>("FormNo") == strFormNo &&
                                    s.Field<string>("ProductName") == strProductName &&
                                    s.Field<string>("FinYear") == strFinYear &&
                                    s.Field<string>("Active") == "true").
                                    Select(s => s.Field<string>("PatternConfigName")).
                                    Distinct().SingleOrDefault();

                    // This lookup has no Distinct, so two matching rows throw here even when they
                    // hold the same sheet-list name.
                    string strSheetListConfigName = masterConfigDt.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo
                            && s.Field<string>("ProductName") == strProductName
                            && s.Field<string>("FinYear") == strFinYear
                            && s.Field<string>("Active") == "true").
                            Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();

                    // These two are stored in fields rather than locals, so their values stay on
                    // the instance after this call returns.
                    strControlSheetConfigName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true")
                        .Select(s => s.Field<string>("ControlSheetConfig"))
                        .Distinct().SingleOrDefault();

                    strControlSheetFileName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true")
                        .Select(s => s.Field<string>("ControlSheetTemplate"))
                        .Distinct().SingleOrDefault();



                    // The loaded rules are narrowed to the current form; CopyToDataTable throws
                    // InvalidOperationException when no rule row has this FormNo, and that also
                    // ends in a false result with its message.
                    DataTable dtValidationConfig = loadConfigFiles.LoadingConfigFiles(strValidationConfigName);
                    dtValidationConfig = dtValidationConfig.AsEnumerable().
                        Where(s => s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                    DataTable dtexcelMappingConfig = loadConfigFiles.LoadingConfigFiles(strExcelMappingConfigName);
                    DataTable dtenumConfig = loadConfigFiles.LoadingConfigFiles(strENUMConfigName);
                    DataTable dtPatternconfig = loadConfigFiles.LoadingConfigFiles(strPatternConfig);
                    // A returned false only means some field check failed; a non-empty message
                    // means DataValidations caught an exception, and only that case stops the run
                    // here.
                    blnCheckingPassed = DataValidations(dtValidationConfig, dsWithData, dtexcelMappingConfig, dtenumConfig,
                        dtPatternconfig, dtFinalErrorsTable, strFormNo, out strErrorMessage);
                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }
                    DataTable dtGroupValidationConfig = loadConfigFiles.LoadingConfigFiles(strGroupValidationConfigName);
                    DataTable dtArithmeticValidationConfig = new DataTable();
                    // An empty group configuration for this form is allowed: CopyToDataTable
                    // throws on zero rows, the exception is logged, and BusinessValidation
                    // receives the empty table created just above.
                    try
                    {
                        dtArithmeticValidationConfig = dtGroupValidationConfig.AsEnumerable().
                            Where(s => s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    }
                    // Business checks run even when field checks already failed, so the workbook
                    // gets both kinds of messages in one pass.
                    bool blnValidationPassed = BusinessValidation(dtArithmeticValidationConfig, excelPath, dtFinalErrorsTable, dsWithData, out strErrorMessage);
                    // Once field checks have failed the result stays false; otherwise the business
                    // result decides.
                    if (blnCheckingPassed)
                    {
                        blnCheckingPassed = blnValidationPassed;
                    }
                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    // Merging runs before any workbook work so that the returned log already holds
                    // one row per cell, whether or not it is written.
                    dtFinalErrorsLog = AppendingErrorMessages(dtFinalErrorsTable, strSheetListConfigName);
                    UpdateErrorsOntoExcel updateErrorsOntoExcel = new UpdateErrorsOntoExcel(strProductName, strFormNo, strFinYear, strQuarter, strApplicationPath);
                    // The error column is reset on every run, including a fully passing one, so
                    // messages from an earlier run never stay in the file.
                    updateErrorsOntoExcel.ResetExcelErrorMessageColumn(excelPath, out strErrorMessage);

                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    /*Writing to Excel*/
                    if (!blnCheckingPassed)
                    {
                        // Messages are written only after a failure, and the method then returns
                        // the write result rather than the check result; blnStaticErrors comes
                        // only from this call.
                        bool blnWriting = updateErrorsOntoExcel.WriteErrorMeesagesOnExcel(dtFinalErrorsLog, excelPath, out strErrorMessage,
                            out blnStaticErrors);
                        if (strErrorMessage != "")
                        {
                            throw new ApplicationException(strErrorMessage);
                        }
                        blnCheckingPassed = blnWriting;
                    }

                    // Reaching here means no step set an error message.
                    return blnCheckingPassed;
                }
            }
            catch (ApplicationException ex)
            {
                // When BusinessValidation's message is exactly this cast-failure text, it is
                // replaced with an instruction about the R1C1 reference option, so the user sees a
                // setting to change rather than a runtime type name.
                if (strErrorMessage == "Business Validation : Unable to cast object of type 'System.Object[*]' to type 'System.Object[]'.")
                {
                    Logger.WriteLog("Need to deselect R1C1 option from excel option " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    strErrorMessage = "Need to deselect R1C1 option from excel option";
                }
                else
                {
                    Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    strErrorMessage = ex.Message;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception, such as the configuration lookups throwing, ends the same
                // way: logged, its message returned and false.
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// To implement validations menioned in the validation.xml
        /// on the correction data which was read from excel
        /// </summary>
        /// <param name="dsWithData">Correction Data which was read from the excel</param>
        public bool Validate(DataSet dsWithData, string excelPath, DataSet dsAllSheetData, out DataTable dtFinalErrorsLog, out bool blnStaticErrors, out string strErrorMessage)
        {
            // This overload checks correction data; it differs from the other Validate only in
            // passing dsAllSheetData to BusinessValidation, in its start and end log lines, and in
            // having no special handling of the R1C1 cast message.
            Logger.WriteLog("Validation of correction data started.");
            bool blnCheckingPassed = false;
            blnStaticErrors = false;
            strErrorMessage = "";
            dtFinalErrorsLog = null;
            try
            {
                DataTable dtFinalErrorsTable = CreateErrorDataTable();
                using (DataTable masterConfigDt = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
                {
                    // The file names are looked up exactly as in the other overload, with the same
                    // null result on no match and the same exception when the values differ.
                    string strValidationConfigName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true").
                        Select(s => s.Field<string>("ValidationConfigName")).
                        Distinct().SingleOrDefault();
                    string strExcelMappingConfigName = masterConfigDt.AsEnumerable().Where(s =>
                      s.Field<string>("FormNo") == strFormNo &&
                       s.Field<string>("ProductName") == strProductName &&
                       s.Field<string>("FinYear") == strFinYear &&
                       s.Field<string>("Active") == "true").
                       Select(s => s.Field<string>("ExcelMappingName")).
                        Distinct().SingleOrDefault();
                    string strGroupValidationConfigName = masterConfigDt.AsEnumerable().Where(s =>
                       s.Field<string>("FormNo") == strFormNo &&
                       s.Field<string>("ProductName") == strProductName &&
                       s.Field<string>("FinYear") == strFinYear &&
                       s.Field<string>("Active") == "true").
                       Select(s => s.Field<string>("GroupValidationConfigName")).
                       Distinct().SingleOrDefault();
                    string strENUMConfigName = masterConfigDt.AsEnumerable().Where(s =>
                      s.Field<string>("FormNo") == strFormNo &&
                      s.Field<string>("ProductName") == strProductName &&
                      s.Field<string>("FinYear") == strFinYear &&
                      s.Field<string>("Active") == "true").
                      Select(s => s.Field<string>("ENUMConfigName")).
                      Distinct().SingleOrDefault();
                    string strPatternConfig = masterConfigDt.AsEnumerable().Where(s =>
                                    s.Field<string>("FormNo") == strFormNo &&
                                    s.Field<string>("ProductName") == strProductName &&
                                    s.Field<string>("FinYear") == strFinYear &&
                                    s.Field<string>("Active") == "true").
                                    Select(s => s.Field<string>("PatternConfigName")).
                                    Distinct().SingleOrDefault();

                    string strSheetListConfigName = masterConfigDt.AsEnumerable().Where(s => s.Field<string>("FormNo") == strFormNo
                            && s.Field<string>("ProductName") == strProductName
                            && s.Field<string>("FinYear") == strFinYear
                            && s.Field<string>("Active") == "true").
                            Select(s => s.Field<string>("SheetListConfigName")).SingleOrDefault();

                    strControlSheetConfigName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true")
                        .Select(s => s.Field<string>("ControlSheetConfig"))
                        .Distinct().SingleOrDefault();

                    strControlSheetFileName = masterConfigDt.AsEnumerable().Where(s =>
                        s.Field<string>("ProductName") == strProductName &&
                        s.Field<string>("FormNo") == strFormNo &&
                        s.Field<string>("FinYear") == strFinYear &&
                        s.Field<string>("Active") == "true")
                        .Select(s => s.Field<string>("ControlSheetTemplate"))
                        .Distinct().SingleOrDefault();

                    DataTable dtValidationConfig = loadConfigFiles.LoadingConfigFiles(strValidationConfigName);

                    // No rule row for this form makes CopyToDataTable throw, which the general
                    // catch turns into false.
                    dtValidationConfig = dtValidationConfig.AsEnumerable().
                        Where(s => s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                    DataTable dtexcelMappingConfig = loadConfigFiles.LoadingConfigFiles(strExcelMappingConfigName);
                    DataTable dtenumConfig = loadConfigFiles.LoadingConfigFiles(strENUMConfigName);
                    DataTable dtPatternconfig = loadConfigFiles.LoadingConfigFiles(strPatternConfig);
                    // Field checks use only dsWithData; the full sheet set is used only by the
                    // business step below.
                    blnCheckingPassed = DataValidations(dtValidationConfig, dsWithData, dtexcelMappingConfig, dtenumConfig,
                        dtPatternconfig, dtFinalErrorsTable, strFormNo, out strErrorMessage);
                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }
                    DataTable dtGroupValidationConfig = loadConfigFiles.LoadingConfigFiles(strGroupValidationConfigName);
                    DataTable dtArithmeticValidationConfig = new DataTable();
                    // An empty group configuration is logged and skipped, leaving
                    // BusinessValidation an empty table.
                    try
                    {
                        dtArithmeticValidationConfig = dtGroupValidationConfig.AsEnumerable().
                            Where(s => s.Field<string>("FormNo") == strFormNo).CopyToDataTable();
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    }
                    // Business checks also receive every sheet's data, so they can compare the
                    // corrected rows with the rest of the workbook.
                    bool blnValidationPassed = BusinessValidation(dtArithmeticValidationConfig, excelPath, dtFinalErrorsTable, dsWithData, dsAllSheetData, out strErrorMessage);
                    if (blnCheckingPassed)
                    {
                        blnCheckingPassed = blnValidationPassed;
                    }
                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    // Merging, clearing and conditional writing follow the same order as in the
                    // other overload.
                    dtFinalErrorsLog = AppendingErrorMessages(dtFinalErrorsTable, strSheetListConfigName);
                    UpdateErrorsOntoExcel updateErrorsOntoExcel = new UpdateErrorsOntoExcel(strProductName, strFormNo, strFinYear, strQuarter, strApplicationPath);
                    updateErrorsOntoExcel.ResetExcelErrorMessageColumn(excelPath, out strErrorMessage);

                    if (strErrorMessage != "")
                    {
                        throw new ApplicationException(strErrorMessage);
                    }

                    /*Writing to Excel*/
                    if (!blnCheckingPassed)
                    {
                        bool blnWriting = updateErrorsOntoExcel.WriteErrorMeesagesOnExcel(dtFinalErrorsLog, excelPath, out strErrorMessage,
                            out blnStaticErrors);
                        if (strErrorMessage != "")
                        {
                            throw new ApplicationException(strErrorMessage);
                        }
                        blnCheckingPassed = blnWriting;
                    }
                    Logger.WriteLog("Validation of correction data completed.");
                    // The completion line is logged only on success; failure paths log their
                    // exception message instead.
                    return blnCheckingPassed;
                }
            }
            catch (ApplicationException ex)
            {

                // Every error reported by an inner step comes through here as an
                // ApplicationException, its message is passed back unchanged, and the method
                // returns false.
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Builds a fresh table with one merged row per sheet cell plus one row per static error;
        /// dtError itself is never changed, because the edits below act on copies.
        /// </summary>
        public DataTable AppendingErrorMessages(DataTable dtError, string strSheetListConfigName)
        {
            DataTable dtFinalErrorsTable = CreateErrorDataTable();
            // An empty input gives an empty table with the standard columns.
            if (dtError.Rows.Count > 0)
            {
                // Rows tied to a sheet cell are split from static ones (no sheet name, or column
                // STATIC or STATICCOMPUTE), which are copied one by one further down.
                DataTable dtTableDataError = dtError.Clone();
                dtError.AsEnumerable().
                Where(s => s.Field<string>("ExcelSheetName") != null && s.Field<string>("ExcelColumn").ToUpper() != "STATIC" && s.Field<string>("ExcelColumn").ToUpper() != "STATICCOMPUTE").CopyToDataTable(dtTableDataError, LoadOption.OverwriteChanges);
                // The sheet list supplies each sheet's StartRow, used to turn table row indexes
                // into real sheet rows.
                DataTable dtSheetListConfig = loadConfigFiles.LoadingConfigFiles(strSheetListConfigName);
                DataRow[] rows = dtTableDataError.Select();
                for (int counter = 0; counter < rows.Length; counter++)
                {
                    // An ExcelRow of "Details" marks a repeating data row whose real row is found
                    // from its table row index.
                    if (rows[counter]["ExcelRow"].ToString() == "Details")
                    {
                        // StartRow is the first row this form uses on that sheet.
                        int startRowNo = Int32.Parse(dtSheetListConfig.AsEnumerable()
                            .Where(s => s.Field<string>("SheetName") == rows[counter]["ExcelSheetName"].ToString()
                            && s.Field<string>("FormNo") == strFormNo)
                            .Select(s => s.Field<string>("StartRow")).FirstOrDefault());
                        // The zero-based data row index is added to StartRow, so RowNo 4 on a
                        // sheet with StartRow 10 becomes ExcelRow "14".
                        rows[counter]["ExcelRow"] = ((Int32.Parse(rows[counter]["RowNo"].ToString()) + startRowNo).ToString());
                    }
                }
                // Distinct compares the anonymous objects by the values of all three properties,
                // so each sheet, column and row combination appears once.
                var lstSheetcolRow = dtTableDataError.AsEnumerable()
                    .Select(s => new
                    {
                        ExcelSheetName = s.Field<string>("ExcelSheetName"),
                        ExcelColumn = s.Field<string>("ExcelColumn"),
                        ExcelRow = s.Field<string>("ExcelRow")
                    }).Distinct().ToList();

                foreach (var row in lstSheetcolRow)
                {
                    // Collects every message and warning for this one cell, in the order the rows
                    // were added.
                    string[] strErrorMsgs = dtTableDataError.AsEnumerable()
                                            .Where(s => s.Field<string>("ExcelSheetName") == row.ExcelSheetName.ToString()
                                            && s.Field<string>("ExcelColumn") == row.ExcelColumn.ToString()
                                            && s.Field<string>("ExcelRow") == row.ExcelRow.ToString()
                                            ).Select(s => s.Field<string>("ErrorMessage")).ToArray();
                    string[] strWarning = dtTableDataError.AsEnumerable()
                                            .Where(s => s.Field<string>("ExcelSheetName") == row.ExcelSheetName.ToString()
                                            && s.Field<string>("ExcelColumn") == row.ExcelColumn.ToString()
                                            && s.Field<string>("ExcelRow") == row.ExcelRow.ToString())
                                            .Select(s => s.Field<string>("Warning")).ToArray();
                    // The texts are joined with commas; a null element adds nothing but its comma,
                    // so two messages with a null warning give a warning text of just ",".
                    string strFinalErrorMessage = string.Join(",", strErrorMsgs);
                    string strFinalWarning = string.Join(",", strWarning);
                    // With the marker preceded by "Y" and more than one message, the marker is
                    // dropped from the warnings and every copy of the last marked message is cut
                    // from the joined text, so the cell keeps only the other messages.
                    if (strFinalWarning.Contains("Y BussinessValidationFail") && strErrorMsgs.Length > 1)
                    {
                        strFinalWarning = strFinalWarning.Replace("Y BussinessValidationFail", "");
                        strFinalErrorMessage = strFinalErrorMessage.Replace(Array.FindLast(strErrorMsgs, s => s.Contains("BussinessValidationFail")), "");
                    }
                    else if (strFinalWarning.Contains("BussinessValidationFail"))
                    {
                        // Otherwise a marked cell shows only the last marked warning and the last
                        // marked message, each with the marker text removed.
                        strFinalWarning = Array.FindLast(strWarning, s => s.Contains("BussinessValidationFail")).Replace("BussinessValidationFail", "");
                        strFinalErrorMessage = Array.FindLast(strErrorMsgs, s => s.Contains("BussinessValidationFail")).Replace("BussinessValidationFail", "");
                    }
                    // Merged rows carry no table or column name and RowNo 0; only the sheet
                    // position, the message and the warning matter from here on.
                    FillErrorDataTable(dtFinalErrorsTable, null, null, 0, row.ExcelSheetName.ToString(), row.ExcelColumn.ToString(), row.ExcelRow.ToString(), strFinalErrorMessage, strFinalWarning);
                }

                DataTable dtStaticError = new DataTable();
                // CopyToDataTable throws on zero matching rows; the exception is logged and the
                // empty table leaves the loop below with nothing to copy.
                try
                {
                    dtStaticError = dtError.AsEnumerable().
                        Where(s => s.Field<string>("ExcelSheetName") == null || s.Field<string>("ExcelColumn").ToUpper() == "STATIC" || s.Field<string>("ExcelColumn").ToUpper() == "STATICCOMPUTE").CopyToDataTable();
                }
                catch (InvalidOperationException ex)
                {
                    Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                }
                for (int counter = 0; counter <= dtStaticError.Rows.Count - 1; counter++)
                {
                    // Static errors keep their table and column names, are never merged, and
                    // always get the warning "N".
                    FillErrorDataTable(dtFinalErrorsTable, dtStaticError.Rows[counter]["TableName"].ToString(),
                    dtStaticError.Rows[counter]["ColumnName"].ToString(), 0,
                    dtStaticError.Rows[counter]["ExcelSheetName"].ToString(), dtStaticError.Rows[counter]["ExcelColumn"].ToString(), dtStaticError.Rows[counter]["ExcelRow"].ToString(),
                    dtStaticError.Rows[counter]["ErrorMessage"].ToString(), "N");
                }
            }
            // Merged cell rows come first in the result, then the static rows.
            return dtFinalErrorsTable;
        }

        /// <summary>
        ///  Verifying the values in table on certain validations
        /// </summary>
        /// <param name="dtValidationConfig">Config details menioned in 35A.xml</param>
        /// <returns></returns>
        public bool DataValidations(DataTable dtValidationConfig, DataSet dsWithData, DataTable dtexcelMappingConfig,
            DataTable dtenumConfig, DataTable dtPatternconfig, DataTable dtError, string selectedFormNo, out string strErrorMessage)
        {
            // The message stays empty unless an exception is caught; a plain failed check only
            // makes the result false.
            strErrorMessage = "";
            bool blnCheckingPass = true;
            try
            {
                // Each rule row names one table column and all of its checks, so every rule is
                // applied to every data row of that table.
                foreach (DataRow configDt in dtValidationConfig.Rows)//looping through columns
                {
                    // A rule whose table is not in the data set is skipped without an error.
                    if (dsWithData.Tables.Contains(configDt["TableName"].ToString()))//checking the table exists
                    {
                        string tableName = configDt["TableName"].ToString();
                        string columnName = configDt["Column"].ToString();
                        // The IsRequired text must be one Convert.ToBoolean accepts, such as
                        // "true" or "False"; any other value throws and ends the method through
                        // the catch below.
                        bool isMandatory = Convert.ToBoolean(configDt["IsRequired"].ToString());
                        bool eNmIDEmpty = false;
                        bool patternEmpty = false;
                        // Each flag is true only when its column holds an integer id, and that id
                        // selects the allowed list or the pattern.
                        eNmIDEmpty = int.TryParse(configDt["Enum"].ToString(), out int eNum);
                        patternEmpty = int.TryParse(configDt["Pattern"].ToString(), out int pattern);
                        // Slots 0 to 6 hold the mandatory, length, type, allowed-value, pattern,
                        // special-character and range results and messages; the arrays are reused
                        // across rows, but a slot is only logged when its test failed in the
                        // current row.
                        string[] errorMessage = new string[7];
                        bool[] tests = new bool[7];
                        var greterThanEq = "";
                        var lessThanEq = "";
                        // The range and SpecialCase columns are optional in the rule file; when
                        // they are missing, their checks pass.
                        if (configDt.Table.Columns.Contains("GreaterThanEqual")) greterThanEq = configDt["GreaterThanEqual"].ToString();
                        if (configDt.Table.Columns.Contains("LessThanEqual")) lessThanEq = configDt["LessThanEqual"].ToString();

                        string strPatternFormat = null;

                        // The counter starts at -1 so the first data row is recorded as row 0,
                        // which AppendingErrorMessages later adds to StartRow.
                        int rowCounter = -1;
                        foreach (DataRow dr in dsWithData.Tables[tableName].Rows)//looping through the rows of each table
                        {
                            rowCounter++;
                            // A length that is missing or not numeric becomes 0, which
                            // DataValueLengthValidation treats as no limit.
                            Int32.TryParse(configDt["MinLength"].ToString(), out int minlength);
                            Int32.TryParse(configDt["MaxLength"].ToString(), out int maxlength);

                            List<string> listToBeCompared = null;
                            // The allowed values and the configured message for slot 3 come from
                            // the enum file for this id; an unknown id gives an empty list, which
                            // rejects every non-empty value.
                            if (eNmIDEmpty)//Check if we need to load ENM List
                            {
                                listToBeCompared = dtenumConfig.AsEnumerable().Where(s => s.Field<string>("EnumId") == eNum.ToString()).Select(s => s.Field<string>("EnumVal")).Distinct().ToList();
                                errorMessage[3] = dtenumConfig.AsEnumerable().Where(s => s.Field<string>("EnumId") == eNum.ToString()).Select(s => s.Field<string>("ErrorMsg")).FirstOrDefault();
                            }
                            // Pattern text and message come from the pattern file; an unknown id
                            // leaves the pattern null, which passes every value.
                            if (patternEmpty)
                            {
                                strPatternFormat = dtPatternconfig.AsEnumerable().Where(s => s.Field<string>("PatternId") == pattern.ToString()).Select(s => s.Field<string>("PatternFormat")).FirstOrDefault();
                                errorMessage[4] = dtPatternconfig.AsEnumerable().Where(s => s.Field<string>("PatternId") == pattern.ToString()).Select(s => s.Field<string>("ErrorMsg")).FirstOrDefault();
                            }
                            // The mandatory check always runs, so a blank required cell also goes
                            // through the other checks and can log more than one message.
                            tests[0] = MandatoryFieldValidation(dr[columnName].ToString(), isMandatory, out errorMessage[0]);
                            // A blank optional cell passes every other check, so format rules only
                            // apply to values that were entered.
                            if (!isMandatory && dr[columnName].ToString() == "")
                            {
                                tests[1] = true;
                                tests[2] = true;
                                tests[3] = true;
                                tests[4] = true;
                                tests[5] = true;
                                tests[6] = true;
                            }
                            else
                            {
                                // Each check returns its own result; one failing check does not
                                // stop the others, so a cell can collect several messages.
                                tests[1] = DataValueLengthValidation(dr[columnName].ToString(), minlength, maxlength, out errorMessage[1]);
                                tests[2] = DataTypeValidation(dr[columnName].ToString(), configDt["Datatype"].ToString(), out errorMessage[2]);
                                // Enum and pattern messages are passed by ref so that the
                                // configured text stays in place when the value fails.
                                tests[3] = DataValueEnumValidation(dr[columnName].ToString(), listToBeCompared, ref errorMessage[3]);
                                tests[4] = PatternValidation(dr[columnName].ToString(), strPatternFormat, ref errorMessage[4]);
                                if (!configDt.Table.Columns.Contains("SpecialCase"))
                                {
                                    tests[5] = true;
                                }
                                else
                                {
                                    tests[5] = SpecialCharValidation(dr[columnName].ToString(), configDt["SpecialCase"].ToString(), ref errorMessage[5]);
                                }

                                // The LessThanEqual column is passed as the lower bound and
                                // GreaterThanEqual as the upper one; with "0" and "100", the value
                                // "150" fails.
                                tests[6] = DataValueRangeValidation(dr[columnName].ToString(), configDt["Datatype"].ToString(), lessThanEq, greterThanEq, out errorMessage[6]);
                            }
                            // Each failed slot becomes its own error row, all pointing at the same
                            // mapped cell.
                            for (int tetCounter = 0; tetCounter < tests.Length; tetCounter++)
                            {
                                if (!tests[tetCounter])
                                {
                                    blnCheckingPass = false;
                                    // The mapping must hold at most one row per form, table and
                                    // column; SingleOrDefault throws otherwise, ending the run
                                    // through the catch.
                                    string strExcelSheetName = dtexcelMappingConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo && s.Field<string>("TableName") == tableName
                                        && s.Field<string>("Column") == columnName).Select(s => s.Field<string>("SheetName")).SingleOrDefault();
                                    string strRowNo = dtexcelMappingConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo && s.Field<string>("TableName") == tableName
                                        && s.Field<string>("Column") == columnName).Select(s => s.Field<string>("RowNo")).SingleOrDefault();
                                    string strColNo = dtexcelMappingConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo && s.Field<string>("TableName") == tableName
                                        && s.Field<string>("Column") == columnName).Select(s => s.Field<string>("ColNo")).SingleOrDefault();
                                    // SPEC types store values with a ".00" suffix, so the length
                                    // message shows a maximum three characters lower; MaxLength 18
                                    // is reported as 15.
                                    if (configDt["Datatype"].ToString().Contains("SPEC") && tetCounter == 1)
                                    {
                                        string errorMessageLength = "";
                                        if (maxlength > 0)
                                        {
                                            errorMessageLength = "Length should be Minimum : " + minlength + " and Maximum : " + (maxlength - 3) + ".";
                                        }
                                        errorMessage[1] = errorMessageLength;
                                    }
                                    // A STATICCOMPUTE column is moved to its configured
                                    // StaticComputeColumnNo when one is given; the message gets
                                    // the column name in front so the user can see which field on
                                    // that cell failed.
                                    if (strColNo.ToUpper() == "STATICCOMPUTE")
                                    {
                                        string strNewColNo = dtexcelMappingConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo && s.Field<string>("TableName") == tableName
                                        && s.Field<string>("Column") == columnName).Select(s => s.Field<string>("StaticComputeColumnNo")).SingleOrDefault();
                                        if (!string.IsNullOrEmpty(strNewColNo))
                                            strColNo = strNewColNo;

                                        errorMessage[tetCounter] = columnName + " : " + errorMessage[tetCounter];
                                    }
                                    // The row is only moved when the mapping file has a
                                    // StaticComputeRowNo column and the cell gives a value.
                                    if (strRowNo.ToUpper() == "STATICCOMPUTE" && dtexcelMappingConfig.Columns.Contains("StaticComputeRowNo"))
                                    {
                                        string strNewRowNo = dtexcelMappingConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == selectedFormNo && s.Field<string>("TableName") == tableName
                                        && s.Field<string>("Column") == columnName).Select(s => s.Field<string>("StaticComputeRowNo")).SingleOrDefault();
                                        if (!string.IsNullOrEmpty(strNewRowNo))
                                            strRowNo = strNewRowNo;
                                    }
                                    // ExcelRow keeps the mapping text, such as "Details", and the
                                    // row index goes in RowNo; the warning is left null at this
                                    // stage.
                                    FillErrorDataTable(dtError, tableName, columnName, rowCounter, strExcelSheetName, strColNo, strRowNo, errorMessage[tetCounter], null);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops all checks; the message gets the prefix "Data Vaidation : ",
                // and Validate raises it again.
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = "Data Vaidation : " + ex.Message;
                blnCheckingPass = false;
            }

            return blnCheckingPass;
        }

        /// <summary>
        /// Validatin for data type 
        /// </summary>
        /// <param name="strValue">Value that to be validated</param>
        /// <param name="strDataType">data type that was defined in the 35A.xml file</param>
        /// <returns></returns>
        public bool DataTypeValidation(string strValue, string strDataType, out string errorMessage)
        {
            // Maps a type name from the rule file to a parse test; the message is cleared on
            // success, so callers only see text for a failed value.
            bool isValid = false;
            errorMessage = "";
            // A rule without a type accepts any value.
            if (!String.IsNullOrEmpty(strDataType))
            {
                switch (strDataType.ToUpper())
                {
                    case "DATE":
                        isValid = false;
                        errorMessage = "Enter Valid Date";
                        // Eight-character values go through the separator conversion; longer ones
                        // must already contain '/' or '-'; any other length keeps isValid false.
                        if (strValue.Length == 8)
                            isValid = DateTime.TryParse(commonModule.GetDateWithSeparator(strValue), out DateTime d1);
                        else if ((strValue.Contains('/') || strValue.Contains('-')) && strValue.Length > 8)
                            isValid = DateTime.TryParse(strValue, out DateTime d3);
                        break;
                    case "INTEGER":
                        errorMessage = "Enter Valid Number. No decimal allowed";
                        isValid = int.TryParse(strValue, out int i1);
                        break;
                    case "INTEGERSPEC":
                        errorMessage = "Enter Valid Number. No decimal allowed";
                        // SPEC types need at least one digit followed by ".00"; "1500.00" checks
                        // "1500", while "1500.50" and ".00" both fail.
                        if (strValue.Length <= 3) { isValid = false; break; }
                        string strNewValue = strValue.Substring(0, (strValue.Length - 3));
                        string strLastThreeChar = strValue.Substring(strNewValue.Length, 3);
                        if (strLastThreeChar != ".00")
                        {
                            isValid = false;
                            break;
                        }
                        isValid = int.TryParse(strNewValue, out int i2);
                        break;
                    // Same suffix rule as INTEGERSPEC, but the part before ".00" must fit a uint,
                    // so a leading minus sign fails.
                    case "UNSIGNEDINTSPEC":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        if (strValue.Length <= 3) { isValid = false; break; }
                        string strNewValue1 = strValue.Substring(0, (strValue.Length - 3));
                        string strLastThreeChar1 = strValue.Substring(strNewValue1.Length, 3);
                        if (strLastThreeChar1 != ".00")
                        {
                            isValid = false;
                            break;
                        }
                        isValid = uint.TryParse(strNewValue1, out uint ui2);
                        break;
                    // DOUBLE, FLOAT and DECIMAL differ only in the parse target, so the range and
                    // precision each type accepts follow that .NET type's TryParse.
                    case "DOUBLE":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        isValid = double.TryParse(strValue, out Double d2);
                        break;
                    case "FLOAT":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        isValid = float.TryParse(strValue, out float f2);
                        break;
                    case "DECIMAL":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        isValid = Decimal.TryParse(strValue, out decimal de2);
                        break;
                    // A value that does not parse leaves de3 at 0, which passes the sign test, but
                    // isValid is already false from the parse.
                    case "UNSIGNDECIMAL":
                        errorMessage = "Enter Valid Number.Decimal allowed.No negative allowed";
                        isValid = decimal.TryParse(strValue, out decimal de3);
                        if (de3 < (decimal)0) isValid = false;
                        break;
                    case "LONG":
                        errorMessage = "Enter Valid Number.No decimal allowed";
                        isValid = long.TryParse(strValue, out long l2);
                        break;
                    case "UNSIGNEDLONG":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        isValid = ulong.TryParse(strValue, out ulong ul2);
                        break;
                    // Same ".00" suffix rule, with the number part parsed as ulong.
                    case "UNSIGNEDLONGSPEC":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        if (strValue.Length <= 3) { isValid = false; break; }
                        string strNewValue2 = strValue.Substring(0, (strValue.Length - 3));
                        string strLastThreeChar2 = strValue.Substring(strNewValue2.Length, 3);
                        if (strLastThreeChar2 != ".00")
                        {
                            isValid = false;
                            break;
                        }

                        isValid = ulong.TryParse(strNewValue2, out ulong ul3);
                        break;
                    case "UNSIGNEDINT":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        isValid = uint.TryParse(strValue, out uint i3);
                        break;
                    case "SHORT":
                        errorMessage = "Enter Valid Number.No decimal allowed";
                        isValid = short.TryParse(strValue, out short s3);
                        break;
                    case "USHORT":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        isValid = ushort.TryParse(strValue, out ushort us3);
                        break;
                    // Text fails when it holds '^' or any CR or LF, as made by Alt+Enter inside a
                    // cell.
                    case "STRING":
                        errorMessage = "Enter Valid String(Do not enter '^' or do not use 'Alt+Enter')";
                        isValid = true;
                        if (strValue.Contains("^")) isValid = false;
                        string newlinechar = "(\\r\\n|\\r|\\n)";
                        if (Regex.IsMatch(strValue, newlinechar))
                        {
                            isValid = false;
                        }
                        break;
                    // A type name not listed here keeps isValid false with an empty message.
                    default:
                        break;
                }
            }
            else
            {
                isValid = true;
            }
            // Clears the preset message, so a valid value never carries text.
            if (isValid)
                errorMessage = "";
            return isValid;
        }

        /// <summary>
        /// Validation for Length of the data 
        /// </summary>
        /// <param name="strValue">Value that to be validated</param>
        /// <param name="minLength">length that was defined in the 35A.xml file</param>
        public bool DataValueLengthValidation(string strValue, int? minLength, int? maxLength, out string errorMessage)
        {
            // Callers pass 0 for a missing limit, so the null branches only apply to direct
            // callers that pass null.
            bool isValidLength = false;
            errorMessage = "";
            // Both limits absent or both 0 means no length rule.
            if ((minLength == null && maxLength == null) || (minLength == 0 && maxLength == 0))
            {
                isValidLength = true;
            }
            else if (minLength > 0 && maxLength == 0)
            {
                // A maximum of 0 with a positive minimum checks only the minimum; min 5 accepts
                // "123456".
                if (strValue.Length >= minLength)
                {
                    isValidLength = true;
                }
            }
            else
            {
                // All other cases check both limits, so min 0 and max 10 accept an empty string
                // and reject 11 characters.
                if ((strValue.Length >= minLength) && (strValue.Length <= maxLength))
                {
                    isValidLength = true;
                }
            }

            if (!isValidLength)
            {
                // The message leaves out a maximum of 0, since that case had no upper limit.
                if (maxLength == 0)
                {
                    errorMessage = "Length should be Minimum : " + minLength;
                }
                else
                {
                    errorMessage = "Length should be Minimum : " + minLength + " and Maximum : " + maxLength + ".";
                }
            }
            return isValidLength;
        }

        /// <summary>
        /// Validation for the allowed characters of the data 
        /// </summary>
        /// <param name="strValue">Value that to be validated</param>
        public bool AlphaNumeSpecialCharValidation(string strValue, bool isAlphabate, bool isNumaric,
            bool isFloating, string strExtraChar, out string errorMessage)
        {
            // The flags and extra characters pick one regular expression; an empty value is
            // rejected without a message, because the message is only set in the non-empty branch.
            errorMessage = "";
            bool isValid = false;
            string strVal = null;


            if (String.IsNullOrEmpty(strValue))
            {
                isValid = false;
            }
            else
            {
                // The branches are tried in order, so the first matching combination of flags
                // decides the expression.
                if (isAlphabate && !isFloating && !isNumaric && strExtraChar == null)//Alphabets
                    strVal = "^[a-zA-Z]*$";
                else if (isNumaric && !isAlphabate && !isFloating && strExtraChar == null)//Numaric
                    strVal = "^[0-9]*$";
                else if (isFloating && !isAlphabate && !isNumaric)//Floating
                    strVal = @"^[0-9]+(\.{1}[0-9]*)?$";
                else if (isAlphabate && isNumaric && !isFloating)//AlphaNumaric
                    strVal = "^[a-zA-Z0-9]*$";
                else if (isNumaric && isAlphabate && isFloating)//AlphaNumaric with decimal point
                    strVal = @"^[a-zA-Z0-9]+(\.{1}[a-zA-Z0-9]*)?$";
                else if (isNumaric && strExtraChar != null) //NumaricSpecialCharacter
                    strVal = @"^[0-9\" + strExtraChar + "]*$";
                else if (isAlphabate && strExtraChar != null)//AlphabetSpecialCharacter
                    strVal = @"^[a-zA-Z\" + strExtraChar + "]*$";
                // Besides IsMatch, the first match must equal the whole value, so the anchors and
                // this comparison together require the full value to fit.
                if (Regex.IsMatch(strValue, strVal))
                {
                    Match match = Regex.Match(strValue, strVal);
                    if (match.Value == strValue)
                    {
                        isValid = true;
                    }
                }
                // The message text is the same for every combination of flags.
                if (!isValid)
                    errorMessage = "Invalid Input " + strValue + " Input string should be AlphaNumaric & It should not be blank.";
            }
            return isValid;
        }
        /// <summary>
        /// Validation for the range of the value
        /// </summary>
        /// <param name="strValue">Value that to be validated</param>
        /// <param name="minRange">range minimum that was defined in the 35A.xml file</param>
        /// <param name="maxRange">range maximum that was defined in the 35A.xml file</param>
        public bool DataValueRangeValidation(string strValue, string strDatatype, string minRange, string maxRange, out string errorMessage)
        {
            // An unparseable value passes here, since the type check reports it; only parsed
            // values are compared with the bounds.
            errorMessage = "";
            bool isValidRange = false;
            DateTime dateValue = new DateTime();
            double valueDouble = new double();
            bool isParsed = false;
            // The range check is skipped when both bounds are null or both empty, or when the
            // value is blank; a single empty bound still goes on.
            if ((minRange == null && maxRange == null) || (minRange == "" && maxRange == "") || (strValue == ""))
            {
                isValidRange = true;
            }
            else
            {
                // Dates are only used when the type text is exactly "DATE", unlike the
                // case-insensitive switch in DataTypeValidation.
                if (strDatatype == "DATE")
                {
                    if (strValue.Length == 8)
                        isParsed = DateTime.TryParse(commonModule.GetDateWithSeparator(strValue), out dateValue);
                    else if ((strValue.Contains('/') || strValue.Contains('-')) && strValue.Length > 8)
                        isParsed = DateTime.TryParse(strValue, out dateValue);
                    // A date that cannot be read counts as in range.
                    if (isParsed)
                    {
                        // Bounds are parsed separately, so one valid bound checks that side only
                        // and two unreadable bounds pass.
                        bool isMinDate = DateTime.TryParse(minRange, out DateTime d1);
                        bool isMaxDate = DateTime.TryParse(maxRange, out DateTime d2);
                        if (isMinDate && isMaxDate)
                        {
                            if (dateValue >= d1 && dateValue <= d2)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Less than : " + minRange + " and Greater than: " + maxRange + ".";

                        }
                        else if (isMinDate)
                        {
                            if (dateValue >= d1)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Less than : " + minRange;
                        }
                        else if (isMaxDate)
                        {
                            if (dateValue <= d2)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Greater than : " + maxRange;
                        }
                        else
                        {
                            isValidRange = true;
                        }
                    }
                    else
                    {
                        isValidRange = true;
                    }

                }
                else
                {
                    // Every type other than "DATE" is compared as a double, including the SPEC
                    // types, whose ".00" text still parses.
                    isParsed = double.TryParse(strValue, out valueDouble);
                    if (isParsed)
                    {
                        bool isMincheck = double.TryParse(minRange, out double minValue);
                        bool isMaxcheck = double.TryParse(maxRange, out double maxValue);
                        // Both bounds are inclusive; with bounds 0 and 100, values 0 and 100 both
                        // pass.
                        if (isMincheck && isMaxcheck)
                        {
                            if (valueDouble >= minValue && valueDouble <= maxValue)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Less than : " + minRange + " and Greater than: " + maxRange + ".";

                        }
                        else if (isMincheck)
                        {
                            if (valueDouble >= minValue)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Less than : " + minRange;
                        }
                        else if (isMaxcheck)
                        {
                            if (valueDouble <= maxValue)
                                isValidRange = true;
                            if (!isValidRange)
                                errorMessage = "Should be Greater than : " + maxRange;
                        }
                        else
                        {
                            // Neither bound is numeric, so there is nothing to compare against.
                            isValidRange = true;
                        }

                    }
                    else
                    {
                        // A value that is not numeric is left to the type check.
                        isValidRange = true;
                    }
                }
            }

            return isValidRange;
        }

        /// <summary>
        /// Validation to check to Mandatory Data is filled
        /// </summary>
        /// <param name="strDataValue">Data that to be checked</param>
        /// <param name="isMandatory">Data inforation read from the 35A.xml file</param>
        public bool MandatoryFieldValidation(string strDataValue, bool isMandatory, out string errorMessage)
        {
            // The message is null, not empty, when the value passes.
            bool isValid = false;
            errorMessage = null;
            if (isMandatory == true)
            {
                // Only null or empty counts as blank; a cell of spaces passes.
                if (!String.IsNullOrEmpty(strDataValue))
                    isValid = true;

            }
            else
            {
                isValid = true;
            }
            if (!isValid)
                errorMessage = "Mandatory. Field cannot be blank";
            return isValid;
        }
        public bool PatternValidation(string strValue, string strPattern, ref string errorMessage)
        {
            // The message is left to the caller, which preloads the configured pattern message by
            // ref.
            bool isValid = false;
            // No pattern means no rule.
            if (String.IsNullOrEmpty(strPattern))
            {
                isValid = true;
            }
            else if (String.IsNullOrEmpty(strValue))
                isValid = false;
            else
            {
                // The first match must equal the whole value; with pattern "[0-9]{3}", "1234"
                // matches but its first match "123" differs, so it fails.
                if (Regex.IsMatch(strValue, strPattern))
                {
                    Match match = Regex.Match(strValue, strPattern);
                    if (match.Value == strValue)
                        isValid = true;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Validation to check the Data a Domain Value
        /// </summary>
        /// <param name="strValue">Data that to be checked</param>
        /// <param name="listToBeCompared">Allowed values read from the enum config file</param>
        public bool DataValueEnumValidation(string strValue, List<string> listToBeCompared, ref string errorMessage)
        {
            // The message is left to the caller, which preloads the configured enum message by
            // ref.
            bool isValid = false;

            // A null list means the rule has no enum id; an empty list still runs the loop and
            // rejects every value.
            if (listToBeCompared == null)
            {
                isValid = true;
            }
            else if (String.IsNullOrEmpty(strValue))
                isValid = false;
            else
            {
                // The comparison is exact and case-sensitive, so "y" is not accepted where the
                // allowed value is "Y".
                foreach (string eleListToBeCompared in listToBeCompared)
                {
                    if (eleListToBeCompared == strValue)
                    {
                        isValid = true;
                        break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Validation to check wheather the entered data contains \r\n or Space/Limited Charecters - Such as '
        /// </summary>
        /// <param name="strValue">Data that to be checked</param>
        /// <param name="specialCharNotAllow">Comma separated checks read from the 35A.xml file</param>
        public bool SpecialCharValidation(string strValue, string specialCharNotAllow, ref string errorMessage)
        {
            // Each listed code names a text shape that is not allowed; the value fails as soon as
            // one of them matches, and later codes are not tried.
            bool isValid = true;
            string strRegExpression = null;
            // An empty rule or a blank value passes, since blank values are handled by the
            // mandatory check.
            if (String.IsNullOrEmpty(specialCharNotAllow))
            {
                isValid = true;
            }
            else if (String.IsNullOrEmpty(strValue))
                isValid = true;
            else
            {
                // Codes are split on commas exactly as written, so spaces around a code stop it
                // from matching any case below.
                string[] strSplitSpecialChar = specialCharNotAllow.Split(',');

                for (int counter = 0; counter < strSplitSpecialChar.Length; counter++)
                {
                    switch (strSplitSpecialChar[counter])
                    {
                        // Any CR or LF in the value fails.
                        case "NEWLINECHARNOTALLWD":
                            strRegExpression = "(\\r\\n|\\r|\\n)";
                            break;
                        // Two or more whitespace characters in a row, other than line breaks,
                        // fail; "AB  CD" fails.
                        case "DBLSPACE":
                            strRegExpression = @"[^\S\r\n]{2,}";  //For double Space
                            break;
                        // The class excludes non-space characters, '.' and '*', so a value made
                        // only of whitespace fails.
                        case "TRIMSP":
                            strRegExpression = @"^[^\S.*\S]*$";  //For Space/Tab/another \n
                            break;
                        // Fails a value that starts with a character other than a letter or digit
                        // and then holds only letters, digits and whitespace, as in "-AB12".
                        case "ALPHANUMSTART":
                            strRegExpression = "^[^a-zA-Z0-9][A-Za-z0-9\\s]*$";
                            break;
                        // Fails when the last character is not a letter or digit, as in "AB12.".
                        case "ALPHANUMEND":
                            strRegExpression = "[^a-zA-Z0-9]$";
                            break;
                        // Fails when a pair of single quotes appears anywhere, as in "O'NEIL'S".
                        case "QUOTES":
                            strRegExpression = "'(.*?)'";
                            break;
                        default:
                            strRegExpression = null;
                            break;
                    }
                    if (strRegExpression != null && Regex.IsMatch(strValue, strRegExpression))
                    {
                        Match match = Regex.Match(strValue, strRegExpression);
                        isValid = false;
                        break;
                    }
                }
            }
            // The same message is used whichever code matched.
            if (!isValid)
                errorMessage = "Invalid Input :" + strValue + ". It must be Start and Ends with AlphaNumaric Charecters & should not be blank.";
            return isValid;


        }

        /// <summary>
        /// Creation of the Data Table to Log the Errors
        /// </summary>
        /// <returns></returns>
        public DataTable CreateErrorDataTable()
        {
            // Every error path, and the merged output, uses this one column layout, so the merge
            // and write steps can read rows from both checks the same way.
            DataTable dtErrortable = new DataTable("ErrorLogTable");
            // eLogID numbers rows from 1 as they are added, so it keeps insertion order and is
            // unique within one table.
            DataColumn elogid = dtErrortable.Columns.Add("eLogID", typeof(Int32));
            elogid.AllowDBNull = false;
            elogid.Unique = true;
            elogid.AutoIncrement = true;
            elogid.AutoIncrementSeed = 1;
            dtErrortable.Columns.Add("TableName", typeof(string));
            dtErrortable.Columns.Add("ColumnName", typeof(string));
            dtErrortable.Columns.Add("RowNo", typeof(Int32));
            // The identity columns are not set by FillErrorDataTable, so rows added there leave
            // them DBNull.
            dtErrortable.Columns.Add("IdentityColumn", typeof(string));
            dtErrortable.Columns.Add("IdentityColumnValue", typeof(string));
            dtErrortable.Columns.Add("ExcelSheetName", typeof(string));
            dtErrortable.Columns.Add("ExcelColumn", typeof(string));
            dtErrortable.Columns.Add("ExcelRow", typeof(string));
            dtErrortable.Columns.Add("ErrorMessage", typeof(string));
            dtErrortable.Columns.Add("Warning", typeof(string));
            return dtErrortable;
        }

        /// <summary>
        /// Function to Fill the Error Data Table
        /// </summary>
        public void FillErrorDataTable(DataTable dtError, string tableName, string columnName, int? RowNo,
            string excelSheetName, string excelColumn, string excelRow,
            string errorMessage, string warning)
        {


            // The row is built with NewRow, so it takes the table's next eLogID before Rows.Add
            // puts it at the end.
            DataRow dr = dtError.NewRow();
            dr["TableName"] = tableName;
            dr["ColumnName"] = columnName;
            // Callers pass 0 for merged and static rows and the zero-based data row index for
            // field failures.
            dr["RowNo"] = RowNo;
            dr["ExcelSheetName"] = excelSheetName;
            dr["ExcelColumn"] = excelColumn;
            dr["ExcelRow"] = excelRow;
            dr["ErrorMessage"] = errorMessage;
            dr["Warning"] = warning;
            dtError.Rows.Add(dr);

        }
    }
}
