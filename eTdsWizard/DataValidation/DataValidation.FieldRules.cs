/*
 * Checks a data set of return records against configured rules and writes the failures back as
 * cell messages in the source workbook. Validate reads the master configuration to find the names
 * of the validation, mapping, enum, pattern, group and sheet-list configurations. It then runs
 * DataValidations, BusinessValidation and, for 24Q, LenderLandLordValidations, and each of them
 * appends rows through FillErrorDataTable to one shared error table built by CreateErrorDataTable.
 * AppendingErrorMessages merges those rows per sheet cell, and UpdateErrorsOntoExcel clears the
 * workbook's message column and writes the merged errors only when validation failed. Form, year,
 * quarter, product and application path come from the constructor and are read throughout, so they
 * must be set before Validate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using eTDSWizard.InitialLoadConfigFile;
using System.Resources;
using System.Runtime.InteropServices;
using eTdsWizard.ErrorTracing;
using eTdsWizard.DataValidation;

using System.Text.RegularExpressions;

namespace eTdsWizard.DataValidation
{
    public partial class DataValidation
    {
        /// <summary>
        /// Compared with the FinYear column of the master configuration. Validate and
        /// DataValidations also convert its first four characters to an int, so it must begin with
        /// a four-digit year; "2016-17" gives 2016. The parameterless constructor leaves this and
        /// the fields below null.
        /// </summary>
        string strFinYear;
        /// <summary>
        /// Read only when UpdateErrorsOntoExcel is created; none of the configuration filters in
        /// these methods use it.
        /// </summary>
        string strQuarter;
        /// <summary>
        /// Matched exactly against the FormNo column of the master, validation, group, mapping and
        /// sheet-list configurations. The value "24Q" switches on the Chapter VI-A placement rules
        /// and, with a year from 2016 on, the landlord and lender checks.
        /// </summary>
        string strFormNo;
        /// <summary>
        /// Passed through unchanged to UpdateErrorsOntoExcel.
        /// </summary>
        string strApplicationPath;

        private const string strFormulaSheetName = "Data";
        private const int intFormulaColNo = 100;
        private const int intFormulaRowNo = 2000;

        private const string strPassword = "<sheet-password>";
        /// <summary>
        /// Selects master configuration rows. The value "Correction" makes DataValidations take
        /// Deductee_Corrected row numbers from dtMakeExcelRowNumber instead of from the row
        /// position.
        /// </summary>
        string strProductName;
        /// <summary>
        /// Written by every Validate call from the ControlSheetConfig and ControlSheetTemplate
        /// columns, so after a run they hold that run's values.
        /// </summary>
        string strControlSheetConfigName;
        string strControlSheetFileName;

        /// <summary>
        /// One loader serves every configuration read in this class.
        /// </summary>
        LoadConfigFiles loadConfigFiles = new LoadConfigFiles();
        /// <summary>
        /// Used for GetDateWithSeparator, which the DATE checks call on 8-character values before
        /// parsing them.
        /// </summary>
        CommonModule commonModule = new CommonModule();

        /// <summary>
        /// Only stores the values and reads no configuration here. A wrong form or year therefore
        /// shows up later as Validate's error message rather than as a constructor exception.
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
        /// Leaves every context field null, so an instance built this way suits standalone checks
        /// such as DataTypeValidation, DataValueLengthValidation or CountForVIAError, which read
        /// none of those fields.
        /// </summary>
        public DataValidation()
        {

        }
        /// <summary>
        /// Failures are reported through strErrorMessage and a false return, because both catches
        /// set the message and clear isValid. dtFinalErrorsLog stays null when a failure happens
        /// before AppendingErrorMessages, and blnStaticErrors only changes when errors are written
        /// to the workbook.
        /// </summary>
        public bool Validate(DataSet dsWithData, string excelPath, out DataTable dtFinalErrorsLog, out bool blnStaticErrors, out string strErrorMessage)
        {
            // Each stage only ever lowers isValid. A later stage that passes cannot make a failing
            // result valid again.
            bool isValid = false;
            // The out parameters get their defaults first, so every exit path, including the
            // catches, leaves them assigned.
            blnStaticErrors = false;
            strErrorMessage = "";
            dtFinalErrorsLog = null;
            try
            {
                // This one table collects errors from all the validation stages.
                // FillErrorDataTable appends to it, and AppendingErrorMessages reads it at the
                // end.
                DataTable dtError = CreateErrorDataTable();

                string strValidationConfigName;
                string strExcelMappingConfigName;
                string strGroupValidationConfigName;
                string strENUMConfigName;
                string strPatternConfigName;
                string strSheetListConfigName;

                // The master table is disposed when the block ends, so only the extracted names
                // outlive it.
                using (DataTable dtConfigMaster = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
                {
                    // Every config name must resolve to at most one distinct active row for this
                    // product, form and year. SingleOrDefault throws on more and gives null on
                    // none.
                    strValidationConfigName = (from s in dtConfigMaster.AsEnumerable()
                                               where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                               select s.Field<string>("ValidationConfigName")).Distinct().SingleOrDefault();

                    // ExcelMappingName gives the table that maps each form, table and column to a
                    // sheet name, row and column.
                    strExcelMappingConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                 where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                 select s.Field<string>("ExcelMappingName")).Distinct().SingleOrDefault();

                    // GroupValidationConfigName names the rules that are filtered by form and
                    // handed to BusinessValidation.
                    strGroupValidationConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                    where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                    select s.Field<string>("GroupValidationConfigName")).Distinct().SingleOrDefault();

                    // ENUMConfigName names the table of allowed values keyed by EnumId.
                    strENUMConfigName = (from s in dtConfigMaster.AsEnumerable()
                                         where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                         select s.Field<string>("ENUMConfigName")).Distinct().SingleOrDefault();

                    // PatternConfigName names the table of regular expressions keyed by PatternId.
                    strPatternConfigName = (from s in dtConfigMaster.AsEnumerable()
                                            where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                            select s.Field<string>("PatternConfigName")).Distinct().SingleOrDefault();

                    // SheetListConfigName names the table giving each sheet's StartRow, which
                    // AppendingErrorMessages needs for "Details" rows.
                    strSheetListConfigName = (from s in dtConfigMaster.AsEnumerable()
                                              where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                              select s.Field<string>("SheetListConfigName")).Distinct().SingleOrDefault();

                    // Uses the same four conditions in another order. The control sheet results go
                    // into fields, not locals.
                    strControlSheetConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                 where s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                 select s.Field<string>("ControlSheetConfig")).Distinct().SingleOrDefault();

                    strControlSheetFileName = (from s in dtConfigMaster.AsEnumerable()
                                               where s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                               select s.Field<string>("ControlSheetTemplate")).Distinct().SingleOrDefault();
                }

                // The loaded rules are narrowed to this form before use, so rows for other forms
                // in the same file are ignored.
                DataTable dtValidationConfigMaster = loadConfigFiles.LoadingConfigFiles(strValidationConfigName);
                // CopyToDataTable throws InvalidOperationException when the validation config has
                // no row for the form. That exception is caught by the generic handler and
                // reported as the error message.
                dtValidationConfigMaster = (from s in dtValidationConfigMaster.AsEnumerable()
                                            where s.Field<string>("FormNo") == strFormNo
                                            select s).CopyToDataTable();

                // Loaded without a form filter, because DataValidations matches FormNo itself on
                // each mapping lookup.
                DataTable dtExcelMappingConfigMaster = loadConfigFiles.LoadingConfigFiles(strExcelMappingConfigName);

                // Loaded whole. DataValidations picks values and messages from it by EnumId.
                DataTable dtENUMConfig = loadConfigFiles.LoadingConfigFiles(strENUMConfigName);

                // Loaded whole. DataValidations picks the format and message from it by PatternId.
                DataTable dtPatternconfig = loadConfigFiles.LoadingConfigFiles(strPatternConfigName);

                // Null is passed as the row-number table, while the correction overload passes its
                // own. The result seeds isValid for the later stages.
                isValid = DataValidations(dtValidationConfigMaster, dsWithData, dtExcelMappingConfigMaster, dtENUMConfig, dtPatternconfig, dtError, strFormNo, out strErrorMessage, null);

                // DataValidations reports its exceptions only through this message, with the
                // prefix "Data Vaidation : ". The throw moves the message into the
                // ApplicationException catch, which logs it and returns false.
                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                // Loaded separately from the field rules because it drives BusinessValidation
                // rather than DataValidations.
                DataTable dtGroupValidationConfigMaster = loadConfigFiles.LoadingConfigFiles(strGroupValidationConfigName);
                // Starts as an empty table with no columns and keeps that shape when the filter
                // below finds no row for the form.
                DataTable dtGroupValidationWithData = new DataTable();
                // An empty group-validation config for the form is tolerated. Business validation
                // then runs with an empty table.
                try
                {
                    dtGroupValidationWithData = (from s in dtGroupValidationConfigMaster.AsEnumerable()
                                                 where s.Field<string>("FormNo") == strFormNo
                                                 select s).CopyToDataTable();
                }
                catch (InvalidOperationException oEx)
                {
                    try
                    {
                        // The line number is taken both from the stack frame and by parsing the
                        // text after ":line". The inner catch keeps a logging failure from
                        // aborting validation.
                        int intLineNumber = new System.Diagnostics.StackTrace(oEx, true).GetFrame(0).GetFileLineNumber();
                        // If the stack trace has no line information, LastIndexOf returns -1 and
                        // Substring starts at 4, giving text that Convert.ToInt32 cannot parse.
                        // The empty catch below then skips the log entry.
                        int tmpLineNumberFromExceptionStack = Convert.ToInt32(oEx.StackTrace.Substring(oEx.StackTrace.LastIndexOf(":line") + 5));

                        Logger.WriteLog(oEx.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "() Line : " + intLineNumber.ToString() + " - " + tmpLineNumberFromExceptionStack.ToString());
                    }
                    catch { }
                }

                // BusinessValidation appends to the same dtError, and a non-empty message from it
                // counts as a failure of the whole run.
                bool tmpValid = BusinessValidation(dtGroupValidationWithData, excelPath, dtError, dsWithData, out strErrorMessage);
                if (isValid)
                    isValid = tmpValid;

                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                // Landlord and lender checks apply only to 24Q from financial year 2016 on. For
                // example, "2016-17" gives 2016.
                if (strFormNo == "24Q" && !(Convert.ToInt32(strFinYear.Substring(0, 4)) < 2016))
                {
                    // No message check follows this call, because LenderLandLordValidations only
                    // logs its own exceptions and always returns with strErrorMessage empty.
                    tmpValid = LenderLandLordValidations(dtError, dsWithData, out strErrorMessage);
                    if (isValid)
                        isValid = tmpValid;
                }

                // Errors are merged per cell before the sheet's message column is reset, and only
                // written back when validation failed. A passing run therefore leaves the column
                // cleared.
                dtFinalErrorsLog = AppendingErrorMessages(dtError, strSheetListConfigName);

                // Built with the same five context values as this instance.
                UpdateErrorsOntoExcel objUpdateErrorsOntoExcel = new UpdateErrorsOntoExcel(strProductName, strFormNo, strFinYear, strQuarter, strApplicationPath);
                // Its message replaces strErrorMessage, so any non-empty text is treated as a
                // failure and thrown just below.
                objUpdateErrorsOntoExcel.ResetExcelErrorMessageColumn(excelPath, out strErrorMessage);// delete previous error messages

                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                if (!isValid)
                {
                    // The result of writing becomes the return value, so a write that reports
                    // failure marks the run invalid.
                    tmpValid = objUpdateErrorsOntoExcel.WriteErrorMeesagesOnExcel(dtFinalErrorsLog, excelPath, out strErrorMessage, out blnStaticErrors);// write error messages

                    // A non-empty message from writing ends the run in the ApplicationException
                    // catch, whatever tmpValid holds.
                    if (strErrorMessage != "")
                        throw new ApplicationException(strErrorMessage);
                    isValid = tmpValid;
                }
            }
            catch (ApplicationException appExFromBusinessValidation)
            {
                // This exact cast message is replaced with the R1C1 instruction before it is
                // logged and returned.
                if (strErrorMessage == "Business Validation : Unable to cast object of type 'System.Object[*]' to type 'System.Object[]'.")
                {
                    // Logged without line numbers, because the message itself names the setting to
                    // change.
                    Logger.WriteLog("Need to deselect R1C1 option from excel option" + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                    strErrorMessage = "Need to deselect R1C1 option from excel option";
                }
                else
                {
                    // For an ApplicationException thrown by this method, frame 0 is that throw
                    // statement in Validate. The logged line therefore points here, not into the
                    // stage that produced the message.
                    int intLineNumber = new System.Diagnostics.StackTrace(appExFromBusinessValidation, true).GetFrame(0).GetFileLineNumber();
                    int tmpLineNumberFromExceptionStack;
                    // TryParse leaves 0 when the text after ":line" is not a number, so this log
                    // line cannot fail on it.
                    int.TryParse(appExFromBusinessValidation.StackTrace.Substring(appExFromBusinessValidation.StackTrace.LastIndexOf(":line") + 5), out tmpLineNumberFromExceptionStack);

                    Logger.WriteLog(appExFromBusinessValidation.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "() Line : " + intLineNumber.ToString() + " - " + tmpLineNumberFromExceptionStack.ToString());
                    // The original message, including any stage prefix such as "Data Vaidation :
                    // ", becomes the caller's message.
                    strErrorMessage = appExFromBusinessValidation.Message;
                }
                isValid = false;
            }
            catch (Exception oEx)
            {
                // Exceptions that were not turned into ApplicationException land here, such as a
                // failed CopyToDataTable on the validation rules or a master lookup that matched
                // more than one name.
                int intLineNumber = new System.Diagnostics.StackTrace(oEx, true).GetFrame(0).GetFileLineNumber();
                // Unlike the branch above, the text after ":line" is logged as a string and not
                // parsed.
                string strLineNumberFromExceptionStack = oEx.StackTrace.Substring(oEx.StackTrace.LastIndexOf(":line") + 5);

                Logger.WriteLog(oEx.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "() Line : " + intLineNumber.ToString() + " - " + strLineNumberFromExceptionStack.ToString());
                strErrorMessage = oEx.Message;
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// This is the correction-data variant. It passes dtMakeExcelRowsNumber through to map
        /// deductee rows, gives business validation all sheet data, and never runs the landlord and
        /// lender checks.
        /// </summary>
        public bool Validate(DataSet dsWithData, string excelPath, DataSet dsAllSheetData, out DataTable dtFinalErrorsLog, out bool blnStaticErrors, out string strErrorMessage, [Optional] DataTable dtMakeExcelRowsNumber)
        {
            // This overload logs its start and, at the end of the try block, its completion. A log
            // with no completion line marks a run that ended in a catch.
            Logger.WriteLog("Validation of correction data started.");
            bool isValid = false;
            blnStaticErrors = false;
            strErrorMessage = "";
            dtFinalErrorsLog = null;
            try
            {
                // Shared by the two stages this overload runs.
                DataTable dtError = CreateErrorDataTable();

                string strValidationConfigName;
                string strExcelMappingConfigName;
                string strGroupValidationConfigName;
                string strENUMConfigName;
                string strPatternConfigName;
                string strSheetListConfigName;

                // Each name uses the same master filter as in the first overload.
                using (DataTable dtConfigMaster = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml"))
                {
                    strValidationConfigName = (from s in dtConfigMaster.AsEnumerable()
                                               where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                               select s.Field<string>("ValidationConfigName")).Distinct().SingleOrDefault();

                    strExcelMappingConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                 where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                 select s.Field<string>("ExcelMappingName")).Distinct().SingleOrDefault();

                    strGroupValidationConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                    where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                    select s.Field<string>("GroupValidationConfigName")).Distinct().SingleOrDefault();

                    strENUMConfigName = (from s in dtConfigMaster.AsEnumerable()
                                         where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                         select s.Field<string>("ENUMConfigName")).Distinct().SingleOrDefault();

                    strPatternConfigName = (from s in dtConfigMaster.AsEnumerable()
                                            where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                            select s.Field<string>("PatternConfigName")).Distinct().SingleOrDefault();

                    // This lookup has no Distinct, so two matching active rows make
                    // SingleOrDefault throw even when they give the same sheet list name; the
                    // generic catch then reports it.
                    strSheetListConfigName = (from s in dtConfigMaster.AsEnumerable()
                                              where s.Field<string>("FormNo") == strFormNo && s.Field<string>("ProductName") == strProductName && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                              select s.Field<string>("SheetListConfigName")).SingleOrDefault();

                    strControlSheetConfigName = (from s in dtConfigMaster.AsEnumerable()
                                                 where s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                                 select s.Field<string>("ControlSheetConfig")).Distinct().SingleOrDefault();

                    strControlSheetFileName = (from s in dtConfigMaster.AsEnumerable()
                                               where s.Field<string>("ProductName") == strProductName && s.Field<string>("FormNo") == strFormNo && s.Field<string>("FinYear") == strFinYear && s.Field<string>("Active") == "true"
                                               select s.Field<string>("ControlSheetTemplate")).Distinct().SingleOrDefault();
                }

                // A form with no validation rules makes CopyToDataTable throw. That exception goes
                // to the generic catch, not the ApplicationException one.
                DataTable dtValidationConfigMaster = loadConfigFiles.LoadingConfigFiles(strValidationConfigName);
                dtValidationConfigMaster = (from s in dtValidationConfigMaster.AsEnumerable()
                                            where s.Field<string>("FormNo") == strFormNo
                                            select s).CopyToDataTable();

                DataTable dtExcelMappingConfigMaster = loadConfigFiles.LoadingConfigFiles(strExcelMappingConfigName);

                DataTable dtENUMConfig = loadConfigFiles.LoadingConfigFiles(strENUMConfigName);

                DataTable dtPatternconfig = loadConfigFiles.LoadingConfigFiles(strPatternConfigName);

                // dtMakeExcelRowsNumber must be supplied when the product is "Correction" and a
                // failing field maps to Deductee_Corrected, because DataValidations reads that
                // table's column types. A null table there comes back as a "Data Vaidation : "
                // message.
                isValid = DataValidations(dtValidationConfigMaster, dsWithData, dtExcelMappingConfigMaster, dtENUMConfig, dtPatternconfig, dtError, strFormNo, out strErrorMessage, dtMakeExcelRowsNumber);

                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                DataTable dtGroupValidationConfigMaster = loadConfigFiles.LoadingConfigFiles(strGroupValidationConfigName);
                // Stays an empty, column-less table when the filter finds nothing for the form.
                DataTable dtGroupValidationWithData = new DataTable();
                try
                {
                    dtGroupValidationWithData = (from s in dtGroupValidationConfigMaster.AsEnumerable()
                                                 where s.Field<string>("FormNo") == strFormNo
                                                 select s).CopyToDataTable();
                }
                catch(InvalidOperationException oEx)
                {
                    // An empty group config is only logged, the same as in the other overload.
                    Logger.WriteLog(oEx.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                }

                // The extra dsAllSheetData argument selects a different BusinessValidation
                // overload from the one the first Validate calls. Errors still go into the shared
                // dtError.
                bool tmpValid = BusinessValidation(dtGroupValidationWithData, excelPath, dtError, dsWithData, dsAllSheetData, out strErrorMessage);
                if (isValid)
                    isValid = tmpValid;

                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                // From here on the flow matches the first overload: merge per cell, clear the
                // sheet's message column, then write only on failure.
                dtFinalErrorsLog = AppendingErrorMessages(dtError, strSheetListConfigName);

                UpdateErrorsOntoExcel objUpdateErrorsOntoExcel = new UpdateErrorsOntoExcel(strProductName, strFormNo, strFinYear, strQuarter, strApplicationPath);
                objUpdateErrorsOntoExcel.ResetExcelErrorMessageColumn(excelPath, out strErrorMessage);// delete previous error messages

                if (strErrorMessage != "")
                    throw new ApplicationException(strErrorMessage);

                if (!isValid)
                {
                    tmpValid = objUpdateErrorsOntoExcel.WriteErrorMeesagesOnExcel(dtFinalErrorsLog, excelPath, out strErrorMessage, out blnStaticErrors);// write error messages

                    if (strErrorMessage != "")
                        throw new ApplicationException(strErrorMessage);
                    isValid = tmpValid;
                }
                // Reached only when no stage threw.
                Logger.WriteLog("Validation of correction data completed.");
            }
            catch (ApplicationException appExFromBusinessValidation)
            {
                // Unlike the first overload, this catch has no R1C1 message swap and logs no line
                // numbers.
                Logger.WriteLog(appExFromBusinessValidation.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = appExFromBusinessValidation.Message;
                isValid = false;
            }
            catch (Exception oEx)
            {
                // Logs only the message and the method name.
                Logger.WriteLog(oEx.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = oEx.Message;
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Returns a table with the error schema in two parts. The first part has one merged row
        /// per sheet cell, and the second has every static or sheetless error copied on its own.
        /// dtError is read but not changed, because the row rewrites below act on the copy
        /// dtFullError.
        /// </summary>
        public DataTable AppendingErrorMessages(DataTable dtError, string strSheetListConfigName)
        {
            // The output has the same columns as the input, so its eLogID values are numbered
            // afresh from 1.
            DataTable dtFinalError = CreateErrorDataTable();

            if (dtError.Rows.Count > 0)
            {
                // Only cell-addressable errors are kept here: the sheet name is set, and the
                // column is neither STATIC nor STATICCOMPUTE. Those other rows are handled further
                // down.
                DataRow[] drFullErrorRows = (from s in dtError.AsEnumerable()
                                         where ((s.Field<string>("ExcelSheetName")) != null && (s.Field<string>("ExcelColumn")) != null && s.Field<string>("ExcelColumn").ToUpper() != "STATIC" && ((s.Field<string>("ExcelColumn")) != null && s.Field<string>("ExcelColumn").ToUpper() != "STATICCOMPUTE"))
                                         select s).ToArray();
                // CopyToDataTable throws on an empty array, so an empty selection uses Clone
                // instead, which gives the schema with no rows.
                DataTable dtFullError = drFullErrorRows.Length > 0 ? drFullErrorRows.CopyToDataTable() : dtError.Clone();

                // Gives each sheet's StartRow per form. It is only read for rows whose ExcelRow is
                // "Details".
                DataTable dtSheetListConfigWithData = loadConfigFiles.LoadingConfigFiles(strSheetListConfigName);

                DataRow[] foundDtFullErrorRows;
                // Select returns the same row objects as dtFullError, so rewriting ExcelRow below
                // changes the rows that the grouping query reads afterwards.
                foundDtFullErrorRows = dtFullError.Select();

                for (int i = 0; i < foundDtFullErrorRows.Length; i++)
                {
                    
                    // "Details" marks an error whose sheet row is relative. It becomes the data
                    // index plus the sheet's StartRow. For example, RowNo 3 with StartRow 5 gives
                    // row "8". This must run before grouping so errors on the same cell merge.
                    if (foundDtFullErrorRows[i]["ExcelRow"].ToString() == "Details")
                    {
                        // When no sheet-list row matches the sheet and form, FirstOrDefault gives
                        // null and int.Parse throws. This method has no handler, so the exception
                        // reaches Validate's generic catch.
                        int startrow = int.Parse((from s in dtSheetListConfigWithData.AsEnumerable()
                                                  where s.Field<string>("SheetName") == foundDtFullErrorRows[i]["ExcelSheetName"].ToString() && s.Field<string>("FormNo") == strFormNo
                                                  select s.Field<string>("StartRow")).FirstOrDefault());
                       
                        // RowNo comes from the stage that logged the error.
                        // LenderLandLordValidations, for example, stores the row's zero-based
                        // index in SalaryDetails.
                        foundDtFullErrorRows[i]["ExcelRow"] = (int.Parse(foundDtFullErrorRows[i]["RowNo"].ToString()) + startrow).ToString();
                    }
                }
                // Errors are grouped by sheet, column and row, so each cell receives a single
                // comma-joined message.
                var distinctMain = (from s in dtFullError.AsEnumerable()
                                    select new
                                    {
                                        // Anonymous types compare by value, so Distinct keeps one
                                        // entry per sheet, column and row.
                                        ExcelSheetName = s.Field<string>("ExcelSheetName"),
                                        ExcelColumn = s.Field<string>("ExcelColumn"),
                                        ExcelRow = s.Field<string>("ExcelRow")
                                    }
                                    ).Distinct().ToList();

                foreach (var row in distinctMain)
                {
                    string[] error;
                    string[] warning;

                    // Messages come out in dtError order, so the first error logged for a cell
                    // leads the joined text.
                    error = (from s in dtFullError.AsEnumerable()
                             where s.Field<string>("ExcelSheetName") == row.ExcelSheetName.ToString()
                             && s.Field<string>("ExcelColumn") == row.ExcelColumn.ToString()
                             && s.Field<string>("ExcelRow") == row.ExcelRow.ToString()
                             select s.Field<string>("ErrorMessage")).ToArray();

                    // Warnings are read in the same order. DataValidations logs null warnings,
                    // which string.Join treats as empty text, so two such errors give a warning of
                    // ",".
                    warning = (from s in dtFullError.AsEnumerable()
                               where s.Field<string>("ExcelSheetName") == row.ExcelSheetName.ToString()
                               && s.Field<string>("ExcelColumn") == row.ExcelColumn.ToString()
                               && s.Field<string>("ExcelRow") == row.ExcelRow.ToString()
                               select s.Field<string>("Warning")).ToArray();

                    // For example, "Mandatory. Field cannot be blank" and "Enter Valid Date" on
                    // one cell join as those two texts separated by a comma, with no space.
                    string strErrorMessages = string.Join(",", error);
                    string strWarning = string.Join(",", warning);
                    // When a cell has a business-failure warning along with other errors, that
                    // marker is dropped from the warning, and the last business-failure message is
                    // removed from the joined error text.
                    if (strWarning.Contains("Y BussinessValidationFail") && error.Length > 1)
                    {
                        strWarning = strWarning.Replace("Y BussinessValidationFail", "");
                        // String.Replace removes every copy of that message text in the joined
                        // string, while the commas that surrounded it stay.
                        strErrorMessages = strErrorMessages.Replace(Array.FindLast(error, s => s.Contains("BussinessValidationFail")),"");
                    }
                    else if(strWarning.Contains("BussinessValidationFail"))
                    {
                        // When a business-failure warning is the only kind of error for the cell,
                        // only the last such warning and message are kept, with the marker text
                        // removed.
                        strWarning = Array.FindLast(warning, s => s.Contains("BussinessValidationFail")).Replace("BussinessValidationFail","");
                        strErrorMessages = Array.FindLast(error, s => s.Contains("BussinessValidationFail")).Replace("BussinessValidationFail","");
                    }

                    // Merged rows carry only the cell address and the texts. TableName and
                    // ColumnName are null, and RowNo is 0.
                    FillErrorDataTable(dtFinalError, null, null, 0, row.ExcelSheetName.ToString(), row.ExcelColumn.ToString(), row.ExcelRow.ToString(),
                    strErrorMessages, strWarning);
                }

                // Starts column-less, so if the query below throws, the loop that follows runs
                // zero times.
                DataTable dtExcludingStaticErrors = new DataTable();
                try
                {
                    // This keeps errors that have no sheet name or a STATIC/STATICCOMPUTE column.
                    // CopyToDataTable throws InvalidOperationException when nothing matches, and
                    // the catch below then leaves the table empty.
                    dtExcludingStaticErrors = (from s in dtError.AsEnumerable()
                                               where (s.Field<string>("ExcelSheetName")) == null || ((s.Field<string>("ExcelColumn")) != null && (s.Field<string>("ExcelColumn")).ToUpper() == "STATIC") || ((s.Field<string>("ExcelColumn")) != null && (s.Field<string>("ExcelColumn")).ToUpper() == "STATICCOMPUTE")
                                               select s).CopyToDataTable();
                }
                catch (InvalidOperationException oEx)
                {
                    Logger.WriteLog(oEx.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                }

                // Errors without a sheet name hold DBNull in ExcelSheetName, which ToString turns
                // into an empty string in the copy.
                for (int i = 0; i <= dtExcludingStaticErrors.Rows.Count - 1; i++)
                {
                    // These are copied across one by one with warning "N" and RowNo 0, without any
                    // merging.
                    FillErrorDataTable(dtFinalError, dtExcludingStaticErrors.Rows[i]["TableName"].ToString(), dtExcludingStaticErrors.Rows[i]["ColumnName"].ToString(), 0, dtExcludingStaticErrors.Rows[i]["ExcelSheetName"].ToString(), dtExcludingStaticErrors.Rows[i]["ExcelColumn"].ToString(), dtExcludingStaticErrors.Rows[i]["ExcelRow"].ToString(), dtExcludingStaticErrors.Rows[i]["ErrorMessage"].ToString(), "N");
                }
            }
            else
            {
                // With no errors, an empty table with the error schema is returned.
                return dtFinalError;
            }
            return dtFinalError;
        }

        /// <summary>
        /// Checks the landlord and lender fields of every SalaryDetails row. Each problem is logged
        /// against the Salary sheet with ExcelRow "Details" and RowNo set to the row's index, so
        /// AppendingErrorMessages can turn it into a sheet row. A missing column makes the indexer
        /// throw, and the catch turns that into a false result.
        /// </summary>
        public bool LenderLandLordValidations(DataTable dtError, DataSet dsWithData, out string strErrorMessage)
        {
            strErrorMessage = "";
            int intRecNo = 0;
            bool IsValidData = true;
            try
            {
                // Without a SalaryDetails table there is nothing to check, so the result is valid.
                if (!dsWithData.Tables.Contains("SalaryDetails"))
                    return true;
                //LandLord data
                foreach (DataRow drSalary in dsWithData.Tables["SalaryDetails"].Rows)
                {
                    //Start : LandLord validation
                    if (drSalary["HRALandLordFlag"].ToString() == "N")
                    {
                        // With HRALandLordFlag "N", the count must be "0" and all four landlord
                        // PAN and name pairs must be blank. Any other flag value is treated as
                        // "Y".
                        if (drSalary["CountLandLordPAN"].ToString() != "0")
                        {
                            IsValidData = false;
                            // The index is the position within SalaryDetails. The "Details" row
                            // value is turned into a sheet row later using StartRow.
                            intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                            // The sheet column passed is the field name, not a letter; the column
                            // letters appear only in the message text.
                            FillErrorDataTable(dtError, "SalaryDetails", "CountLandLordPAN", int.Parse(intRecNo.ToString()), "Salary", "CountLandLordPAN", "Details", "If Column 'BX' = 'N' value in column 'BY' should be 'zero'", "");
                        }
                        else
                        {
                            // Slots 1 to 4 are checked. A filled PAN or name in any slot gives one
                            // error for that slot.
                            for (int j = 4, k = 1; k < j + 1; k++)
                            {
                                // This loop reads all four numbered PAN and name columns.
                                // SalaryDetails must therefore have LandLordPAN1 to LandLordPAN4
                                // and LandLordName1 to LandLordName4, or the check throws into the
                                // catch.
                                if (drSalary["LandLordPAN" + k.ToString()].ToString() != "" || drSalary["LandLordName" + k.ToString()].ToString() != "")
                                {
                                    string strColName = string.Empty;
                                    if (k == 1)
                                        strColName = "Column 'BZ' and 'CA'";
                                    else if (k == 2)
                                        strColName = "Column 'CB' and 'CC'";
                                    else if (k == 3)
                                        strColName = "Column 'CD' and 'CE'";
                                    else if (k == 4)
                                        strColName = "Column 'CF' and 'CG'";

                                    IsValidData = false;
                                    // IndexOf gives the row's zero-based position, and parsing its
                                    // text returns the same number.
                                    intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                                    // Each slot gets its own error row. Its sheet column names
                                    // both fields, such as "LandLordPAN3,LandLordName3", while
                                    // ColumnName stays CountLandLordPAN.
                                    FillErrorDataTable(dtError, "SalaryDetails", "CountLandLordPAN", int.Parse(intRecNo.ToString()), "Salary", "LandLordPAN" + k.ToString() + ",LandLordName" + k.ToString(), "Details", "Keep " + strColName + " blank. If column 'BX' = 'N' and 'BY' = '0'", "");
                                }
                            }
                        }
                    }
                    else
                    {
                        //check validation for BY value
                        if (drSalary["CountLandLordPAN"].ToString() != "1" && drSalary["CountLandLordPAN"].ToString() != "2" && drSalary["CountLandLordPAN"].ToString() != "3" && drSalary["CountLandLordPAN"].ToString() != "4")
                        {
                            // With the flag not "N", the count must be the text "1" to "4". Text
                            // such as "01" or " 1" fails.
                            IsValidData = false;
                            intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                            FillErrorDataTable(dtError, "SalaryDetails", "CountLandLordPAN", int.Parse(intRecNo.ToString()), "Salary", "CountLandLordPAN", "Details", "If Column 'BX' = 'Y' Value in Column 'BY' should be greater than zero.", "");
                        }
                        else
                        {
                            //Check data in respctive columns
                            int intCountLandlord = 0;
                            // Only the first count slots must have both a PAN and a name. Slots
                            // beyond the count are not checked here.
                            intCountLandlord = int.Parse(drSalary["CountLandLordPAN"].ToString());
                            // For example, a count of "2" checks slots 1 and 2 and reports slot 2
                            // if either its PAN or its name is blank.
                            for (int j = 1; j < intCountLandlord + 1; j++)
                            {
                                if (drSalary["LandLordPAN" + j.ToString()].ToString() == "" || drSalary["LandLordName" + j.ToString()].ToString() == "")
                                {
                                    string strColName = string.Empty;
                                    // update the landlord column
                                    if (j == 1)
                                        strColName = "Column 'BZ' and 'CA'";
                                    else if (j == 2)
                                        strColName = "Column 'CB' and 'CC'";
                                    else if (j == 3)
                                        strColName = "Column 'CD' and 'CE'";
                                    else if (j == 4)
                                        strColName = "Column 'CF' and 'CG'";

                                    IsValidData = false;
                                    intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                                    FillErrorDataTable(dtError, "SalaryDetails", "CountLandLordPAN", int.Parse(intRecNo.ToString()), "Salary", "LandLordPAN" + j.ToString() + ",LandLordName" + j.ToString(), "Details", "Mandatory to update " + strColName, "");
                                }
                            }
                        }
                    }
                }
                #region "04092017--Lender PAN validation"

                // Kept as a separate pass, so every landlord error is logged before any lender
                // error.
                foreach (DataRow drSalary in dsWithData.Tables["SalaryDetails"].Rows)
                {
                    //Start : Lender validation
                    if (drSalary["HPLenderFlag"].ToString() == "N")
                    {
                        // The lender rules mirror the landlord rules, using HPLenderFlag and
                        // CountLenderPAN with sheet columns CH to CQ.
                        if (drSalary["CountLenderPAN"].ToString() != "0")
                        {
                            IsValidData = false;
                            intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                            // Follows the same column-name convention as the landlord errors, with
                            // CountLenderPAN as both the field and the sheet column.
                            FillErrorDataTable(dtError, "SalaryDetails", "CountLenderPAN", int.Parse(intRecNo.ToString()), "Salary", "CountLenderPAN", "Details", "If Column 'CH' = 'N' value in column 'CI' should be 'zero'", "");
                        }
                        else
                        {
                            // With the lender flag "N", all four lender PAN and name pairs must be
                            // blank.
                            for (int j = 4, k = 1; k < j + 1; k++)
                            {
                                // This loop requires LenderPAN1 to LenderPAN4 and LenderName1 to
                                // LenderName4 in SalaryDetails.
                                if (drSalary["LenderPAN" + k.ToString()].ToString() != "" || drSalary["LenderName" + k.ToString()].ToString() != "")
                                {
                                    string strColName = string.Empty;
                                    if (k == 1)
                                        strColName = "Column 'CJ' and 'CK'";
                                    else if (k == 2)
                                        strColName = "Column 'CL' and 'CM'";
                                    else if (k == 3)
                                        strColName = "Column 'CN' and 'CO'";
                                    else if (k == 4)
                                        strColName = "Column 'CP' and 'CQ'";

                                    IsValidData = false;
                                    intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                                    FillErrorDataTable(dtError, "SalaryDetails", "CountLenderPAN", int.Parse(intRecNo.ToString()), "Salary", "LenderPAN" + k.ToString() + ",LenderName" + k.ToString(), "Details", "Keep " + strColName + " blank. If column 'CH' = 'N' and 'CI' = '0'", "");
                                }
                            }
                        }
                    }
                    else
                    {
                        //check validation for CI value
                        if (drSalary["CountLenderPAN"].ToString() != "1" && drSalary["CountLenderPAN"].ToString() != "2" && drSalary["CountLenderPAN"].ToString() != "3" && drSalary["CountLenderPAN"].ToString() != "4")
                        {
                            // With the lender flag not "N", the lender count must be the text "1"
                            // to "4".
                            IsValidData = false;
                            intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                            FillErrorDataTable(dtError, "SalaryDetails", "CountLenderPAN", int.Parse(intRecNo.ToString()), "Salary", "CountLenderPAN", "Details", "If Column 'CH' = 'Y' Value in Column 'CI' should be greater than zero.", "");
                        }
                        else
                        {
                            //Check data in respctive columns
                            int intCountLenders = 0;
                            // Only the first count lender slots must have both a PAN and a name.
                            intCountLenders = int.Parse(drSalary["CountLenderPAN"].ToString());
                            // For example, a count of "3" checks lender slots 1 to 3.
                            for (int j = 1; j < intCountLenders + 1; j++)
                            {
                                if (drSalary["LenderPAN" + j.ToString()].ToString() == "" || drSalary["LenderName" + j.ToString()].ToString() == "")
                                {
                                    string strColName = string.Empty;
                                    if (j == 1)
                                        strColName = "Column 'CJ' and 'CK'";
                                    else if (j == 2)
                                        strColName = "Column 'CL' and 'CM'";
                                    else if (j == 3)
                                        strColName = "Column 'CN' and 'CO'";
                                    else if (j == 4)
                                        strColName = "Column 'CP' and 'CQ'";

                                    IsValidData = false;
                                    intRecNo = int.Parse(dsWithData.Tables["SalaryDetails"].Rows.IndexOf(drSalary).ToString());
                                    FillErrorDataTable(dtError, "SalaryDetails", "CountLenderPAN", int.Parse(intRecNo.ToString()), "Salary", "LenderPAN" + j.ToString() + ",LenderName" + j.ToString(), "Details", "Mandatory to update " + strColName, "");
                                }
                            }
                        }
                    }
                }

                #endregion

            }
            catch (Exception ex)
            {
                // An exception here only marks the data invalid and logs it. strErrorMessage stays
                // empty, so Validate carries on.
                IsValidData = false;
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
            finally
            {
                // Runs on every exit, including the early return when SalaryDetails is missing.
                GC.Collect();
            }
            // False as soon as any single check failed; the individual failures are in dtError.
            return IsValidData;
        }
        #region Data Validation

        /// <summary>
        /// Each rule row names one table and column. Every row of that table runs through seven
        /// checks, and each failing check adds one error row with the sheet, row and column found
        /// in the mapping configuration. rowIndex, the position of the data row, is stored as
        /// RowNo. An exception stops all remaining rules and is reported only through
        /// strErrorMessage.
        /// </summary>
        public bool DataValidations(DataTable dtValidationConfig, DataSet dsWithData, DataTable dtexcelMappingConfig, DataTable dtenumConfig, DataTable dtPatternconfig, DataTable dtError, string selectedFormNo,
            out string strErrorMessage, [Optional] DataTable dtMakeExcelRowNumber)
        {
            strErrorMessage = "";

            // Starts true. Any failing check outside CountOfSalaryDetails lowers it, and the VIA
            // branch further down can also set it directly.
            bool isValid = true;

            int[] SerialNumberofEmployee = null;

            try
            {
                // This collects the serial numbers of employees with Taxation115BAC = 'Y'. It is
                // used later to suppress their Chapter VI-A column errors. The array stays null
                // when the column or table is absent.
                if (dsWithData.Tables.Contains("SalaryDetails"))
                {
                    if (dsWithData.Tables["SalaryDetails"].Columns.Contains("Taxation115BAC"))
                    {
                        int numIndex = 0;
                        int numElemCount = 0;

                        if (dsWithData.Tables.Contains("SalaryDetails"))
                            numIndex = dsWithData.Tables["SalaryDetails"].Select("Taxation115BAC = 'Y'").Length;

                        // Sized to the number of 'Y' rows and filled with their
                        // SerialNumberofEmployee values in table order.
                        SerialNumberofEmployee = new int[numIndex];

                        if (numIndex > 0)
                        {
                            // SerialNumberofEmployee must parse as an int. Any other text throws
                            // and ends the whole method through the catch.
                            foreach (DataRow drEmplSubset in (dsWithData.Tables["SalaryDetails"].Select("Taxation115BAC = 'Y'")).CopyToDataTable().Rows)
                                SerialNumberofEmployee[numElemCount++] = int.Parse(drEmplSubset["SerialNumberofEmployee"].ToString());
                        }
                    }
                }

                foreach (DataRow drValidationConfig in dtValidationConfig.Rows)
                {
                    // Rules for tables not present in the data set are skipped.
                    if ((dsWithData.Tables.Contains(drValidationConfig["TableName"].ToString())) == false)
                        continue;

                    string tableName;
                    string columnName;
                    bool isRequired;
                    int eNum;
                    int pattern; ;
                    // Slots 0 to 6 hold mandatory, length, data type, enum, pattern, special
                    // character and range, in that order. isValidData uses the same indexes.
                    string[] errorMessage = new string[7];

                    tableName = drValidationConfig["TableName"].ToString();
                    columnName = drValidationConfig["Column"].ToString();
                    // Convert.ToBoolean accepts only "true" or "false" in any letter case. Other
                    // text throws FormatException and ends validation through the catch.
                    isRequired = Convert.ToBoolean(drValidationConfig["IsRequired"].ToString());
                    // A blank or non-numeric Enum cell means no enum rule. The id is compared as
                    // the text of the parsed number, so an Enum cell of "07" looks up EnumId "7".
                    bool isEnum = int.TryParse(drValidationConfig["Enum"].ToString(), out eNum);
                    // The same parsing rule applies to Pattern and PatternId.
                    bool isPattern = int.TryParse(drValidationConfig["Pattern"].ToString(), out pattern);

                    bool[] isValidData = new bool[7];

                    string strRangeGreaterThanEqualTo = "";
                    string strRangeLessThanEqualTo = "";

                    // Both range columns are optional. Without them the range check receives empty
                    // strings and passes.
                    if (drValidationConfig.Table.Columns.Contains("GreaterThanEqual"))
                        strRangeGreaterThanEqualTo = drValidationConfig["GreaterThanEqual"].ToString();
                    if (drValidationConfig.Table.Columns.Contains("LessThanEqual"))
                        strRangeLessThanEqualTo = drValidationConfig["LessThanEqual"].ToString();

                    // Declared once per rule. It is reloaded for every row when the rule has a
                    // pattern and stays null otherwise.
                    string strPatternWithData = null;
                    //Row count of whole data will be the index
                    int rowIndex = -1;
                    foreach (DataRow dr in dsWithData.Tables[tableName].Rows)
                    {
                        rowIndex++;

                        int minLength;
                        int maxLength;

                        // An unparseable or blank length leaves 0, which DataValueLengthValidation
                        // reads as no bound.
                        int.TryParse(drValidationConfig["MinLength"].ToString(), out minLength);
                        int.TryParse(drValidationConfig["MaxLength"].ToString(), out maxLength);

                        // Reset for each row. It stays null when the rule has no enum, and a null
                        // list passes the enum check.
                        List<string> lstEnumValues = null;

                        if (isEnum)
                        {
                            // Distinct drops duplicate values listed under the same EnumId.
                            lstEnumValues = (from s in dtenumConfig.AsEnumerable()
                                             where s.Field<string>("EnumId") == eNum.ToString()
                                             select s.Field<string>("EnumVal")).Distinct().ToList();

                            // The enum and pattern messages are loaded before the checks and
                            // passed by ref, so their validators keep the configured text rather
                            // than setting their own.
                            errorMessage[3] = (from s in dtenumConfig.AsEnumerable()
                                               where s.Field<string>("EnumId") == eNum.ToString()
                                               select s.Field<string>("ErrorMsg")).FirstOrDefault();
                        }

                        if (isPattern)
                        {
                            // When no PatternId matches, the format stays null, which
                            // PatternValidation treats as no rule.
                            strPatternWithData = (from s in dtPatternconfig.AsEnumerable()
                                                  where s.Field<string>("PatternId") == pattern.ToString()
                                                  select s.Field<string>("PatternFormat")).FirstOrDefault();

                            errorMessage[4] = (from s in dtPatternconfig.AsEnumerable()
                                               where s.Field<string>("PatternId") == pattern.ToString()
                                               select s.Field<string>("ErrorMsg")).FirstOrDefault();
                        }

                        // The mandatory check always runs. The other six only run when the value
                        // is non-empty or the field is required.
                        isValidData[0] = MandatoryFieldValidation(dr[columnName].ToString(), isRequired, out errorMessage[0]);

                        // False condition - Fields are not required and have no value
                        if (!isRequired && dr[columnName].ToString() == "")
                        {
                            isValidData[1] = true;
                            isValidData[2] = true;
                            isValidData[3] = true;
                            isValidData[4] = true;
                            isValidData[5] = true;
                            isValidData[6] = true;
                        }
                        else
                        {
                            // Runs on the raw text, before any ".00" handling, which is why SPEC
                            // length messages are adjusted further down.
                            isValidData[1] = DataValueLengthValidation(dr[columnName].ToString(), minLength, maxLength, out errorMessage[1]);

                            isValidData[2] = DataTypeValidation(dr[columnName].ToString(), drValidationConfig["Datatype"].ToString(), out errorMessage[2]);

                            isValidData[3] = DataValueEnumValidation(dr[columnName].ToString(), lstEnumValues, ref errorMessage[3]);

                            isValidData[4] = PatternValidation(dr[columnName].ToString(), strPatternWithData, ref errorMessage[4]);

                            // Without a SpecialCase column in the rules, the special-character
                            // check passes for every value.
                            if (!drValidationConfig.Table.Columns.Contains("SpecialCase"))
                                isValidData[5] = true;
                            else
                                isValidData[5] = SpecialCharValidation(dr[columnName].ToString(), drValidationConfig["SpecialCase"].ToString(), ref errorMessage[5]);

                            // LessThanEqual is passed as the lower bound and GreaterThanEqual as
                            // the upper bound. For example, LessThanEqual "0" with
                            // GreaterThanEqual "100" accepts 0 through 100 and rejects 150.
                            isValidData[6] = DataValueRangeValidation(dr[columnName].ToString(), drValidationConfig["Datatype"].ToString(), strRangeLessThanEqualTo, strRangeGreaterThanEqualTo, out errorMessage[6]);

                            // AE002 : No Need to validate below fields from FinYear 2013 to 2017
                            if ((Convert.ToInt32(strFinYear.Substring(0, 4)) <= 2017) && ((columnName == "TotalamountunderChapterVIA" || columnName == "TotalGrossunderChapterVIA" || columnName == "TotalQualifyingunderChapterVIA")))
                            {
                                // Only the mandatory, length and type results are overridden;
                                // enum, pattern, special-character and range failures on these
                                // fields are still logged. For example, "2017-18" gives 2017 and
                                // is covered, while "2018-19" is not.
                                isValidData[0] = true;
                                isValidData[1] = true;
                                isValidData[2] = true;
                            }

                            // On 24Q, the VI-A amount skips mandatory, length and type failures
                            // unless the linked employee's Taxation115BAC is exactly "N".
                            if (selectedFormNo == "24Q")
                            {
                                if (columnName == "TotalamountunderChapterVIA")
                                {
                                    if (dr.Table.Columns.Contains("SalaryRecNo"))
                                    {
                                        // SalaryRecNo is matched to SerialNumberofEmployee through
                                        // a text filter. When no employee matches, the overrides
                                        // below are skipped and the errors stay.
                                        if (dsWithData.Tables["SalaryDetails"].Select("SerialNumberofEmployee = '" + dr["SalaryRecNo"].ToString() + "'").Length > 0)
                                        {
                                            if (dsWithData.Tables["SalaryDetails"].Select("SerialNumberofEmployee = '" + dr["SalaryRecNo"].ToString() + "'").CopyToDataTable().Rows[0]["Taxation115BAC"].ToString() != "N")
                                            {
                                                isValidData[0] = true;
                                                isValidData[1] = true;
                                                isValidData[2] = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The seven slots are looked at in order, so one value can add several
                        // error rows for the same cell; AppendingErrorMessages later joins them.
                        for (int errorCount = 0; errorCount < isValidData.Length; errorCount++)
                        {
                            // Reset for each slot, so a static-compute lookup never carries over
                            // to the next check.
                            string strStaticComputeRowNumber = null;
                            string strStaticComputeColNumber = null;
                            if (isValidData[errorCount] == false)
                            {
                                // Errors on CountOfSalaryDetails never make the result invalid and
                                // are never logged.
                                if (columnName != "CountOfSalaryDetails")
                                    isValid = false;

                                // The mapping is looked up by form, table and column.
                                // SingleOrDefault throws if the mapping holds more than one row
                                // for that key.
                                string excelSheetName2 = (from s2 in dtexcelMappingConfig.AsEnumerable()
                                                          where s2.Field<string>("FormNo") == selectedFormNo && s2.Field<string>("TableName") == tableName && s2.Field<string>("Column") == columnName
                                                          select s2.Field<string>("SheetName")).SingleOrDefault();
                                // RowNo may hold a sheet row number, the text "Details", which
                                // AppendingErrorMessages turns into StartRow plus RowNo, or
                                // "STATICCOMPUTE", which is handled below.
                                string excelRowNo2 = (from s2 in dtexcelMappingConfig.AsEnumerable()
                                                      where s2.Field<string>("FormNo") == selectedFormNo && s2.Field<string>("TableName") == tableName && s2.Field<string>("Column") == columnName
                                                      select s2.Field<string>("RowNo")).SingleOrDefault();

                                // ColNo may be a column number, "STATIC" or "STATICCOMPUTE". The
                                // 24Q VIA branch below needs a number it can parse.
                                string excelColNo2 = (from s2 in dtexcelMappingConfig.AsEnumerable()
                                                      where s2.Field<string>("FormNo") == selectedFormNo && s2.Field<string>("TableName") == tableName && s2.Field<string>("Column") == columnName
                                                      select s2.Field<string>("ColNo")).SingleOrDefault();

                                // For correction data on Deductee_Corrected, the row index comes
                                // from dtMakeExcelRowNumber by matching the record and challan
                                // numbers. Four branches cover each combination of Int32 and
                                // String column types, because Field<T> must use the column's
                                // actual type.
                                if (strProductName == "Correction")
                                {
                                    if (excelSheetName2 == "Deductee_Corrected")
                                    {
                                        // DataType.Name gives texts such as "Int32" or "String",
                                        // and the four branches below cover only those two names.
                                        string strDeducteeRecordNoColType = dtMakeExcelRowNumber.Columns["DeducteeRecordNo"].DataType.Name;
                                        string strChallanDetailRecordNumberColType = dtMakeExcelRowNumber.Columns["ChallanDetailRecordNumber"].DataType.Name;

                                        if (strDeducteeRecordNoColType.ToUpper() == "INT32" && strChallanDetailRecordNumberColType.ToUpper() == "INT32")
                                        {
                                            rowIndex = (from s in dtMakeExcelRowNumber.AsEnumerable()
                                                        where s.Field<int>("DeducteeRecordNo") == Convert.ToInt32(dr["DeducteeRecordNo"].ToString())
                                                        && s.Field<int>("ChallanDetailRecordNumber") == Convert.ToInt32(dr["ChallanDetailRecordNumber"].ToString())
                                                        select s.Field<int>("ExcelRowNumber")).FirstOrDefault();
                                        }
                                        else if (strDeducteeRecordNoColType.ToUpper() == "STRING" && strChallanDetailRecordNumberColType.ToUpper() == "STRING")
                                        {
                                            rowIndex = (from s in dtMakeExcelRowNumber.AsEnumerable()
                                                        where s.Field<string>("DeducteeRecordNo") == dr["DeducteeRecordNo"].ToString()
                                                        && s.Field<string>("ChallanDetailRecordNumber") == dr["ChallanDetailRecordNumber"].ToString()
                                                        select s.Field<int>("ExcelRowNumber")).FirstOrDefault();
                                        }
                                        else if (strDeducteeRecordNoColType.ToUpper() == "INT32" && strChallanDetailRecordNumberColType.ToUpper() == "STRING")
                                        {
                                            rowIndex = (from s in dtMakeExcelRowNumber.AsEnumerable()
                                                        where s.Field<int>("DeducteeRecordNo") == Convert.ToInt32(dr["DeducteeRecordNo"].ToString())
                                                        && s.Field<string>("ChallanDetailRecordNumber") == dr["ChallanDetailRecordNumber"].ToString()
                                                        select s.Field<int>("ExcelRowNumber")).FirstOrDefault();
                                        }
                                        else if (strDeducteeRecordNoColType.ToUpper() == "STRING" && strChallanDetailRecordNumberColType.ToUpper() == "INT32")
                                        {
                                            rowIndex = (from s in dtMakeExcelRowNumber.AsEnumerable()
                                                        where s.Field<string>("DeducteeRecordNo") == dr["DeducteeRecordNo"].ToString()
                                                        && s.Field<int>("ChallanDetailRecordNumber") == Convert.ToInt32(dr["ChallanDetailRecordNumber"].ToString())
                                                        select s.Field<int>("ExcelRowNumber")).FirstOrDefault();
                                        }
                                        // ExcelRowNumber is reduced by one to make it zero-based
                                        // like rowIndex. A result of 0 (no match) is left as is.
                                        if (rowIndex > 0)
                                        {
                                            // For example, ExcelRowNumber 12 gives rowIndex 11.
                                            rowIndex = rowIndex - 1;
                                        }
                                    }
                                }

                                // The gross and qualifying VI-A totals on the Salary sheet do not
                                // log an error. They set the result from whether any error exists
                                // so far and stop checking this row.
                                if (tableName == "VIA" && excelSheetName2 == "Salary" && (columnName == "TotalGrossunderChapterVIA" || columnName == "TotalQualifyingunderChapterVIA"))
                                {
                                    if (dtError.Rows.Count > 0)
                                        isValid = false;
                                    else
                                        isValid = true;
                                    // break leaves the slot loop, so the remaining checks for this
                                    // data row log nothing.
                                    break;
                                }
                                if (tableName == "VIA" && selectedFormNo == "24Q")
                                {
                                    // VIA errors on 24Q are placed on the employee's salary row,
                                    // with the column offset by the deduction section.
                                    rowIndex = int.Parse(dr["SalaryRecNo"].ToString());

                                    // ColNo must parse as an int here. For example, base column 30
                                    // with section "80D" gives 47.
                                    excelColNo2 = CountForVIAError(dr["ChapterVIASectionID"].ToString(), int.Parse(excelColNo2)).ToString();

                                    if (SerialNumberofEmployee != null && SerialNumberofEmployee.Length > 0)
                                    {
                                        bool isExist = false;
                                        foreach (int SerialNumber in SerialNumberofEmployee)
                                        {
                                            // SalaryRecNo must parse as an int on this path too.
                                            if (SerialNumber == int.Parse(dr["SalaryRecNo"].ToString()))
                                            {
                                                // For employees taxed under 115BAC ('Y'), Chapter
                                                // VI-A errors that map to sheet columns 36 through
                                                // 61 are not logged. Only a failing 24Q VIA row
                                                // reaches this point.
                                                if (int.Parse(excelColNo2) >= 36 && int.Parse(excelColNo2) <= 61)
                                                {
                                                    isExist = true;
                                                    break;
                                                }
                                            }
                                        }

                                        // continue skips only this slot, and the next failing
                                        // check on the same row is tested again.
                                        if (isExist)
                                            continue;
                                    }
                                }

                                // Applies only to the length slot, and only for a data type whose
                                // name contains SPEC, such as INTEGERSPEC.
                                if ((drValidationConfig["Datatype"].ToString()).Contains("SPEC") && errorCount == 1)
                                {
                                    string strErrorMsg = "";
                                    if (maxLength > 0)
                                    {
                                        // SPEC data types carry a trailing ".00" (see
                                        // DataTypeValidation), so the configured MaxLength counts
                                        // those three characters and the message subtracts them.
                                        // For example, MaxLength 13 is reported as a maximum of
                                        // 10. When MaxLength is 0, the message is cleared.
                                        strErrorMsg = "Length should be Minimum : " + minLength.ToString() + " and Maximum : " + (maxLength - 3).ToString() + ".";
                                    }
                                    errorMessage[1] = strErrorMsg;
                                }
                                // STATICCOMPUTE columns are moved to the configured
                                // StaticComputeColumnNo when one exists. The message gets the
                                // column name as a prefix because the cell does not identify the
                                // field.
                                if (excelColNo2 != null && excelColNo2.ToUpper() == "STATICCOMPUTE")
                                {
                                    //Static Compute column is handled
                                    strStaticComputeColNumber = (from s2 in dtexcelMappingConfig.AsEnumerable()
                                                                 where s2.Field<string>("FormNo") == selectedFormNo && s2.Field<string>("TableName") == tableName && s2.Field<string>("Column") == columnName
                                                                 select s2.Field<string>("StaticComputeColumnNo")).SingleOrDefault();

                                    if (!string.IsNullOrEmpty(strStaticComputeColNumber))
                                        excelColNo2 = strStaticComputeColNumber;

                                    // For example, if TotalamountunderChapterVIA were mapped to
                                    // STATICCOMPUTE, its mandatory failure would read
                                    // "TotalamountunderChapterVIA : Mandatory. Field cannot be
                                    // blank".
                                    errorMessage[errorCount] = columnName + " : " + errorMessage[errorCount];
                                }
                                // STATICCOMPUTE rows are replaced by StaticComputeRowNo only when
                                // the mapping has that column and the value is non-empty.
                                if (excelRowNo2.ToUpper() == "STATICCOMPUTE" && dtexcelMappingConfig.Columns.Contains("StaticComputeRowNo"))
                                {
                                    //Static Compute row is handled
                                    strStaticComputeRowNumber = (from s2 in dtexcelMappingConfig.AsEnumerable()
                                                                 where s2.Field<string>("FormNo") == selectedFormNo && s2.Field<string>("TableName") == tableName && s2.Field<string>("Column") == columnName
                                                                 select s2.Field<string>("StaticComputeRowNo")).SingleOrDefault();

                                    if (!string.IsNullOrEmpty(strStaticComputeRowNumber))
                                        excelRowNo2 = strStaticComputeRowNumber;
                                }
                                if (columnName != "CountOfSalaryDetails")
                                    FillErrorDataTable(dtError, tableName, columnName, rowIndex, excelSheetName2, excelColNo2, excelRowNo2, errorMessage[errorCount], null);
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                int intLineNumber = new System.Diagnostics.StackTrace(ex, true).GetFrame(0).GetFileLineNumber();
                int tmpLineNumberFromExceptionStack;
                int.TryParse(ex.StackTrace.Substring(ex.StackTrace.LastIndexOf(":line") + 5), out tmpLineNumberFromExceptionStack);

                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "() Line : " + intLineNumber.ToString() + " - " + tmpLineNumberFromExceptionStack.ToString());

                // The "Data Vaidation : " prefix marks the failure for Validate, which turns any
                // non-empty message into an ApplicationException.
                strErrorMessage = "Data Vaidation : " + ex.Message;
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Matching of the type name ignores letter case, so "integer" and "INTEGER" pick the same
        /// case. Each numeric case uses the TryParse of its .NET type with default styles and the
        /// current culture.
        /// </summary>
        public bool DataTypeValidation(string strValue, string strDataType, out string errorMessage)
        {
            bool isValid = false;
            errorMessage = "";

            if (!string.IsNullOrEmpty(strDataType))
            {
                switch (strDataType.ToUpper())
                {
                    case "DATE":
                        isValid = false;
                        errorMessage = "Enter Valid Date";
                        DateTime dt;
                        // An 8-character value goes through GetDateWithSeparator before parsing. A
                        // longer value must already contain '/' or '-'. Any other shape fails with
                        // "Enter Valid Date".
                        if (strValue.Length == 8)
                            isValid = DateTime.TryParse(commonModule.GetDateWithSeparator(strValue), out dt);
                        else
                            if ((strValue.Contains('/') || strValue.Contains('-')) && strValue.Length > 8)
                                isValid = DateTime.TryParse(strValue, out dt);
                        break;
                    case "INTEGER":
                        errorMessage = "Enter Valid Number. No decimal allowed";
                        int intOut;
                        // Accepts a leading sign and surrounding whitespace but no decimal point,
                        // so "-12" passes and "12.0" fails. Values beyond the Int32 range fail
                        // too.
                        isValid = int.TryParse(strValue, out intOut);
                        break;
                    case "INTEGERSPEC":
                        errorMessage = "Enter Valid Number. No decimal allowed";
                        string strInt;
                        int intOutSpec;
                        // A value of three characters or fewer cannot hold a digit plus ".00", so
                        // "100" fails.
                        if (strValue.Length <= 3)
                        {
                            isValid = false;
                            break;
                        }

                        // The value must end in exactly ".00" and have at least one character
                        // before it. For example, "1500.00" checks "1500" as an int, while ".00"
                        // and "15.5" are rejected.
                        strInt = strValue.Substring(0, strValue.Length - 3);

                        // strInt is three characters shorter than the value, so this Substring
                        // reads exactly the last three characters.
                        if (strValue.Substring(strInt.Length, 3) != ".00")
                        {
                            isValid = false;
                            break;
                        }

                        // The remaining part may still carry a sign, so "-15.00" passes here.
                        isValid = int.TryParse(strInt, out intOutSpec);
                        break;
                    case "UNSIGNEDINTSPEC":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        string strUint;
                        uint uintOutSpec;
                        if (strValue.Length <= 3)
                        {
                            isValid = false;
                            break;
                        }

                        // Same ".00" suffix rule as INTEGERSPEC, but the part before it must parse
                        // as uint, so "-5.00" fails.
                        strUint = strValue.Substring(0, strValue.Length - 3);

                        if (strValue.Substring(strUint.Length, 3) != ".00")
                        {
                            isValid = false;
                            break;
                        }

                        isValid = uint.TryParse(strUint, out uintOutSpec);
                        break;
                    case "DOUBLE":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        double dblOut;
                        // The default styles allow decimals and exponents, so "1.5" and "1e3" both
                        // pass.
                        isValid = double.TryParse(strValue, out dblOut);
                        break;
                    case "FLOAT":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        float fltOut;
                        isValid = float.TryParse(strValue, out fltOut);
                        break;
                    case "DECIMAL":
                        errorMessage = "Enter Valid Number.Decimal allowed";
                        decimal decOut;
                        // decimal.TryParse allows a decimal point and thousands separators by
                        // default but no exponent, so "1e3" fails here.
                        isValid = decimal.TryParse(strValue, out decOut);
                        break;
                    case "UNSIGNDECIMAL":
                        errorMessage = "Enter Valid Number.Decimal allowed.No negative allowed";
                        isValid = decimal.TryParse(strValue, out decOut);
                        // When TryParse fails, decOut is 0, so this check only ever turns a parsed
                        // negative value into a failure.
                        if (decOut < 0)
                            isValid = false;
                        break;
                    case "LONG":
                        errorMessage = "Enter Valid Number.No decimal allowed";
                        Int64 lngOut;
                        // Int64 takes values beyond the Int32 range, such as "3000000000".
                        isValid = Int64.TryParse(strValue, out lngOut); ;
                        break;
                    case "UNSIGNEDLONG":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        UInt64 ulngOut;
                        // A negative number fails, so "-1" is rejected.
                        isValid = UInt64.TryParse(strValue, out ulngOut);
                        break;

                    case "UNSIGNEDLONGSPEC":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        string strULongOut;
                        if (strValue.Length <= 3)
                        {
                            isValid = false;
                            break;
                        }

                        // Same ".00" suffix rule, with the part before it parsed as UInt64.
                        strULongOut = strValue.Substring(0, strValue.Length - 3);

                        if (strValue.Substring(strULongOut.Length, 3) != ".00")
                        {
                            isValid = false;
                            break;
                        }
                        // ulngOut is the variable declared in the UNSIGNEDLONG case. All sections
                        // of a C# switch share one scope, so it can be reused here.
                        isValid = UInt64.TryParse(strULongOut, out ulngOut);
                        break;
                    case "UNSIGNEDINT":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        uint intUOut;
                        isValid = uint.TryParse(strValue, out intUOut);
                        break;
                    case "SHORT":
                        errorMessage = "Enter Valid Number.No decimal allowed";
                        short shortOut;
                        // Accepts -32768 to 32767.
                        isValid = short.TryParse(strValue, out shortOut);
                        break;
                    case "USHORT":
                        errorMessage = "Enter Valid Number.No decimal, No negative allowed";
                        ushort ushortOut;
                        // Accepts 0 to 65535.
                        isValid = ushort.TryParse(strValue, out ushortOut);
                        break;
                    case "STRING":
                        errorMessage = "Enter Valid String(Do not enter '^' or do not use 'Alt+Enter')";
                        isValid = true;
                        if (strValue.Contains("^"))
                        {
                            isValid = false;
                        }
                        // Matches any carriage return or line feed, such as the line break
                        // Alt+Enter puts inside a cell.
                        string strNewLineChars = "(\\r\\n|\\r|\\n)";
                        if (Regex.IsMatch(strValue, strNewLineChars))
                        {
                            isValid = false;
                        }
                        break;
                }
            }
            else
                // No data type validation required.
                isValid = true;


            // The message is cleared on success, so callers only ever see text for failed checks.
            // An unrecognised data type leaves isValid false and the message empty.
            if (isValid)
                errorMessage = "";

            return isValid;
        }

        /// <summary>
        /// Counts the characters of strValue, spaces included, so strValue must not be null. When
        /// both bounds are in use, both are inclusive.
        /// </summary>
        public bool DataValueLengthValidation(string strValue, int? minLength, int? maxLength, out string errorMessage)
        {

            bool isValid = false;
            errorMessage = "";
            // Both lengths 0 (or both null) means no length rule applies. A positive minimum with
            // maximum 0 means there is no upper bound.
            if (minLength == 0 && maxLength == 0 || minLength == null && maxLength == null)
            {
                isValid = true;
            }
            else if ((minLength > 0) && (maxLength == 0))
            {
                int len = strValue.Length;

                // For example, minimum 3 with maximum 0 accepts "abc" and rejects "ab".
                if ((len >= minLength))
                {
                    isValid = true;
                }
            }
            else if ((strValue.Length >= minLength) && (strValue.Length <= maxLength))
            {
                // For example, minimum 10 with maximum 10 accepts only values of exactly 10
                // characters.
                isValid = true;
            }

            if (!isValid)
            {
                // The shorter message fits the no-upper-bound case. For example, minimum 0 and
                // maximum 5 with "abcdef" give "Length should be Minimum : 0 and Maximum : 5.".
                if (maxLength == 0)
                {
                    errorMessage = "Length should be Minimum : " + minLength;
                }
                else
                {
                    errorMessage = "Length should be Minimum : " + minLength + " and Maximum : " + maxLength + ".";
                }
            }

            return isValid;
        }

        /// <summary>
        /// Chooses one anchored pattern from the three flags and strExtraChar, then requires the
        /// whole value to match it.
        /// </summary>
        public bool AlphaNumeSpecialCharValidation(string strValue, bool isAlphabate, bool isNumaric, bool isFloating, string strExtraChar, out string errorMessage)
        {
            errorMessage = "";
            bool isValid = false;
            string pattern = null;
            if (String.IsNullOrEmpty(strValue))
                isValid = false;
            else
            {
                // The first matching combination of flags picks the pattern. When strExtraChar is
                // set, the characters in it are also allowed, escaped with a backslash in the
                // character class.
                if (isAlphabate && !isFloating && !isNumaric && strExtraChar == null)
                    pattern = @"^[a-zA-Z]*$";
                else if (isNumaric && !isAlphabate && !isFloating && strExtraChar == null)
                    pattern = @"^[0-9]*$";
                else if (isFloating && !isAlphabate && !isNumaric)
                    pattern = @"^[0-9]+(\.{1}[0-9]*)?$";
                else if (isNumaric && isAlphabate && !isFloating)
                    pattern = @"^[a-zA-Z0-9]*$";
                else if (isNumaric && isAlphabate && isFloating)
                    pattern = @"^[a-zA-Z0-9]+(\.{1}[a-zA-Z0-9]*)?$";
                else if (isNumaric && strExtraChar != null)
                    pattern = @"^[0-9\" + strExtraChar + "]*$";
                else if (isAlphabate && strExtraChar != null)
                    pattern = @"^[a-zA-Z\" + strExtraChar + "]*$";

                // IsMatch alone would accept a partial match, so the first match must also cover
                // the whole value before it counts as valid.
                if (Regex.IsMatch(strValue, pattern))
                {
                    // With strExtraChar "-" and only isNumaric set, the pattern is ^[0-9\-]*$, so
                    // "12-34" passes and "12/34" fails. Only the first character of strExtraChar
                    // gets the backslash.
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(strValue, pattern);
                    if (match.Value == strValue)
                    {
                        isValid = true;
                    }
                }
                // An empty or null value always fails, but leaves the message empty.
                if (!isValid)
                    errorMessage = "Invalid Input " + strValue + " Input string should be AlphaNumaric & It should not be blank.";
            }

            return isValid;
        }

        /// <summary>
        /// minRange and maxRange are texts parsed as dates or doubles, and a bound that does not
        /// parse is skipped. Only the exact type name "DATE" takes the date path; any other name,
        /// including "Date", is compared as a number.
        /// </summary>
        public bool DataValueRangeValidation(string strValue, string strDatatype, string minRange, string maxRange, out string errorMessage)
        {
            errorMessage = "";
            bool isValid = false;
            DateTime dt = new DateTime();
            double dblOut;
            bool IsDate = false;
            // No range configured, or an empty value, passes. A value that does not parse as the
            // data type also passes here, because type errors are reported by DataTypeValidation.
            if ((minRange == null && maxRange == null) || (minRange == "" && maxRange == ""))
                isValid = true;
            else if (strValue == "")
            {
                isValid = true;
            }
            else
            {
                if (strDatatype == "DATE")
                {
                    // Dates are read the same way as in DataTypeValidation: eight characters go
                    // through GetDateWithSeparator, and longer values are parsed only when they
                    // contain '/' or '-'.
                    if (strValue.Length == 8)
                        IsDate = DateTime.TryParse(commonModule.GetDateWithSeparator(strValue), out dt);
                    else
                        if ((strValue.Contains('/') || strValue.Contains('-')) && strValue.Length > 8)
                            IsDate = DateTime.TryParse(strValue, out dt);

                    if (IsDate)
                    {
                        DateTime dtmin;
                        DateTime dtmax;
                        // Bounds are parsed with DateTime.TryParse, so the formats it accepts
                        // follow the current culture.
                        bool isParseMin = DateTime.TryParse(minRange, out dtmin);
                        bool isParseMax = DateTime.TryParse(maxRange, out dtmax);

                        // Range bounds that do not parse are ignored, so only the bounds that
                        // parse are enforced. Comparisons include the bounds themselves.
                        if (isParseMin && isParseMax)
                        {
                            if (dt >= dtmin && dt <= dtmax)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Less than : " + minRange + " and Greater than: " + maxRange + ".";
                        }
                        else if (isParseMin)
                        {
                            if (dt >= dtmin)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Less than : " + minRange;
                        }
                        else if (isParseMax)
                        {
                            if (dt <= dtmax)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Greater than : " + maxRange;
                        }
                        else
                        {
                            isValid = true;
                        }
                    }
                    else
                    {
                        isValid = true;
                    }
                }
                else
                {
                    // Every non-DATE data type is range-checked as a double.
                    IsDate = double.TryParse(strValue, out dblOut);

                    // IsDate is reused here as the numeric parse flag.
                    if (IsDate)
                    {
                        double dmin;
                        double dmax;
                        bool isParseMin = double.TryParse(minRange, out dmin);
                        bool isParseMax = double.TryParse(maxRange, out dmax);

                        if (isParseMin && isParseMax)
                        {
                            // For example, bounds "0" and "100" accept 100 and reject 100.01.
                            if (dblOut >= dmin && dblOut <= dmax)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Less than : " + minRange + " and Greater than: " + maxRange + ".";
                        }
                        else if (isParseMin)
                        {
                            if (dblOut >= dmin)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Less than : " + minRange;
                        }
                        else if (isParseMax)
                        {
                            if (dblOut <= dmax)
                                isValid = true;
                            if (!isValid)
                                errorMessage = "Should be Greater than : " + maxRange;
                        }
                        else
                        {
                            isValid = true;
                        }
                    }
                    else
                    {
                        isValid = true;
                    }
                }
            }
            return isValid;
        }
        /// <summary>
        /// Unlike the other checks, the message is null rather than empty when the check passes.
        /// DataValidations reads it only for failed checks.
        /// </summary>
        public bool MandatoryFieldValidation(string strDataValue, bool isMandatory, out string errorMessage)
        {
            bool isValid = false;
            errorMessage = null;

            // Null and empty both count as blank for a mandatory field. Whitespace does not.
            if (isMandatory)
            {
                if (!string.IsNullOrEmpty(strDataValue))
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

        /// <summary>
        /// errorMessage is never written here, so on failure the caller's value, the configured
        /// pattern message, is what gets logged.
        /// </summary>
        public bool PatternValidation(string strValue, string strPattern, ref string errorMessage)
        {
            bool isValid = false;

            if (string.IsNullOrEmpty(strPattern))
            {
                isValid = true;
            }
            else if (string.IsNullOrEmpty(strValue))
            {
                isValid = false;
            }
            else
            {
                // The pattern must match the entire value. Comparing the first match with the
                // input rejects values where the pattern only matches a substring. An empty value
                // fails whenever a pattern is configured.
                if (Regex.IsMatch(strValue, strPattern))
                {
                    System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(strValue, strPattern);

                    if (match.Value == strValue)
                    {
                        isValid = true;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// errorMessage is left as passed in, so the configured enum message is the one used for
        /// failures.
        /// </summary>
        public bool DataValueEnumValidation(string strValue, List<string> listToBeCompared, ref string errorMessage)
        {
            bool isValid = false;

            if (listToBeCompared == null)
            {
                isValid = true;
            }
            else
            {
                // Comparison is exact and case-sensitive against the configured enum values. A
                // null list means no enum rule, so everything passes.
                if (string.IsNullOrEmpty(strValue))
                {
                    // An empty value fails whenever a list exists, even an empty list.
                    isValid = false;
                }
                else
                {
                    foreach (string s in listToBeCompared)
                    {
                        if (s == strValue)
                        {
                            isValid = true;
                            break;
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// For example, SpecialCase "DBLSPACE,QUOTES" rejects "a  b" at the first code. Codes must
        /// match exactly, so " QUOTES" with a leading space is ignored like any unknown code.
        /// </summary>
        public bool SpecialCharValidation(string strValue, string specialCharNotAllow, ref string errorMessage)
        {

            bool isValid = true;
            string pattern = null;
            if (string.IsNullOrEmpty(specialCharNotAllow))
                isValid = true;

            else if (string.IsNullOrEmpty(strValue))
                isValid = true;

            else
            {
                // SpecialCase holds comma-separated codes, and the first code whose pattern
                // matches ends the check as invalid. An empty value or empty code list passes.
                string[] strSpecialCharCases = specialCharNotAllow.Split(new char[1] { ',' });

                for (int i = 0; i < strSpecialCharCases.Length; i++)
                {

                    switch (strSpecialCharCases[i])
                    {
                        case "NEWLINECHARNOTALLWD":      //Do not allow new line characters
                            // Rejects any carriage return or line feed.
                            pattern = @"(\r\n|\r|\n)";
                            break;
                        case "DBLSPACE":                 //Do not allow 2 space
                            // Rejects two or more whitespace characters in a row other than CR and
                            // LF, such as two spaces or a space followed by a tab.
                            pattern = @"[^\S\r\n]{2,}";
                            break;
                        case "TRIMSP":                   //Do not allow Trim space
                            // The class [^\S.*\S] admits only whitespace, so this matches a value
                            // made up wholly of whitespace, such as three spaces; " ab" does not
                            // match.
                            pattern = @"^[^\S.*\S]*$";
                            break;
                        case "ALPHANUMSTART":            //Do not allow any special character at start
                            // Matches only when the first character is not a letter or digit and
                            // every later one is a letter, digit or whitespace, so "#ab 1" is
                            // rejected.
                            pattern = @"^[^a-zA-Z0-9][A-Za-z0-9\s]*$";
                            break;
                        case "ALPHANUMEND":              //Do not allow any special character at end
                            // Rejects a value whose last character is not a letter or digit, such
                            // as "abc.".
                            pattern = @"[^a-zA-Z0-9]$";
                            break;
                        case "QUOTES":                  //Do not allow single quote
                            // Matches only a pair of single quotes with any text between them, so
                            // "'ab'" is rejected while "a'b", with a single quote, is not.
                            pattern = @"'(.*?)'";
                            break;
                        default:
                            // An unknown code sets no pattern and is skipped.
                            pattern = null;
                            break;
                    }

                    if (pattern != null && Regex.IsMatch(strValue, pattern))
                    {
                        System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(strValue, pattern);
                        // The first matching code ends the loop, and later codes are not checked.
                        isValid = false;
                        break;
                    }
                }
            }
            // The same message is used whichever code matched, and it does not name the code.
            if (!isValid)
                errorMessage = "Invalid Input :" + strValue + ". It must be Start and Ends with AlphaNumaric Charecters & should not be blank.";

            return isValid;
        }

        /// <summary>
        /// Builds the error schema used by dtError in Validate and by the output of
        /// AppendingErrorMessages, so both can be filled through FillErrorDataTable.
        /// </summary>
        public DataTable CreateErrorDataTable()
        {
            DataTable dtError = new DataTable("ErrorLogTable");
            // eLogID auto-increments from 1 and is unique, so each logged error gets its own id
            // and callers never set it.
            DataColumn dColumn = dtError.Columns.Add("eLogID", typeof(System.Int32));
            dColumn.AllowDBNull = false;
            dColumn.Unique = true;
            dColumn.AutoIncrement = true;
            dColumn.AutoIncrementSeed = 1;

            dtError.Columns.Add("TableName", typeof(System.String));
            dtError.Columns.Add("ColumnName", typeof(System.String));
            // RowNo holds the data-row index. ExcelRow is text because it may hold "Details" or
            // "STATICCOMPUTE" instead of a number.
            dtError.Columns.Add("RowNo", typeof(System.Int32));
            dtError.Columns.Add("IdentityColumn", typeof(System.String));
            dtError.Columns.Add("IdentityColumnValue", typeof(System.String));
            dtError.Columns.Add("ExcelSheetName", typeof(System.String));
            dtError.Columns.Add("ExcelColumn", typeof(System.String));
            dtError.Columns.Add("ExcelRow", typeof(System.String));
            dtError.Columns.Add("ErrorMessage", typeof(System.String));
            // DataValidations passes null here. The marker BussinessValidationFail in this column
            // controls merging in AppendingErrorMessages.
            dtError.Columns.Add("Warning", typeof(System.String));

            return dtError;
        }

        /// <summary>
        /// Appends one error row, and the auto-increment fills eLogID. errorMessage must not be
        /// null, because ToString is called on it.
        /// </summary>
        public void FillErrorDataTable(DataTable dtError, string tableName, string columnName, int? RowNo, string excelSheetName, string excelColumn, string excelRow, string errorMessage, string warning)
        {
            DataRow drError = dtError.NewRow();
            drError["TableName"] = tableName;
            drError["ColumnName"] = columnName;
            drError["RowNo"] = RowNo;
            drError["ExcelSheetName"] = excelSheetName;
            drError["ExcelColumn"] = excelColumn;
            drError["ExcelRow"] = excelRow;
            // The message is trimmed, so any prefix or suffix that comes out empty does not leave
            // stray spaces in the sheet.
            drError["ErrorMessage"] = errorMessage.ToString().Trim();
            drError["Warning"] = warning;
            dtError.Rows.Add(drError);
        }

        /// <summary>
        /// Returns the base column moved right by the offset of the given Chapter VI-A section.
        /// </summary>
        public int CountForVIAError(string strValue, int Colno)
        {

            // ChapterValue and Increment are parallel arrays, so index i of one must always line
            // up with index i of the other. Matching is exact and case-sensitive.
            string[] ChapterValue = { "80CCE", "80CCG", "OTHERS", "80C", "80CCC", "80CCD(1)", "NOT", "80CCD(1B)", "80CCD(2)", "80D", "80E", "80G", "80TTA" }; // bug # 2442 - Added NOT 80CCD(1A)
            int[] Increment = { 1, 2, 3, 6, 8, 10, 12, 13, 15, 17, 19, 21, 24 };

            for (int i = 0; i < ChapterValue.Count(); i++)
            {

                if (strValue == ChapterValue[i])
                {
                    // The error column is the base column plus the section's offset. For example,
                    // section "80C" with base column 30 gives 30 + 6 = 36. A section not in the
                    // list leaves the base column unchanged.
                    Colno = Colno + Increment[i];
                    // Stops at the first match, and each section text appears only once in the
                    // list.
                    break;
                }
            }
            return Colno;
        }
        #endregion
    }
}
