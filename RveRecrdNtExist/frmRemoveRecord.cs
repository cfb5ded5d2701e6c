/*
 * Removes from a correction workbook's Deductee_Submitted sheet the rows whose pair of serial
 * numbers has no match in Deductee_Corrected. A path reaches the work in one of two ways: through
 * the path constructor after the user answers Yes, run via frmProcessing, or through the Browse
 * button followed by the Check Duplication button. ReadExcelToTable reads the required sheets over
 * OLE DB into a DataSet whose table indices follow GetExcelSheetNames. CheckExistOrNot then tags
 * each row with its sheet row number and returns the submitted rows that have a match.
 * deleteRowExcel opens the workbook through Excel interop, clears the unmatched rows, sorts,
 * deletes rows with an empty first cell and saves. intSubmittedRowOffset is set during reading and
 * consumed by CheckExistOrNot, so the two must run in that order.
 */
using ETDSCorrection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;


namespace RveRecrdNtExist
{
    public partial class frmRemoveRecord : Form
    {

        /// <summary>
        /// KillProcess compares this text with each Excel process Id, so it must hold an Id in
        /// decimal form for any process to be killed.
        /// </summary>
        public static string strProcessID;
        /// <summary>
        /// deleteRowExcel sets this to ".xlsx" or ".xls" according to the path it is given.
        /// </summary>
        string strExcelMode = string.Empty;
        internal TextBox txtTdsFileName;
        string strTdsFileName = string.Empty;
        string strImportFile = string.Empty;
        public Button button1;
        string tdsFileName = string.Empty;
        string strExcelFile = string.Empty;
        string strCorrectionFilePath = string.Empty;
        /// <summary>
        /// Either 0 or 1. ReadExcelToTable resets it on each run and sets it to 1 when a blank row
        /// directly under the Deductee_Submitted header is removed. CheckExistOrNot adds it to the
        /// row numbers it computes for that sheet.
        /// </summary>
        int intSubmittedRowOffset = 0;
        

        string strMessageboxHeading = "RemoveRecordsNotExist";

        /// <summary>
        /// Becomes true after the first open fails with the external-driver error. This makes the
        /// retry loop switch to the ACE provider. The flag is never reset, so later reads by the
        /// same form start with ACE.
        /// </summary>
        bool IsACEDriver = false;
        /// <summary>
        /// Replaced with the ACE provider name once IsACEDriver is set. It is only used to rebuild
        /// the retry connection string.
        /// </summary>
        string Provider = "Microsoft.Jet.OLEDB.4.0"; //By Default

        /// <summary>
        /// Runs the whole read-compare-delete sequence on the given workbook during construction,
        /// but only after the user confirms the prompt.
        /// </summary>
        public frmRemoveRecord(string strFilePath)
        {
            InitializeComponent();

            // Answering No returns before the path is stored, so the form is left with nothing
            // read and no file changed.
            DialogResult result = MessageBox.Show("Do you want to optimize data?", "eTdsCorrection", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                //yes
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                //no
                Cursor.Current = Cursors.Default;
                
                // Cursor.Current was just reset to Default, so no wait cursor remains on this
                // path.
                return;
            }

            // deleteRowExcel edits the workbook named by this field rather than its excelPath
            // argument, so the field must be set before ReadExcelToTable runs.
            strCorrectionFilePath = strFilePath;
            DataSet dataSet = new DataSet();
            DataTable dtMasterConfig = new DataTable();
            string strErrMsg = string.Empty;
            List<string> objListString;
            // The argument is ignored; the result is the fixed list of five sheet names whose
            // order ReadExcelToTable depends on.
            objListString = GetExcelSheetNames(strCorrectionFilePath.ToString());
            // strErrMsg is a local captured by the lambda, so whatever ReadExcelToTable writes
            // through its out parameter can be read here once ShowDialog returns. The using block
            // disposes the processing form afterwards.
            using (frmProcessing frmProcessing = new frmProcessing(new Action(() => ReadExcelToTable("Correction", strCorrectionFilePath.ToString(), dtMasterConfig, objListString, out strErrMsg))))
            {
                frmProcessing.ShowDialog(this);
            }

           
            // A non-empty message means ReadExcelToTable caught an exception somewhere in reading,
            // comparing or deleting; success is reported only when no message was set.
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(strErrMsg, "eTdsCorrection", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show("Imported Successfully", "eTdsCorrection", MessageBoxButtons.OK, MessageBoxIcon.Information);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Used when the form is opened for interactive use, so the buttons drive the work instead
        /// of the constructor.
        /// </summary>
        public frmRemoveRecord()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Offers only .xlsx files. The chosen path goes into txtTdsFileName, which button3_Click
        /// later reads as the workbook to process.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog openfdialog = new OpenFileDialog();
            openfdialog.Filter = "Execl File(*.xlsx)|*.xlsx";
            openfdialog.Title = "Please select an Tds file to proceed with the correction...";
            if (openfdialog.ShowDialog() == DialogResult.OK)
            {
                strTdsFileName = openfdialog.FileName.ToString();
                txtTdsFileName.Text = strTdsFileName;
                tdsFileName = strTdsFileName;
                // The dialog returned OK, so FileName would normally be filled; this check only
                // shows a reminder if it is not.
                if (String.IsNullOrEmpty(strTdsFileName))
                {
                    MessageBox.Show("Please select an Tds file to proceed with the correction..!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                else
                {
                }

            }

        }

        /// <summary>
        /// Reads the Welcome sheet and then each sheet named in objListString into excelDataSet, so
        /// that dataset index i matches list index i. It then compares table 2 (Deductee_Submitted)
        /// with table 4 (Deductee_Corrected) and deletes the unmatched submitted rows from the
        /// workbook. Every exception is turned into strErrorMessage instead of being thrown. The
        /// dtMasterConfig argument is replaced inside the method, so the caller's table is never
        /// filled.
        /// </summary>
        private void ReadExcelToTable(string strproductName, string excelPath, DataTable dtMasterConfig, List<string> objListString, out string strErrorMessage)
        {

            strErrorMessage = "";
            intSubmittedRowOffset = 0;
            DataSet excelDataSet = new DataSet();
            try
            {
                string connectionString = null;

                // Only ".xls" and ".xlsx" produce a connection string; the comparison is
                // case-sensitive. HDR=NO makes OLE DB name the columns F1, F2 and so on and return
                // the header row as data. The renaming step further down relies on that.
                string extExcel = System.IO.Path.GetExtension(excelPath);
                if (extExcel == ".xls")
                {
                    connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";

                }
                else if (extExcel == ".xlsx")
                {
                    connectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + excelPath + ";Extended Properties='Excel 12.0 Xml;HDR=NO;IMEX=1'";
                }
                List<string> listExcelSheetNames = objListString;
                // The loop retries at most once. If the first open fails with the external-driver
                // error, IsACEDriver flips, the connection string is rebuilt for the ACE provider
                // and the open is tried again. Any other failure, or a second failure, ends the
                // loop without an open connection.
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    //Open connection to Excel file and retrieve data schema.
                    while (true)
                    {
                        try
                        {
                            if (IsACEDriver)
                            {
                                Provider = "Microsoft.ACE.OLEDB.12.0";
                                if (extExcel == ".xls")
                                {
                                    connectionString = "Provider=" + Provider + ";Data Source=" + excelPath + ";Extended Properties='Excel 8.0;HDR=NO;IMEX=1'";
                                }
                                else if (extExcel == ".xlsx")
                                {
                                    connectionString = "Provider=" + Provider + ";Data Source=" + excelPath + ";Extended Properties='Excel 12.0;HDR=NO;IMEX=1'";
                                }
                                connection.ConnectionString = connectionString;

                            }
                            connection.Open();
                            break;
                        }
                        catch (Exception ex)
                        {
                            // The message text is matched literally. An error with different
                            // wording, or one raised after the switch to ACE, is not retried.
                            if (!IsACEDriver && ex.Message.Contains("Unexpected error from external database driver"))
                            {
                                IsACEDriver = true;
                                continue;
                            }
                            break;

                        }
                    }

                    // The schema lists worksheets as tables whose names end in "$". Names that
                    // contain spaces come back wrapped in single quotes, which is why the
                    // comparison below strips quotes.
                    DataTable tblExcelSheetNames = connection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "Table" });
                    //Check the number of sheets.
                    List<string> listSheet = tblExcelSheetNames.AsEnumerable().Where(a => a.Field<string>("TABLE_NAME").Contains("$")).Select(a => a.Field<string>("TABLE_NAME")).ToList();
                    // count is the number of required sheets found in the workbook; the inner
                    // break keeps each required name from being counted twice.
                    int count = 0;
                    foreach (string sheet in listExcelSheetNames)
                    {
                        foreach (string item in listSheet)
                        {
                            if (sheet + "$" == item.Replace("'", ""))
                            {
                                count++;
                                break;
                            }
                        }

                    }
                    // With the five fixed names, a workbook lacking, for example,
                    // Challan_Corrected gives count 4, and the resulting exception ends up as the
                    // error message.
                    if (listExcelSheetNames.Count != count)
                        throw new ApplicationException("Invalid Excel file. Required Sheets missing.");

                    // false only while the first pass (i == -1) reads the Welcome sheet; that pass
                    // runs before any required sheet is read.
                    bool isFirstRecord = false;
                    //Get value.
                    for (int i = -1; i < listExcelSheetNames.Count; i++)
                    {
                        if (i == 7 || i == 8)
                        {
                            string query = string.Empty;
                            GC.Collect();
                            OleDbConnection cnn = new OleDbConnection(connectionString);
                            cnn.Open();
                            if (i == 2)
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", listExcelSheetNames[i], "A", "B");
                            }
                            else
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", listExcelSheetNames[i], "B", "C");
                            }

                            OleDbCommand cmd = new OleDbCommand(query, cnn);
                            cmd.CommandTimeout = 600000;

                            Thread.Sleep(2000);

                            OleDbDataReader reader = cmd.ExecuteReader();
                            int FieldCount = reader.FieldCount;

                            dtMasterConfig = null;
                            dtMasterConfig = new DataTable();

                            string[] column_values = new string[FieldCount];

                            int a = 0;

                            Thread.Sleep(2000);

                            while (reader.Read())
                            {
                                Array.Clear(column_values, 0, column_values.Length);
                                for (int j = 0; j < FieldCount; j++)
                                {
                                    try
                                    {
                                        column_values[j] = reader.GetValue(j).ToString().Trim();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                if (dtMasterConfig.Columns.Count == 0)
                                {
                                    for (int k = 0; k < column_values.Count(); k++)
                                    {
                                        dtMasterConfig.Columns.Add(column_values[k].ToString());
                                    }
                                    dtMasterConfig.Columns.Add("RowNo");
                                    dtMasterConfig.PrimaryKey = new DataColumn[] { dtMasterConfig.Columns["DeducteeSerialNo412"], dtMasterConfig.Columns["SerialNumberinChallanasper"] };
                                }
                                if (column_values[0] != "")
                                {
                                    if (column_values.Count() == 2)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1], a + 1);
                                    }
                                    if (column_values.Count() == 21)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1]);
                                    }
                                    if (column_values.Count() == 22)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1], column_values[2], column_values[3], column_values[4], column_values[5], column_values[6], column_values[7], column_values[8], column_values[9], column_values[10], column_values[11], column_values[12], column_values[13], column_values[14], column_values[15], column_values[16], column_values[17], column_values[18], column_values[19], column_values[20], column_values[21]);
                                    }
                                    if (column_values.Count() == 29)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1]);
                                    }
                                    if (column_values.Count() == 19)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1]);
                                    }
                                    if (column_values.Count() == 24)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1]);
                                    }
                                    if (column_values.Count() == 23)
                                    {
                                        dtMasterConfig.Rows.Add(column_values[0], column_values[1]);
                                    }

                                    Application.DoEvents();

                                }
                                else
                                {
                                    dtMasterConfig.PrimaryKey = null;
                                    break;

                                }
                                GC.Collect();

                                a++;
                               
                                }
                                                                                         

                            
                        }
                        else
                        {
                            // Builds a fresh table for each sheet so earlier sheets stay untouched
                            // inside excelDataSet.
                            dtMasterConfig = null;

                            dtMasterConfig = new DataTable();
                            string query;
                            // The first pass reads Welcome!A1:Z. Deductee_Submitted (i == 2) reads
                            // only columns A:B and Deductee_Corrected (i == 4) reads only B:C,
                            // which are the two key columns the comparison needs. Other sheets
                            // read A1:CZ.
                            if (!isFirstRecord)
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", "Welcome", "A1", "Z");
                            else if (i == 2)
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", listExcelSheetNames[i], "A", "B");
                            }
                            else if (i == 4)
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", listExcelSheetNames[i], "B", "C");
                            }
                            else
                            {
                                query = string.Format("SELECT * FROM [{0}${1}:{2}]", listExcelSheetNames[i], "A1", "CZ");
                            }
                            // Fill opens and closes its own connection from connectionString,
                            // which holds the ACE form if the retry loop switched providers.
                            OleDbDataAdapter oleDataAdapter1 = new OleDbDataAdapter(query, connectionString);
                            oleDataAdapter1.Fill(dtMasterConfig);
                        }


                        // Because HDR=NO returns the header as row 0, each F-named column is
                        // renamed to the text in its header cell. A blank header, or a header
                        // already used by another column, keeps the generated name; for example, a
                        // second "Remarks" stays F7.
                        foreach (DataColumn column in dtMasterConfig.Columns)
                        {
                            string actualColumnName = dtMasterConfig.Rows[0][column.ColumnName].ToString();
                            if (!dtMasterConfig.Columns.Contains(actualColumnName) && actualColumnName != "")
                            {
                                column.ColumnName = actualColumnName;
                            }
                        }
                        // Removes the header row. A sheet range that returned no rows makes
                        // Rows[0] throw here, and the exception becomes the error message.
                        dtMasterConfig.Rows[0].Delete();
                        dtMasterConfig.AcceptChanges();
                        // The Welcome table is read and then discarded. Skipping the Add below
                        // keeps dataset indices aligned with the sheet list, so index 2 is
                        // Deductee_Submitted and index 4 is Deductee_Corrected.
                        if (!isFirstRecord)
                        {
                            isFirstRecord = true;
                            continue;
                        }
                        // A blank first cell right after the header counts as a spacer row.
                        // Removing it shifts every data row down one sheet row, which the offset
                        // records for CheckExistOrNot.
                        if (listExcelSheetNames[i] == "Deductee_Submitted")
                        {
                            if (dtMasterConfig.Rows.Count > 0)
                            {
                                if (dtMasterConfig.Rows[0].ItemArray[0].ToString() == "")
                                {
                                    dtMasterConfig.Rows[0].Delete();
                                    dtMasterConfig.AcceptChanges();
                                    intSubmittedRowOffset = 1;
                                }
                            }
                        }
                        DataTable dtTypeSafe = new DataTable();
                        // For the corrected sheet, the serial-number columns are retyped to Int32
                        // in a cloned schema. The rows are then imported so the values are held as
                        // numbers.
                        if (listExcelSheetNames[i] == "Deductee_Corrected")
                        {
                            dtTypeSafe = dtMasterConfig.Clone();
                            foreach (DataColumn column in dtTypeSafe.Columns)
                            {
                                string actualColumnName = column.ColumnName;

                                // Assigns the name it just read, so the column keeps its name;
                                // only DataType changes in this loop.
                                column.ColumnName = actualColumnName;

                                // Matches the 313 employee serial header by its exact text, and
                                // any header that contains "Deductee Serial No" or "Serial Number
                                // in Challan as per".
                                if (actualColumnName == "Employee Serial No                  (313)" || actualColumnName == "Deductee Serial No                                       (412)" || actualColumnName == "Serial Number in Challan as per "
                                    || actualColumnName.Contains("Deductee Serial No") || actualColumnName.Contains("Serial Number in Challan as per"))
                                {
                                    column.DataType = typeof(System.Int32);
                                }
                            }
                            dtTypeSafe.AcceptChanges();
                            foreach (DataRow row in dtMasterConfig.Rows)
                            {
                                // ImportRow copies each row into the retyped schema, converting
                                // the serial columns' text values to Int32.
                                dtTypeSafe.ImportRow(row);
                            }

                            dtMasterConfig = dtTypeSafe.Copy();
                        }
                        // Table i is added at dataset index i because the Welcome pass was never
                        // added. The table is then named after its sheet.
                        excelDataSet.Tables.Add(dtMasterConfig);
                        excelDataSet.Tables[i].TableName = listExcelSheetNames[i];

                    }

                }
                // Indices 2 and 4 depend on the order returned by GetExcelSheetNames.
                // CheckExistOrNot adds a row-number column "1" to both tables and renames their
                // key columns, so table 2 is changed before it is passed on.
                DataTable dt = CheckExistOrNot(excelDataSet.Tables[2], excelDataSet.Tables[4]);
                // Passes the matched rows and the full submitted table so deleteRowExcel can clear
                // the rows present in the second but not the first.
                deleteRowExcel(strCorrectionFilePath, dt, excelDataSet.Tables[2]);

            }
            
            catch (Exception ex)
            {
                // Only the message is kept. The caller decides how to show it, and partial changes
                // already saved to the workbook are not undone.
                strErrorMessage = ex.Message;
            }
            finally
            {
                GC.Collect();
            }
        }


        /// <summary>
        /// Edits the Deductee_Submitted sheet in place through Excel interop. It clears every row
        /// whose sheet row number (column "1") is missing from dtResultMatch, sorts, deletes rows
        /// with an empty first cell and saves the workbook. Both tables must already carry column
        /// "1" and the renamed key columns from CheckExistOrNot.
        /// </summary>
        public void deleteRowExcel(string strexcelpath, DataTable dtResultMatch, DataTable dtDeleteRowCount)
        {
            Microsoft.Office.Interop.Excel.Application excel = null;
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            try
            {
                string excelConnection = "";

                if (strexcelpath.Trim().EndsWith(".xlsx"))
                {
                    strExcelMode = ".xlsx";
                    excelConnection = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0 Xml;HDR=YES;IMEX=1\";", strexcelpath);
                }
                else if (strexcelpath.Trim().EndsWith(".xls"))
                {
                    strExcelMode = ".xls";
                    excelConnection = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=1\";", strexcelpath);
                }

                // Opens and immediately closes an OLE DB connection. This makes an unreadable file
                // or missing provider throw before Excel is started.
                using (OleDbConnection excelConn = new OleDbConnection(excelConnection))
                {
                    excelConn.Open();
                }

                OleDbDataAdapter oda = new OleDbDataAdapter();
                //Get the workbooks on the corresponding paths
                excel = new Microsoft.Office.Interop.Excel.Application();
                workbook = excel.Workbooks.Open(strexcelpath);
                Microsoft.Office.Interop.Excel.Worksheet worksheet;
                Microsoft.Office.Interop.Excel.Range excelRange;
                string[] sheets = new string[workbook.Worksheets.Count];

                //Find the sheet with the name that is same as the given name
                int i = 1;
                // i ends as the 1-based position of Deductee_Submitted among the worksheets; it is
                // used as the index into workbook.Sheets.
                foreach (Microsoft.Office.Interop.Excel.Worksheet ws in workbook.Worksheets)
                {
                    if (ws.Name.ToString() == "Deductee_Submitted")
                    {
                        break;
                    }
                    i++;
                }

                worksheet = workbook.Sheets[i];
                // The sheet is unprotected so that clearing, sorting and deleting rows are
                // allowed.
                worksheet.Unprotect("<SHEET_PASSWORD>");

                DataTable dtCopyResultMatch = dtResultMatch;
                // These keys require every pair of 412 serial and challan serial to be unique and
                // non-null in each table; a duplicate pair makes ADO.NET throw, and the exception
                // propagates to the caller. Both keys are removed again after the clearing loop.
                dtResultMatch.PrimaryKey = new DataColumn[] { dtResultMatch.Columns["DeducteeSerialNo(412)"], dtResultMatch.Columns["SerialNumberinChallanasper"] };

                DataTable dtCopyDeleteRowCount = dtDeleteRowCount;
                dtDeleteRowCount.PrimaryKey = new DataColumn[] { dtDeleteRowCount.Columns["DeducteeSerialNo(412)"], dtDeleteRowCount.Columns["SerialNumberinChallanasper"] };

                List<string> lststr = new List<string>();
                // lststr holds, as text, the sheet row number of every submitted row that has a
                // match in the corrected sheet.
                for (int j = 0; j < dtResultMatch.Rows.Count; j++)
                {
                    lststr.Add(dtResultMatch.Rows[j]["1"].ToString());
                }

                // Clears cells A to CZ, contents and formatting, of each unmatched row. For
                // example, with submitted rows tagged 2, 3 and 4 and matches {"2", "4"}, only
                // A3:CZ3 is cleared. Clearing instead of deleting keeps the row numbers of later
                // rows valid while this loop runs.
                for (int intRowRange = 0; intRowRange < dtDeleteRowCount.Rows.Count; intRowRange++)
                {
                    if (!lststr.Contains(dtDeleteRowCount.Rows[intRowRange]["1"].ToString()))
                    {
                        int strRow = Convert.ToInt32(dtDeleteRowCount.Rows[intRowRange]["1"]);
                        excelRange = worksheet.Range[String.Concat("A", strRow), String.Concat("CZ", strRow)];
                        excelRange.Cells.Clear();
                    }

                }

                dtResultMatch.PrimaryKey = null;
                dtDeleteRowCount.PrimaryKey = null;

                dynamic lastCell = worksheet.UsedRange;
                // Sorts the used range on its first column in descending order. Excel places blank
                // cells last, so the cleared rows move to the bottom of the sorted block.
                lastCell.Sort(lastCell.Columns[1], Microsoft.Office.Interop.Excel.XlSortOrder.xlDescending);
                int totalRows = FindTotalRowsCols(worksheet);
                Microsoft.Office.Interop.Excel.Range sortrng = worksheet.Range["A1", String.Concat("A", totalRows)];
                worksheet.Sort.SetRange(sortrng);

                // Deletes the rows whose column A is now empty, which removes the cleared rows
                // from the sheet.
                DeleteEmptyRowsColsOther(worksheet);

                workbook.Application.Interactive = true;
                // Close(true) saves the edits to the original file. Setting workbook to null
                // afterwards stops the finally block from closing it a second time.
                workbook.Close((true));

                //Release resources
                releaseObject(worksheet);
                releaseObject(workbook);
                workbook = null;
                excel.Quit();
                releaseObject(excel);
                excel = null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }
            finally
            {
                // Reached with a live workbook only when an earlier step threw. The workbook is
                // then closed without saving, and Excel is shut down so no instance is left
                // running.
                if (workbook != null)
                {
                    workbook.Close(false);
                    releaseObject(workbook);
                }
                if (excel != null)
                {
                    excel.Quit();
                    releaseObject(excel);
                }
            }
        }

        /// <summary>
        /// Returns the row count of the worksheet's used range; the column count is computed but
        /// not returned. The count starts at the used range's first row, not necessarily at sheet
        /// row 1.
        /// </summary>
        private static int FindTotalRowsCols(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            Microsoft.Office.Interop.Excel.Range lastCell = (worksheet).UsedRange;
            int totalRows = lastCell.Rows.Count;
            int totalCols = lastCell.Columns.Count;
            return totalRows;
        }

        /// <summary>
        /// Reads the whole used range into a 1-based object[,] in one call, then deletes the rows
        /// that GetEmptyRows finds blank in that array.
        /// </summary>
        private static void DeleteEmptyRowsCols(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            Microsoft.Office.Interop.Excel.Range lastCell = (worksheet).UsedRange;
            object[,] allValues = lastCell.Cells.Value;
            int totalRows = lastCell.Rows.Count;
            int totalCols = lastCell.Columns.Count;


            List<int> emptyRows = GetEmptyRows(allValues, totalRows, totalCols);

            DeleteRows(emptyRows, worksheet);
        }
        /// <summary>
        /// Same flow as DeleteEmptyRowsCols, but it tests rows through live worksheet ranges
        /// instead of a value array; a row counts as empty when its column A is blank.
        /// </summary>
        private static void DeleteEmptyRowsColsOther(Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            Microsoft.Office.Interop.Excel.Range lastCell = (worksheet).UsedRange;
            int totalRows = lastCell.Rows.Count;
            int totalCols = lastCell.Columns.Count;

            List<int> emptyRows = GetEmptyRows(worksheet, totalRows, totalCols);

            DeleteRows(emptyRows, worksheet);
        }

        /// <summary>
        /// Tests sheet rows 1 to totalRows - 1; the last row is not tested. For each row, the first
        /// value enumerated from A:CZ is checked. If totalCols is 1, the inner loop never runs and
        /// no row is marked.
        /// </summary>
        private static List<int> GetEmptyRows(Microsoft.Office.Interop.Excel.Worksheet objWorksheet, int totalRows, int totalCols)
        {
            List<int> rowsToDelete = new List<int>();
            for (int i = 1; i < totalRows; i++)
            {
                for (int j = 1; j < totalCols; j++)
                {
                    Microsoft.Office.Interop.Excel.Range targetCells = objWorksheet.Range["A" + i, "CZ" + i];
                    foreach (var item in (System.Collections.IEnumerable)targetCells.Cells.Value)
                    {
                        // On the first item j is 1, so a null in column A adds the row. Setting j
                        // to totalCols then ends the inner for loop after the break, so each row
                        // is added at most once. For example, a row with A empty and B filled is
                        // still marked.
                        if (j == 1 || j == 2)
                        {
                            if (item == null)
                            {
                                rowsToDelete.Add(i);
                            }
                            j = totalCols;
                            break;
                        }
                        j++;
                    }
                }
            }
            return rowsToDelete;
        }
        /// <summary>
        /// Checks array rows 1 to totalRows - 1 with IsRowEmpty and returns the matching indices in
        /// ascending order, ready for DeleteRows.
        /// </summary>
        private static List<int> GetEmptyRows(object[,] allValues, int totalRows, int totalCols)
        {
            List<int> rowsToDelete = new List<int>();
            //Loop through all rows, to check if sheet rows are empty, If it is then add row index to List.
            for (int i = 1; i < totalRows; i++)
            {
                if (IsRowEmpty(allValues, i, totalCols))
                {
                    rowsToDelete.Add(i);
                }
            }
            return rowsToDelete;
        }
        /// <summary>
        /// rowIndex is not used. The method returns false as soon as any cell in targetCells holds
        /// a value and true when every cell is empty; the outer loop only repeats the same scan.
        /// </summary>
        private static bool IsRowEmpty(Microsoft.Office.Interop.Excel.Range targetCells, int rowIndex, int totalCols)
        {
            for (int i = 1; i < totalCols; i++)
            {
                foreach (var item in (System.Collections.IEnumerable)targetCells.Cells.Value2)
                {
                    if (item != null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks columns 1 to totalCols - 1 of the given row of the 1-based array. For example,
        /// with totalCols 5 it checks columns 1 to 4, and any non-null value makes the row
        /// non-empty.
        /// </summary>
        private static bool IsRowEmpty(object[,] allValues, int rowIndex, int totalCols)
        {
            for (int i = 1; i < totalCols; i++)
            {
                if (allValues[rowIndex, i] != null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rows are deleted through Excel from the bottom up.
        /// </summary>
        private static void DeleteRows(List<int> rowsToDelete, Microsoft.Office.Interop.Excel.Worksheet worksheet)
        {
            // Going from high to low keeps pending indices correct. To delete rows 3 and 7, row 7
            // goes first; deleting 3 first would shift the old row 7 up to 6.
            foreach (int rowIndex in rowsToDelete.OrderByDescending(r => r))
            {
                worksheet.Rows[rowIndex].Delete();
            }
        }

        /// <summary>
        /// Kills only the Excel process whose Id equals strProcessID and stops after the first
        /// match. Errors, such as the process having already exited, are ignored.
        /// </summary>
        public void KillProcess()
        {
            Process[] localByName = null;

            Process proc = null;
            try
            {
                localByName = Process.GetProcessesByName("Excel");
                foreach (var loc in localByName)
                {
                    proc = loc;
                    if (strProcessID == proc.Id.ToString())
                    {
                        proc.Kill();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds a column "1" with sheet row numbers to both tables and renames their first two
        /// columns to fixed key names. It then returns the rows of dtTableOne whose pair of key
        /// values appears in dtTableTwo. It returns null when either table's headers match neither
        /// the 412 nor the 313 pattern.
        /// </summary>
        private DataTable CheckExistOrNot(DataTable dtTableOne, DataTable dtTableTwo)
        {
            try
            {
                int temp = 0;
                foreach (var obj in dtTableOne.Rows)
                {
                    var s = obj;

                    if (temp == 0)
                    {
                        dtTableOne.Columns.Add("1");
                    }
                    // Column "1" holds the worksheet row number, on the basis that data starts on
                    // sheet row 2 under the header, or one row later when a blank row under the
                    // header was removed. For example, table index 0 maps to row 2 and
                    // index 3 maps to row 5.
                    dtTableOne.Rows[temp]["1"] = temp + 2 + intSubmittedRowOffset;
                    temp++;
                }
                temp = 0;
                foreach (var obj in dtTableTwo.Rows)
                {
                    var s = obj;

                    if (temp == 0)
                    {
                        dtTableTwo.Columns.Add("1");
                    }
                    // Corrected rows are numbered from sheet row 2 with no offset, because the
                    // spacer-row check only applies to Deductee_Submitted.
                    dtTableTwo.Rows[temp]["1"] = temp + 2;
                    temp++;
                }

                bool tblOneResult = false;
                bool tblTwoResult = false;
                string strColOneName = string.Empty;
                string strColTwoName = string.Empty;

                // Column 0 and column 1 are tested by header text. A 412 pattern gives the 412 key
                // names and a 313 pattern gives the 313 key names; table two then takes whichever
                // names table one set.
                if (dtTableOne.Columns[0].ToString().Contains("Deductee Serial No") && dtTableOne.Columns[1].ToString().Contains("Serial Number in Challan"))
                {
                    tblOneResult = true;
                    strColOneName = "DeducteeSerialNo(412)";
                    strColTwoName = "SerialNumberinChallanasper";

                    dtTableOne.Columns[0].ColumnName = strColOneName;
                    dtTableOne.Columns[1].ColumnName = strColTwoName;
                }
                if (dtTableOne.Columns[0].ToString().Contains("Employee Serial No") && dtTableOne.Columns[1].ToString().Contains("Sr.No. in Challan as Per"))
                {
                    tblOneResult = true;
                    strColOneName = "EmployeeSerialNo(313)";
                    strColTwoName = "Sr.No.inChallanasPerRunningSerial No.(301)";
                    dtTableOne.Columns[0].ColumnName = strColOneName;
                    dtTableOne.Columns[1].ColumnName = strColTwoName;
                }

                // Table two is renamed to the names chosen for table one. If table one matched no
                // pattern, they are empty strings, and tblOneResult stays false, so null is
                // returned.
                if (dtTableTwo.Columns[0].ToString().Contains("Deductee Serial No") && dtTableTwo.Columns[1].ToString().Contains("Serial Number in Challan"))
                {
                    tblTwoResult = true;
                    dtTableTwo.Columns[0].ColumnName = strColOneName;
                    dtTableTwo.Columns[1].ColumnName = strColTwoName;
                }
                if (dtTableTwo.Columns[0].ToString().Contains("Employee Serial No") && dtTableTwo.Columns[1].ToString().Contains("Sr.No. in Challan as Per"))
                {
                    tblTwoResult = true;
                    dtTableTwo.Columns[0].ColumnName = strColOneName;
                    dtTableTwo.Columns[1].ColumnName = strColTwoName;
                }
                // A group join yields each dtTableOne row once whenever at least one dtTableTwo
                // row has the same pair. Keys are compared as text, so submitted (5, 2) matches
                // corrected (5, 2), and submitted (7, 3) with no partner is left out. The result
                // keeps column "1", which deleteRowExcel uses.
                if (tblOneResult == true && tblTwoResult == true)
                {
                    //Get result match value.
                    var query = from dt1 in dtTableOne.AsEnumerable()
                                join dt2 in dtTableTwo.AsEnumerable()
                                on new { A = dt1[strColOneName].ToString(), B = dt1[strColTwoName].ToString() }
                                equals new { A = dt2[strColOneName].ToString(), B = dt2[strColTwoName].ToString() } into g
                                where g.Count() > 0
                                select dt1;
                    // CopyToDataTable throws InvalidOperationException when there are no matching
                    // rows; the catch below handles that case.
                    DataTable dt = query.CopyToDataTable();
                    return dt;
                }
                else
                {
                    // A null result makes deleteRowExcel fail when it reads the table, and that
                    // failure reaches the caller as the error message.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // No matches at all shows a message and asks the application to exit. The
                // exception is still rethrown, so ReadExcelToTable also records it.
                if (ex.Message.Contains("The source contains no DataRows"))
                {
                    MessageBox.Show("Correction can not be carried out,because no changes has been done..!", "eTDSCorrection", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.Exit();
                }
                throw ex;
            }


        }

        /// <summary>
        /// Writes dt to a new workbook: column names go in row 1 and each data row follows from row
        /// 2. The workbook is then saved to excelPath in the classic Excel format with exclusive
        /// access.
        /// </summary>
        public static void CreateExcel(DataTable dt, string excelPath)
        {
            Microsoft.Office.Interop.Excel.Application objExcel = null;
            Microsoft.Office.Interop.Excel.Workbook objWorkbook = null;
            Microsoft.Office.Interop.Excel.Worksheet objWorksheet = null;
            object missing = System.Reflection.Missing.Value;

            try
            {
                //Start Excel and get Application object.
                objExcel = new Microsoft.Office.Interop.Excel.Application();

                //Create a new, empty workbook and add it to the collection returned by property Workbooks. The new workbook becomes the active workbook. Add has an optional parameter for specifying a praticular template. Because no argument is sent in this example, Add creates a new workbook.
                objWorkbook = objExcel.Workbooks.Add(missing);

                //Add table headers going cell by cell.
                objWorksheet = (Microsoft.Office.Interop.Excel.Worksheet)objWorkbook.Worksheets[1];

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Excel cells are 1-based, so column index i goes to sheet column i + 1.
                    objWorksheet.Cells[1, i + 1] = dt.Columns[i].ColumnName.ToString();
                }

                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    for (int j = 0; j <= dt.Columns.Count - 1; j++)
                    {
                        // Data row i goes to sheet row i + 2, under the header. For example, dt
                        // row 0, column 0 lands in cell (2, 1). Every value is written as its
                        // ToString text.
                        objWorksheet.Cells[i + 2, j + 1] = dt.Rows[i].ItemArray[j].ToString();
                    }
                }
                //Save file in the given path.
                objWorkbook.SaveAs(excelPath, Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal, missing, missing, missing, missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlExclusive, missing, missing, missing, missing, missing);

                //Close application.
                objWorkbook.Close(true, missing, missing);
                // Quits Excel before the COM references are released so the instance shuts down.
                objExcel.Quit();

                //Release excel object.
                releaseObject(objExcel);
                releaseObject(objWorkbook);
                releaseObject(objWorksheet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Releases one COM reference and forces a collection so that Excel can exit. Failures are
        /// swallowed. Setting obj to null only clears the local parameter, not the caller's
        /// variable.
        /// </summary>
        private static void releaseObject(object obj)
        {
            try
            {
                try
                {
                    // ReleaseComObject decrements the runtime callable wrapper's reference count
                    // for the object.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                    obj = null;
                }
                catch
                {
                    obj = null;
                }
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Returns the five required sheet names in a fixed order without opening the file.
        /// ReadExcelToTable relies on this order: index 2 must be Deductee_Submitted and index 4
        /// Deductee_Corrected.
        /// </summary>
        private List<string> GetExcelSheetNames(string excelFile)
        {
            try
            {

                List<string> objList = new List<string>();
                objList.Add("Deductor");
                objList.Add("Challan_Submitted");
                objList.Add("Deductee_Submitted");
                objList.Add("Challan_Corrected");
                objList.Add("Deductee_Corrected");


                return objList;
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
            }
        }

        private void txtTdsFileName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the same sequence as the path constructor, using the path in txtTdsFileName. The
        /// button stays disabled after success and is re-enabled only when an error is reported.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            button3.Enabled = false;
            strCorrectionFilePath = txtTdsFileName.Text;
            DataSet dataSet = new DataSet();
            DataTable dtMasterConfig = new DataTable();
            string strErrMsg = string.Empty;
            List<string> objListString;
            objListString = GetExcelSheetNames(txtTdsFileName.Text.ToString());
            // Runs on the UI thread, so the form does not respond until reading, comparing and
            // saving finish.
            ReadExcelToTable("Correction", txtTdsFileName.Text.ToString(), dtMasterConfig, objListString, out strErrMsg);
            if (!string.IsNullOrEmpty(strErrMsg))
            {
                MessageBox.Show(strErrMsg, strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Error);
                button3.Enabled = true;
            }
        }

        /// <summary>
        /// Lets the user pick an .xls or .xlsx file and shows its path in txtPrintTextName; the
        /// chosen path is also kept in strImportFile and strExcelFile.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            OpenFileDialog openfdialog = new OpenFileDialog();
            openfdialog.Filter = "Excel Files|*.xls;*.xlsx";
            openfdialog.Title = "Please select an Import Excel File...";
            if (openfdialog.ShowDialog() == DialogResult.OK)
            {
                strImportFile = openfdialog.FileName.ToString();
                txtPrintTextName.Text = strImportFile;
                strExcelFile = strImportFile;
                if (String.IsNullOrEmpty(strImportFile))
                {
                    MessageBox.Show("Please select an Excel Import File..!", strMessageboxHeading, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
        }
    }
}
