/*
 * Offers a print-module overload that forwards to the fuller reader with the protected-workbook
 * flag starting false, and a method that clears template formula cells. RemoveFormulae opens the
 * workbook through CreateExcelObject, clears the cells, saves, and its finally block closes Excel
 * and releases the COM objects on every path where an application object was set.
 */
using System;
using System.Collections;
using System.Data;
using eTdsWizard.ErrorTracing;
using Excel = Microsoft.Office.Interop.Excel;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        // The print module reads without the protected-workbook flag.
        public bool PutExcelDataIntoReqDatasetSchema(string strproductName, String selectedYear, string selectedFormNo, String selectedQuarter, String excelPath, out DataSet dsSchemaTable, out Hashtable htReferenceVAriable, out string strErrorMessage)
        {
            bool blnErrMsgProtected = false;
            // The flag is passed by ref but its value after the call is discarded.
            return PutExcelDataIntoReqDatasetSchema(strproductName, selectedYear, selectedFormNo, selectedQuarter, excelPath, out dsSchemaTable, out htReferenceVAriable, out strErrorMessage, ref blnErrMsgProtected);
        }

        /// <summary>
        /// Clears the formulas that ComputingColumnValues leaves in column A (and in the cell at
        /// intFormulaRowNo, intFormulaColNo) of the "Data" sheet, so the template opens clean.
        /// </summary>
        public bool RemoveFormulae(string strproductName, string selectedYear, string selectedFormNo, string selectedQuarter, string excelPath)
        {
            Excel.Application excelApp = null;
            Excel.Workbook excelWorkbook = null;
            Excel.Worksheet excelWorksheet = null;
            bool blnErrMsgProtected = false;
            try
            {
                CreateExcelObject(excelPath, ref excelApp, ref excelWorkbook, ref excelWorksheet, ref blnErrMsgProtected);
                // Even on this early return, the finally block still closes the workbook and
                // application if they were assigned.
                if (excelWorksheet == null)
                    return false;
                ((Excel.Range)excelWorksheet.Range[excelWorksheet.Cells[1, 1], excelWorksheet.Cells[intFormulaRowNo, 1]]).Clear();
                ((Excel.Range)excelWorksheet.Cells[intFormulaRowNo, intFormulaColNo]).Clear();
                // Turning off alerts keeps Excel dialogs from stopping Save.
                excelApp.DisplayAlerts = false;
                excelWorkbook.Save();
                return true;
            }
            catch (Exception ex)
            {
                // Only the message, class and method name are logged; the caller sees just false.
                Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + "()");
                return false;
            }
            finally
            {
                if (excelApp != null)
                {
                    if (excelWorkbook != null)
                        excelWorkbook.Close(false, Type.Missing, Type.Missing);
                    excelApp.Quit();
                    commonModule.releaseObject(excelWorksheet);
                    commonModule.releaseObject(excelWorkbook);
                    commonModule.releaseObject(excelApp);
                }
            }
        }
    }
}
