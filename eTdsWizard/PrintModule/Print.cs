/*
 * Turns tax-statement data sets, and certificate text extracted from a password-protected zip,
 * into PDF reports, with one external report-viewer run per report. Most report methods merge
 * data-set tables with MergeTables and add derived columns such as hyphenated years, quarter
 * bounds and amounts in words. They then write the table to an XML data file, call
 * ChangingConnectionStringInXml to save a design copy that points at that file, and call
 * ViewReport to render it, in that order. The Form 16 paths also run a Java jar through
 * GenerateTracesForm, build first pages from the extracted text with CreateFirstPageReport, and
 * start a merge utility that joins the PDFs for each PAN. CreateFolder deletes existing contents
 * before it recreates a folder, and the static pathTracesExe and header-cache fields are shared by
 * all instances, so constructing any Print resets pathTracesExe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using System.Reflection;
using eTDSWizard.InitialLoadConfigFile;
using System.Xml.Linq;
using System.Xml;

namespace eTDSWizard.PrintModule
{
    public partial class Print
    {
        #region Initialization
        /// <summary>
        /// Application folder that the constructors and report methods put in front of the report,
        /// design-file, temp-XML and output paths they build.
        /// </summary>
        string strAppPath;
        string strFinal16A = string.Empty;
        string[] parmeters = null;
        string ReportDir;
        string reportViwerExePath = string.Empty;
        /// <summary>
        /// Static, so one value is shared by every Print instance. Both constructors overwrite it,
        /// GeneratingForm16 resets it to strAppPath, and the jar run and both PDF-merge methods
        /// read it as the folder holding the jar and the merge utility.
        /// </summary>
        static string pathTracesExe ;
        /// <summary>
        /// File name of the report viewer that ViewReport starts; both constructors join it to the
        /// application folder to form reportViwerExePath.
        /// </summary>
        string strReportExeName = "eTdsWizardReport.exe";

        bool isValid = false;
        string FileName = string.Empty;
        string strDestinationPath = string.Empty;
        string Quarter = string.Empty;
        /// <summary>
        /// Holds the most recent data XML path; each report method overwrites it before its
        /// ChangingConnectionStringInXml and ViewReport pair, so after a call it names only the
        /// last data file written.
        /// </summary>
        string pathDataSourceXml = string.Empty;
        String pathToSavePdf=string.Empty;
        /// <summary>
        /// The constructors point this at Reports\Xml, but most report methods reassign it to
        /// Reports\XmlFile before searching for design files there, so its value depends on the
        /// last method that ran.
        /// </summary>
        String pathReportDesignerXml=string.Empty;
        string zipfilePath;
        string financialYear;
        string tanNo;
        bool isCheckboxTick = false;
        /// <summary>
        /// Header values cached from the FH record by CreateFirstPageReport and copied into the
        /// dictionary built for each later SP record. Being static, the cache outlives the instance
        /// and the call, so an SP line is always paired with whichever FH line was parsed last.
        /// </summary>
        static string reportDataCompanyName=string.Empty;
        static string reportDataAssessmentYear=string.Empty;
        static string reportDataName = string.Empty;
        static string reportDataTAN =string.Empty;
        static string reportDataForm = string.Empty;
        static string reportFHPAN = string.Empty;
        static string reportDataLastUpdatedDate = string.Empty;
        /// <summary>
        /// Key-value pairs for one first-page certificate; each CreateFirstPageReport call replaces
        /// it, and the callers serialize it as one child element per key under a DataItem root.
        /// </summary>
        Dictionary<string, string> reportData;
        /// <summary>
        /// Text files found in the temp folder that the jar writes; only the first entry is read.
        /// </summary>
        string[] txtFileName;
        /// <summary>
        /// Per-row AY, FY and Period values copied out of the merged table before the row loop, so
        /// the loop can rewrite the AY and FY columns while still reading the raw codes; each
        /// report method refills them.
        /// </summary>
        List<string> listAssesmentYear = new List<string>();
        List<string> listQuarter = new List<string>();
        List<string> listFinYear = new List<string>();
        /// <summary>
        /// Out targets of GetFormatedDate, shared by the row loops of the report methods and
        /// overwritten on every row.
        /// </summary>
        string toDate = string.Empty;
        string fromDate = string.Empty;
        string fFY = string.Empty;
        string fAY = string.Empty;
        string dateAmountPaid = string.Empty;
        string fDateOfDeposit = string.Empty;
        string fDateOnWhicTaxDeducted = string.Empty;
        string fDateOnWhichAmountPaid = string.Empty;

        /// <summary>
        /// Loads configuration XML files as DataTables; the Form 281 overload that maps state codes
        /// reads EnumConfig.xml through it.
        /// </summary>
        LoadConfigFiles loadConfigFiles = new LoadConfigFiles();

        /// <summary>
        /// Set only inside GetEnumConfigData's query, which uses Print objects as holders for an
        /// enum id and a column name.
        /// </summary>
        public string EnumID { get; set; }
        public string EnumColumn { get; set; }
        #endregion

        /// <summary>
        /// Builds every path from the given application folder and, unlike the parameterless
        /// constructor, points the shared pathTracesExe at that folder itself.
        /// </summary>
        public Print(string strApplicationPath)
        {
            strAppPath = strApplicationPath;
            reportViwerExePath = strAppPath + "\\" + strReportExeName;
            pathTracesExe = strApplicationPath;
            pathDataSourceXml = strAppPath + "\\Reports\\Xml\\Temp";
            pathToSavePdf = strAppPath + "\\Reports";
            pathReportDesignerXml = strAppPath + "\\Reports\\Xml";
        }

        /// <summary>
        /// Uses the process's current directory as the application folder and points the shared
        /// pathTracesExe at its Reports\Exe subfolder. GetEnumConfigData runs this constructor
        /// inside a query, so calling that method resets the shared path as well.
        /// </summary>
        public Print() 
        {
            strAppPath = Directory.GetCurrentDirectory();
            reportViwerExePath = strAppPath + "\\" + strReportExeName;
            pathTracesExe = strAppPath + @"\Reports\Exe";
            pathDataSourceXml = strAppPath + "\\Reports\\Xml\\Temp";
            pathToSavePdf = strAppPath + "\\Reports";
            pathReportDesignerXml = strAppPath + "\\Reports\\Xml";
            
        }

        #region GenerateReportForm24Q
        /// <summary>
        /// Produces one merged Form 16 PDF per PAN. The jar extracts Part A PDFs and a text file
        /// from the zip into the _PartA folder, optional first pages come from the SP lines of that
        /// text, Part B is drawn from tables 2 and 0, Form 12BA from tables 3, 0 and 2, and
        /// MergePDFMoreThanOne joins them into _Form16. Returns false, with strErrorMessage set,
        /// when a required argument is empty, the jar left no temp folder or text file, or the text
        /// has fewer than two lines; other exceptions are logged and reported the same way.
        /// </summary>
        public bool GeneratingForm16(DataSet dsFinalWithData, string zipfilePath, string tanNo
                                          , string financialYear, bool isFirstPageCheckboxTick,bool isPartBchechboxTick, bool isForm12BAchechboxTick
                                          , string strproductName, string strSelectedFormNo
                                          , string strSelectedQuarter, string strExcelfilePath, string isPreViewRequired
                                           , string strTRACESJARName, string strMergeUtility, string strQuarter, string strDatetoBeDisplayed
                                          , out string strErrorMessage)
        {
            #region AddedColumnToDisplayPaymentDatein16A
            // This step runs before the try block: every row of table 2 gets the caller's display
            // date before any merge, so the Part B and 12BA data files carry it. Columns.Add
            // throws when the column already exists, and that exception reaches the caller.
            dsFinalWithData.Tables[2].Columns.Add("DateToBeDisplayed", typeof(string));
            for (int cntConttestStatus = 0; cntConttestStatus < dsFinalWithData.Tables[2].Rows.Count; cntConttestStatus++)
                dsFinalWithData.Tables[2].Rows[cntConttestStatus]["DateToBeDisplayed"] = strDatetoBeDisplayed;
            #endregion
            bool isValid = false;
            strErrorMessage = "";

            // Design files for the first page, Part B and Form 12BA. Each is passed to
            // ChangingConnectionStringInXml as a single file with an empty filter, not as a search
            // pattern.
            string pathForm16XmlStructure = @strAppPath + @"\Reports\XmlFile\Form16A.xml";
            string pathForm16BXmlStructure = @strAppPath + @"\Reports\XmlFile\Form16B.xml";
            string pathForm12BAXmlStructure = @strAppPath + @"\Reports\XmlFile\Form12BA.xml";
            string pathToShowFirstPagePdfFile = @strAppPath + @"\Reports\Form16\XmlFile";
            string pathToTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp\";
            pathTracesExe = strAppPath;
            // Outputs go under APP\TAN_FY. For example, TAN ABCD12345E and year 2013-14 give the
            // folder ABCD12345E_2013-14, with subfolders ending in _PartA, _PartFirst, _PartB,
            // _Form12BA and _Form16.
            ReportDir = strAppPath + "\\" + tanNo + "_" + financialYear;
            string pathTracesForm16APdfFile = ReportDir + "\\" + tanNo + "_" + financialYear + "_PartA";
            string path_partb_26Q = ReportDir + "\\" + tanNo + "_" + financialYear + "_PartFirst";
            String pathToShowFinalReturnPdfFile = ReportDir + "\\" + tanNo + "_" + financialYear + "_PartB";
            String pathToShowForm12BApdfFile = ReportDir + "\\" + tanNo + "_" + financialYear + "_Form12BA";
            String pathToShowForm16pdfFile = ReportDir + "\\" + tanNo + "_" + financialYear + "_Form16"; ;
            String pathDataSourceXmlForTemp = null;
            String newpathReportDesignerXml = null;
            try
            {
                if (string.IsNullOrEmpty(zipfilePath) || string.IsNullOrEmpty(tanNo) || string.IsNullOrEmpty(financialYear))
                    throw new ApplicationException("Fields are Empty");

                // CreateFolder deletes and recreates, so a second run for the same TAN and year
                // discards the PDFs an earlier run left in these folders.
                CreateFolder(ReportDir);
                CreateFolder(pathTracesForm16APdfFile);
                if (isFirstPageCheckboxTick)
                {
                    CreateFolder(path_partb_26Q);
                }
                // The TAN is passed as the password argument of the jar. The code below looks for
                // the jar's temp subfolder before it reads the returned status.
                isValid = GenerateTracesForm(pathTracesExe, pathTracesForm16APdfFile, zipfilePath, tanNo, strTRACESJARName, out strErrorMessage);
                if (strErrorMessage != "")
                {
                    MessageBox.Show(strErrorMessage, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }

                // A missing temp subfolder is reported as a bad zip and ends the run before any
                // report is drawn, even when the jar returned true.
                if (!Directory.Exists(pathTracesForm16APdfFile + "\\temp"))
                {
                    isValid = false;

                    strErrorMessage = "Select valid ZIP File.";

                    return isValid;
                }

                string[] parmeters = null;

                if (isValid)
                {
                    // Only the first .txt file listed is read; GetFiles documents no ordering, so
                    // with several text files the file system decides which one is first.
                    txtFileName = Directory.GetFiles(pathTracesForm16APdfFile + "\\temp", "*.txt");
                    if (txtFileName.Length > 0)
                    {
                        FileName = txtFileName[0];
                    }
                    else
                    {

                        isValid = false;

                        strErrorMessage = "Select valid ZIP File.";

                        return isValid;
                    }

                    // Lines are split on the newline character only, so each entry may keep a
                    // trailing carriage return. A file with no line break yields one entry and
                    // gets the password message below.
                    parmeters = ReadTextFileData(FileName);                    

                    if (parmeters.Length< 2)
                    {
                        isValid = false;

                        strErrorMessage = "Password is not matching with the selected Traces file.";

                        return isValid;
                    }
                    // The header is rejected only for a wrong field count. A year or quarter that
                    // differs from the selection shows an information dialog, but the result stays
                    // true.
                    isValid = FileValidation_Form16(parmeters, financialYear,strQuarter, out strErrorMessage);
                }

                if (isValid)
                {
                    // Every line passes through CreateFirstPageReport. The FH line refreshes the
                    // cached header, and each SP line yields a PAN_Data.xml file and a first page
                    // in _PartFirst. Unlike GeneratingTracesForm16A, a PAN that repeats is drawn
                    // again and overwrites the same data file.
                    if (isFirstPageCheckboxTick)
                    {
                        foreach (string txtFileDataLine in parmeters)
                        {
                            string txtLineData = txtFileDataLine;
                            isValid = CreateFirstPageReport(txtLineData, out reportData);
                            if (isValid)
                            {
                                // Each dictionary key becomes a child element of one DataItem
                                // root, so every key must be a valid XML element name.
                                XElement xmlElements = new XElement("DataItem",
                                            from kvp in reportData
                                            select new XElement(kvp.Key, kvp.Value)
                                            );
                                // The file name comes from the deductee PAN, and XElement.Save
                                // does not create folders, so the XmlTemp folder must already
                                // exist at this point.
                                xmlElements.Save(pathToTemp + reportData["DeducteePan"].ToString() + "_Data.xml");
                                pathDataSourceXmlForTemp = pathToTemp + reportData["DeducteePan"].ToString() + "_Data.xml";

                                // Saves a _Design.xml copy of Form16A.xml next to the data file,
                                // with its connection strings pointing at that file; ViewReport
                                // then renders it and waits for the viewer to exit before the next
                                // line is handled.
                                ChangingConnectionStringInXml(pathDataSourceXmlForTemp, pathForm16XmlStructure, out newpathReportDesignerXml, "");
                                ViewReport(reportViwerExePath, pathDataSourceXmlForTemp, path_partb_26Q, newpathReportDesignerXml, isPreViewRequired);
                            }
                        }
                    }

                    CreateFolder(pathToShowFinalReturnPdfFile);

                    // Adds the selected year to row 0 of table 0 before the merge, so every Part B
                    // row inherits it through MergeTables. Only row 0 is set.
                    dsFinalWithData.Tables[0].Columns.Add("FinancialYear");
                    dsFinalWithData.Tables[0].Rows[0]["FinancialYear"] = financialYear;

                    // Part B: table 2 is merged with table 0 without a key, so each row of table 2
                    // receives table 0's columns. One data file per row is named after the value
                    // in column index 1. The return value is not kept.
                    CreateXmlandReport(dsFinalWithData, "", 2, 0, pathForm16BXmlStructure, pathToShowFinalReturnPdfFile, 1, isPreViewRequired);

                    CreateFolder(pathToShowForm12BApdfFile);
                    CreateFolder(pathToShowForm16pdfFile);

                    // Form 12BA: table 3 is merged with table 0. Because the output path contains
                    // Form12BA, CreateXmlandReport also joins table 2 on the first column and adds
                    // per-row tax totals taken from table 1.
                    isValid = CreateXmlandReport(dsFinalWithData, "", 3, 0, pathForm12BAXmlStructure, pathToShowForm12BApdfFile, 1, isPreViewRequired);

                    // The final result comes from the merge step: true when _PartA holds at least
                    // one PDF. The merge processes are started without waiting, so _Form16 PDFs
                    // may still be written after this method returns.
                    isValid = MergePDFMoreThanOne(strMergeUtility, pathTracesForm16APdfFile, path_partb_26Q, pathToShowFinalReturnPdfFile, pathToShowForm12BApdfFile, pathToShowForm16pdfFile);
                  
                }
            }
            catch (Exception ex)
            {
                // The log entry joins the exception text with the declaring type and method name;
                // the caller gets the message in strErrorMessage and a false result.
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                strErrorMessage = ex.Message;
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Copies into finalPath, for each name and each priority folder, the first PDF whose file
        /// name contains that name. Folders are visited in list order, and File.Copy here never
        /// overwrites, so a file already copied from an earlier folder makes the later copy throw.
        /// That exception is logged and the search moves on to the next candidate, so the earliest
        /// folder wins. Matching is by substring, so the name ABC also matches XABCY.pdf.
        /// </summary>
        private void GetReportinaCommonFolder(string finalPath, List<string> listOfFileNames, List<string> pathOFPriorityFolders)
        {
            for (int folderIndex = 0; folderIndex < pathOFPriorityFolders.Count; folderIndex++)
            {
                // The wildcard match is case-insensitive on Windows file systems, so .pdf and .PDF
                // files are both listed.
                string[] pdfFiles = Directory.GetFiles(pathOFPriorityFolders[folderIndex], "*.Pdf");

                foreach (string fileName in listOfFileNames)
                {
                    for (int fileIndex = 0; fileIndex < pdfFiles.Length; fileIndex++)
                    {
                        string pdfName = pdfFiles[fileIndex].Split('\\').Last();
                        if (pdfName.Contains(fileName))
                        {
                            try
                            {
                                // The break leaves only the file loop for the current name, so
                                // each folder contributes at most one successful copy per name.
                                File.Copy(pdfFiles[fileIndex], finalPath + "\\" + pdfName, false);
                                break;
                            }
                            catch (Exception ex)
                            {
                                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds Form 16A output for one quarter under APP\TAN_FY\QUARTER. The jar extracts the
        /// Part A PDFs into _16A. When the first-page option is set, one first page is drawn per
        /// distinct deductee PAN into _FirstPage, and MergePDF joins each pair into _Final16A.
        /// Without the option, the result is the jar's status, and only the _16A folder is filled.
        /// </summary>
        public bool GeneratingTracesForm16A(string zipfilePath, string tanNo, string financialYear, bool isFirstPageCheckboxTick, string isPreViewRequired
                                          , string strTRACESJARName, string strMergeUtility, string strQuarter, out string strErrorMessage)
        {
            bool isValid = false;
            string[] parmeters = null;
            strErrorMessage = "";

            string pathForm16AXmlStructure = @strAppPath + @"\Reports\XmlFile\Form16A.xml";
            // With TAN ABCD12345E, year 2013-14 and quarter Q2, the base folder is
            // APP\ABCD12345E_2013-14\Q2. Only that quarter's folder is recreated, so folders of
            // other quarters under the same TAN and year are kept.
            string pathQuarterDir = strAppPath + "\\" + tanNo + "_" + financialYear + "\\" + strQuarter;
            string pathTracesForm16APdfFile = pathQuarterDir + "\\" + tanNo + "_" + financialYear + "_16A";
            string pathFirstPagePdfFile = pathQuarterDir + "\\" + tanNo + "_" + financialYear + "_FirstPage";
            string pathFinal16APdfFile = pathQuarterDir + "\\" + tanNo + "_" + financialYear + "_Final16A";
            string pathToTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp\";
            String pathDataSourceXmlForTemp = null;
            String newpathReportDesignerXml = null;
            try
            {
                if (string.IsNullOrEmpty(zipfilePath) || string.IsNullOrEmpty(tanNo) || string.IsNullOrEmpty(financialYear))
                    throw new ApplicationException("Fields are Empty");

                CreateFolder(pathQuarterDir);
                CreateFolder(pathTracesForm16APdfFile);
                // These folders exist only with the first-page option, since MergePDF later lists
                // the PDFs in both of them.
                if (isFirstPageCheckboxTick)
                {
                    CreateFolder(pathFirstPagePdfFile);
                    CreateFolder(pathFinal16APdfFile);
                }
                // The jar folder is the shared pathTracesExe, which this method does not reset,
                // unlike GeneratingForm16; its value comes from whichever constructor or method
                // set it last.
                isValid = GenerateTracesForm(pathTracesExe, pathTracesForm16APdfFile, zipfilePath, tanNo, strTRACESJARName, out strErrorMessage);
                if (strErrorMessage != "")
                {
                    MessageBox.Show(strErrorMessage, "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The temp subfolder is checked even without the first-page option, so a zip that
                // leaves no temp folder fails the whole call.
                if (!Directory.Exists(pathTracesForm16APdfFile + "\\temp"))
                {
                    isValid = false;

                    strErrorMessage = "Select valid ZIP File.";

                    return isValid;
                }

                if (isValid)
                {
                    if (isFirstPageCheckboxTick)
                    {
                        txtFileName = Directory.GetFiles(pathTracesForm16APdfFile + "\\temp", "*.txt");
                        if (txtFileName.Length > 0)
                        {
                            FileName = txtFileName[0];
                        }
                        else
                        {
                            isValid = false;

                            strErrorMessage = "Select valid ZIP File.";

                            return isValid;
                        }

                        parmeters = ReadTextFileData(FileName);

                        if (parmeters.Length < 2)
                        {
                            isValid = false;

                            strErrorMessage = "Password is not matching with the selected Traces file.";

                            return isValid;
                        }
                        isValid = FileValidation_Form16(parmeters, financialYear, strQuarter, out strErrorMessage);
                    }
                }

                if (isValid)
                {
                    if (isFirstPageCheckboxTick)
                    {
                        // PANs already drawn in this call. An SP line whose PAN is already listed
                        // is skipped, so a deductee with several SP lines gets a single first
                        // page, built from the first such line.
                        DataTable dtProcessedPan = new DataTable();
                        dtProcessedPan.Clear();
                        dtProcessedPan.Columns.Add("DeducteePan", typeof(string));

                        foreach (string txtLineData in parmeters)
                        {
                            isValid = CreateFirstPageReport(txtLineData, out reportData);
                            // FH lines and any other non-SP lines produce an empty dictionary and
                            // are passed over here.
                            if (reportData.Count != 0)
                            {
                                // The query is deferred, so both Count calls rescan
                                // dtProcessedPan; no row is added between them, so they give the
                                // same answer.
                                var processedRows = dtProcessedPan.AsEnumerable().Where(dtRow => dtRow.Field<string>("DeducteePan") == reportData["DeducteePan"].ToString());

                                if (processedRows.Count() == 0)
                                {
                                    if (isValid)
                                    {
                                        XElement xmlElements = new XElement("DataItem",
                                                    from kvp in reportData
                                                    select new XElement(kvp.Key, kvp.Value)
                                                    );
                                        xmlElements.Save(pathToTemp + reportData["DeducteePan"].ToString() + "_Data.xml");
                                        pathDataSourceXmlForTemp = pathToTemp + reportData["DeducteePan"].ToString() + "_Data.xml";

                                        ChangingConnectionStringInXml(pathDataSourceXmlForTemp, pathForm16AXmlStructure, out newpathReportDesignerXml, "");
                                        ViewReport(reportViwerExePath, pathDataSourceXmlForTemp, pathFirstPagePdfFile, newpathReportDesignerXml, isPreViewRequired);
                                    }
                                }

                                // CreateFirstPageReport returns true exactly when it fills the
                                // dictionary, so every new PAN is both drawn and recorded.
                                if (reportData.Count != 0 && processedRows.Count() == 0)
                                {
                                    dtProcessedPan.Rows.Add(new object[] { reportData["DeducteePan"].ToString() });
                                }
                            }
                        }

                        // The result comes from MergePDF: false when either folder holds no PDF or
                        // no first page matched any 16A file.
                        isValid = MergePDF(pathFinal16APdfFile, pathFirstPagePdfFile, pathTracesForm16APdfFile, strMergeUtility);
                    }
                }
            }
            catch (Exception ex)
            {
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                strErrorMessage = ex.Message;
                isValid = false;
            }
            return isValid;
        }

        
        /// <summary>
        /// Recursively deletes an existing folder before recreating it, so each call leaves an
        /// empty folder. Callers that must keep existing contents test Directory.Exists first, as
        /// the XmlTemp checks do. The delete throws if a file inside is locked or in use.
        /// </summary>
        public void CreateFolder(string folderpath)
        {
            if (Directory.Exists(folderpath))
                Directory.Delete(folderpath, true);
            Directory.CreateDirectory(folderpath);
        }
        #endregion

        #region Form27D
        /// <summary>
        /// Renders one Form 27D data file covering all certificates. Tables 1 and 0 are merged,
        /// table 2 is joined on ChallanDetailRecordNumber, and each row gets a hyphenated AY, its
        /// quarter's from and to dates, and its certificate's total tax in words. Exceptions are
        /// logged and give false.
        /// </summary>
        public bool GeneratingForm27DReport(DataSet dsFinalWithData, string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                     , string strSelectedQuarter, string isPreViewRequired)
        {
            bool isValid = false;
            string toDate = string.Empty;
            string fromDate = string.Empty;
            string assessmentYear = string.Empty;
            string reportDesignerXmlPath = string.Empty;
            DataTable dtWithTableMarge = new DataTable();

            List<string> assessmentYears;
            List<string> financialYears;
            List<string> periods;
            List<string> certificateNumbers = new List<string>();
            string challanRecordNumberColumn = "ChallanDetailRecordNumber";
            string pathToShowForm27DPdf = @strAppPath + @"\Reports\Form27D";
            string pathToTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";

            try
            {
                // Deletes and recreates Reports\Form27D, removing the 27D PDFs of earlier runs.
                CreateFolder(pathToShowForm27DPdf);
                // Rows come from the first argument of MergeTables. Table 1 rows receive table 0's
                // columns without a key, taking the last row of table 0 when it has several. Table
                // 2 rows then receive the columns of the merged row with the same challan record
                // number, the last match winning.
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[1], dsFinalWithData.Tables[0], "");
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dtWithTableMarge, challanRecordNumberColumn);
                dtWithTableMarge.Columns.Add("TotalAmmountInWords");
                dtWithTableMarge.Columns.Add("FromDate", typeof(string));
                dtWithTableMarge.Columns.Add("ToDate", typeof(string));

                // The columns are copied to lists first because the loop rewrites AY in place;
                // index i of each list matches row i of the table.
                assessmentYears = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                financialYears = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("FY")).ToList();
                periods = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("Period")).ToList();

                for (int i = 0; i < assessmentYears.Count; i++)
                {
                    assessmentYear = assessmentYears[i].ToString();
                    // AY needs at least six characters, for example 201415 becomes 2014-15; a
                    // shorter value throws and the method returns false.
                    dtWithTableMarge.Rows[i]["AY"] = assessmentYear.Substring(0, 4) + "-" + assessmentYear.Substring(4, 2);
                    // FY is passed unformatted, and only its leading digits are read. For example,
                    // Q4 with 201314 gives 01/01/2014 to 31/03/2014.
                    FindToAndFromDateFromQuater(periods[i], financialYears[i], out toDate, out fromDate);
                    dtWithTableMarge.Rows[i]["FromDate"] = fromDate;
                    dtWithTableMarge.Rows[i]["ToDate"] = toDate;
                }

                // A collectee row without a certificate number is a certificate of its own.
                Func<DataRow, string> certificateOf = r => r["CertificateNo"].ToString() != "" ? r["CertificateNo"].ToString() : r["ChallanDetailRecordNumber"] + "/" + r["DeducteeRecordNo"];
                // Totals TotalTaxDeposited per certificate key. Rows of one certificate holding
                // 1000.75 and 499.25 total 1500, which later becomes One Thousand Five Hundred. A
                // null amount counts as zero, while any other non-numeric text throws.
                var result = from b in dtWithTableMarge.AsEnumerable()
                             group b by certificateOf(b) into g
                             select new
                             {
                                 TotalTaxDeducted = g.Sum(item => Convert.ToDouble(item.Field<string>("TotalTaxDeposited"))).ToString(),
                                 CertificateNo = g.Key
                             };

                if (result.Count() > 1 || result != null)
                {
                    // Certificate keys come out in order of their first appearance in the merged
                    // table.
                    certificateNumbers = result.Select(s => s.CertificateNo).ToList();

                    
                    for (int i = 0; i < certificateNumbers.Count; i++)
                    {
                        // Only the text before the decimal point is spelled out, so the fraction
                        // is dropped: a total of 1500.5 is written as 1500. The grouping query
                        // runs again for every certificate looked up here.
                        string InWords = NumbersToWords(Convert.ToInt64(result.Where(s => s.CertificateNo == certificateNumbers[i]).Select(s => s.TotalTaxDeducted).FirstOrDefault().Split('.').First()));

                        for (int j = 0; j < dtWithTableMarge.Rows.Count; j++)
                        {
                            // Rows are matched with the same key function used for grouping, so
                            // rows without a certificate number find their challan-and-deductee
                            // key again.
                            if (certificateOf(dtWithTableMarge.Rows[j]) == certificateNumbers[i])
                            {

                                dtWithTableMarge.Rows[j]["TotalAmmountInWords"] = InWords.ToString();

                            }
                        }
                    }
                }       
                // All 27D rows go into one data file. Every design file matching *_27D.xml in
                // Reports\XmlFile is pointed at it, and the file processed last is the one saved
                // as Form27D_Design.xml and rendered.
                pathDataSourceXml = Path.Combine(pathToTemp, "Form27D_Data.xml");
                dtWithTableMarge.WriteXml(pathDataSourceXml);
                ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*_27D.xml");
                ViewReport(reportViwerExePath, pathDataSourceXml, pathToShowForm27DPdf, reportDesignerXmlPath, isPreViewRequired);
                isValid = true;
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                isValid = false;
            }
            return isValid;
        }

        #endregion


        #region "TracesForm1612BA"
        /// <summary>
        /// Produces per-employee Form 16 and 12BA reports in APP\Form16_TAN_YEAR, which is
        /// recreated empty; the TAN comes from the Deductor table. The year and assessment year are
        /// added to row 0 of table 0 and the print date to every row of table 2, then
        /// CreateXmlandReportForm1612BA runs starting from table 1. The TAN lookup runs before the
        /// try block, so a missing Deductor table or row throws to the caller; the output path is
        /// returned even when generation fails.
        /// </summary>
        public bool GeneratingTracesForm1612BA(DataSet dsFinalWithData, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                    , string strSelectedQuarter, string strAssessmentYear, string isPreViewRequired, string strprintDate, out string pathTracesForm1612BA)
        {
            
            bool isValid = false;
            tanNo = dsFinalWithData.Tables["Deductor"].Rows[0]["TaxAccountNumber"].ToString();
            pathTracesForm1612BA = @strAppPath + @"\Form16_" + tanNo + "_" + strSelectedYear;
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";

            try
            {
                CreateFolder(pathTracesForm1612BA);

                #region AddColumns
                // Columns.Add throws when the column already exists, so a data set that already
                // went through this method or the estimate-slip variant fails here and returns
                // false.
                dsFinalWithData.Tables[0].Columns.Add("FinancialYear");
                dsFinalWithData.Tables[0].Rows[0]["FinancialYear"] = strSelectedYear;

                dsFinalWithData.Tables[0].Columns.Add("AssessmentYear");
                dsFinalWithData.Tables[0].Rows[0]["AssessmentYear"] = strAssessmentYear;

                dsFinalWithData.Tables[2].Columns.Add("DateToBeDisplayed", typeof(string));

                for (int cntConttestStatus = 0; cntConttestStatus < dsFinalWithData.Tables[2].Rows.Count; cntConttestStatus++)
                    dsFinalWithData.Tables[2].Rows[cntConttestStatus]["DateToBeDisplayed"] = strprintDate;
                #endregion
                isValid = CreateXmlandReportForm1612BA(dsFinalWithData, "", 1, 0, pathReportDesignerXml, pathTracesForm1612BA, 1, isPreViewRequired);
            }
            catch (Exception ex)
            {
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                isValid = false;
            }
            return isValid;
        }

        #endregion "TracesForm1612BA"


        #region "TracesForm1612BA Estimate Slip"
        /// <summary>
        /// Same preparation as GeneratingTracesForm1612BA, but output goes to
        /// TDSEstimationSlip_TAN_YEAR, and the selected month name is passed on to spread the
        /// remaining tax over the months left.
        /// </summary>
        public bool GeneratingTracesForm1612BA_EstSlip(DataSet dsFinalWithData, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                    , string strSelectedQuarter, string strAssessmentYear, string isPreViewRequired, string strprintDate, string strSelectedMonth, out string pathTracesForm1612BA)
        {

            bool isValid = false;
            tanNo = dsFinalWithData.Tables["Deductor"].Rows[0]["TaxAccountNumber"].ToString();
            pathTracesForm1612BA = @strAppPath + @"\TDSEstimationSlip_" + tanNo + "_" + strSelectedYear;
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";

            try
            {
                CreateFolder(pathTracesForm1612BA);

                #region AddColumns
                dsFinalWithData.Tables[0].Columns.Add("FinancialYear");
                dsFinalWithData.Tables[0].Rows[0]["FinancialYear"] = strSelectedYear;

                dsFinalWithData.Tables[0].Columns.Add("AssessmentYear");
                dsFinalWithData.Tables[0].Rows[0]["AssessmentYear"] = strAssessmentYear;

                dsFinalWithData.Tables[2].Columns.Add("DateToBeDisplayed", typeof(string));

                for (int cntConttestStatus = 0; cntConttestStatus < dsFinalWithData.Tables[2].Rows.Count; cntConttestStatus++)
                    dsFinalWithData.Tables[2].Rows[cntConttestStatus]["DateToBeDisplayed"] = strprintDate;
                #endregion
                // The first-page and merge steps of the other Form 16 paths do not take part here;
                // each employee becomes one data file and one viewer run.
                isValid = CreateXmlandReportForm1612BA_EstSlip(dsFinalWithData, "", 1, 0, pathReportDesignerXml, pathTracesForm1612BA, 1, isPreViewRequired, strSelectedMonth);
            }
            catch (Exception ex)
            {
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                isValid = false;
            }
            return isValid;
        }

        #endregion "TracesForm1612BA Estimate Slip"



        /// <summary>
        /// Maps a quarter code and a financial year to dd/MM/yyyy bounds. Q1 to Q3 use the first
        /// four characters as the year, so Q2 with 2013-14 gives 01/07/2013 to 30/09/2013. Q4
        /// builds the next calendar year, so 2013-14 gives 01/01/2014 to 31/03/2014. Any other code
        /// leaves both outputs empty. Note the out order: toDate comes before fromDate.
        /// </summary>
        public void FindToAndFromDateFromQuater(string Quater, string finYear, out string toDate, out string fromDate)
        {
            toDate = string.Empty;
            fromDate = string.Empty;

            if (Quater == "Q1")
            {
                fromDate = "01/04/" + finYear.Substring(0, 4);
                toDate = "30/06/" + finYear.Substring(0, 4);
            }
            else if (Quater == "Q2")
            {
                fromDate = "01/07/" + finYear.Substring(0, 4);
                toDate = "30/09/" + finYear.Substring(0, 4);
            }
            else if (Quater == "Q3")
            {
                fromDate = "01/10/" + finYear.Substring(0, 4);
                toDate = "31/12/" + finYear.Substring(0, 4);
            }
            else if (Quater == "Q4")
            {
                // Characters 2-3 are taken as the short year, increased by one and padded to two
                // digits, then put after characters 0-1; for example 2009 gives 10, making the
                // year 2010.
                int yearSuffix = Convert.ToInt32(finYear.Substring(2, 2));
                yearSuffix++;
                fromDate = "01/01/" + finYear.Substring(0, 2) + yearSuffix.ToString("00");
                toDate = "31/03/" + finYear.Substring(0, 2) + yearSuffix.ToString("00");
            }
        }

        #region Form26Q
        /// <summary>
        /// Renders the statement for the given form number, or its annexure. GetEnumConfigData maps
        /// enum codes and dates, table 2 is joined to table 1 on BatchNumber, and each row gets
        /// formatted years, quarter bounds and a Month-year label for the quarter end. The annexure
        /// variant adds TotalOLTAS and joins table 3 on ChallanDetailRecordNumber.
        /// </summary>
        public bool GeneratingForm26QReport(DataSet dsFinalWithData, string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                      , string strSelectedQuarter,bool isAnnexureRequred, string isPreViewRequired)
        {
            bool isValid = true;
          
            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string pathToSavePdfFile = @strAppPath + @"\Reports\Form" + strSelectedFormNo;
            DataTable dtWithTableMarge = new DataTable();
            DataTable dtWithTableMarge_Annex = new DataTable();
            string reportDesignerXmlPath = string.Empty;
            string XMLForm26Q = "12-13";
            int yearToSelectSpecificVersionOfDesign;
            // Takes the two characters after the hyphen of the selected year, so 2013-14 gives 14.
            // A value above 13 picks the plain design pattern, and 13 or below picks the one
            // containing 12-13. This runs outside the try block, so a year shorter than seven
            // characters, or with non-digits there, throws to the caller.
            yearToSelectSpecificVersionOfDesign = Convert.ToInt32(strSelectedYear.Substring(5, 2));
           
            // XmlTemp is created only when it is missing, because CreateFolder would otherwise
            // delete everything already in it.
            if (!Directory.Exists(pathXmlTemp))
            {
                CreateFolder(pathXmlTemp);
            }

            try
            {
                // Returns the same data set object after reformatting date columns and expanding
                // enum codes in place.
                dsFinalWithData = GetEnumConfigData(dsFinalWithData, strSelectedFormNo, strproductName, strSelectedYear);

                CreateFolder(pathToSavePdfFile);

                // Rows come from table 2, each receiving table 1's columns for the same
                // BatchNumber.
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dsFinalWithData.Tables[1], "BatchNumber");

                dtWithTableMarge.Columns.Add("FromDate");
                dtWithTableMarge.Columns.Add("ToDate");
                dtWithTableMarge.Columns.Add("QuarterEndedYear");
                listAssesmentYear = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                listFinYear = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("FY")).ToList();
                listQuarter = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("Period")).ToList();

                for (int i = 0; i < listAssesmentYear.Count; i++)
                {
                    // AY and FY become yyyy-yy and the quarter bounds come from the raw FY; an
                    // empty input leaves its outputs empty.
                    GetFormatedDate(listAssesmentYear[i], listFinYear[i], listQuarter[i], out fAY, out fFY, out toDate, out fromDate);

                    dtWithTableMarge.Rows[i]["AY"] = fAY;
                    dtWithTableMarge.Rows[i]["FY"] = fFY;
                    dtWithTableMarge.Rows[i]["FromDate"] = fromDate;
                    dtWithTableMarge.Rows[i]["ToDate"] = toDate;
                    // The quarter-end label uses the start year of FY for Q1 to Q3, so FY 2013-14
                    // with Q2 gives September-2013. Q4 uses the first part of AY, so AY 2014-15
                    // gives March-2014. Unknown periods leave the column empty.
                    string[] FinYear = fFY.Split('-');
                    if (listQuarter[i].ToString() == "Q1")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "June-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q2")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "September-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q3")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "December-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q4")
                    {
                        string[] AssmntYear = fAY.Split('-');
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "March-" + AssmntYear[0].ToString();
                    }

                }
                if (!isAnnexureRequred)
                {
                    // The table name becomes the row element name in the written XML and part of
                    // the data file name, for example Form26QData_Data.xml for form 26Q.
                    dtWithTableMarge.TableName = "Form" + strSelectedFormNo + "Data";

                    pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge.TableName + "_Data.xml";
                    dtWithTableMarge.WriteXml(pathDataSourceXml);
                    if (yearToSelectSpecificVersionOfDesign > 13)
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*" + strSelectedFormNo + ".xml");
                    }
                    else
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*" + strSelectedFormNo + XMLForm26Q + ".xml");
                    }
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                }
                else
                {
                    // An expression column that mirrors TotalTaxDeposited, so the annexure data
                    // carries the challan total under the name TotalOLTAS as well.
                    dtWithTableMarge.Columns.Add("TotalOLTAS", typeof(string), "TotalTaxDeposited");
                    // Rows now come from table 3, each receiving the merged challan row with the
                    // same ChallanDetailRecordNumber.
                    dtWithTableMarge_Annex = MergeTables(dsFinalWithData.Tables[3], dtWithTableMarge, "ChallanDetailRecordNumber");
                    dtWithTableMarge_Annex.TableName = "Form" + strSelectedFormNo + "AnnexData";
                    pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge_Annex.TableName + "_Data.xml";
                    dtWithTableMarge_Annex.WriteXml(pathDataSourceXml);
                    if (yearToSelectSpecificVersionOfDesign > 13)
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*" + strSelectedFormNo + "*Annexure.xml");
                    }
                    else
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*" + strSelectedFormNo + XMLForm26Q + "*Annexure.xml");
                    }

                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                }
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                isValid = false;
            }
            return isValid;
        }
        #endregion

        #region Gernerate TDS Statement
        /// <summary>
        /// Renders the Form 16A summary or the annexure for the selected form. Tables 1 and 0 are
        /// joined on BatchNumber, then table 2 on BatchNumber, and each row gets formatted years,
        /// quarter bounds and an amount in words. The summary design is found with *16A26Q.xml
        /// whatever the year; the annexure joins table 3 and picks its design by year, like
        /// GeneratingForm26QReport.
        /// </summary>
        public bool GeneratingTdsStatementReport(DataSet dsFinalWithData, string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                     , string strSelectedQuarter, bool isAnnexureRequred, string isPreViewRequired)
        {
            bool isValid = true;
            string strXmlFilePath = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string strTDSSummaryPath = @strAppPath + @"\Reports\" + strSelectedFormNo;
            DataTable dtTableMerge = new DataTable();
            var dtTableAnnexureMerge = new DataTable();
            string strReportNameAnnex = string.Empty;
            string XMLForm16A26Q = "12-13";
            int yearToSelectSpecificVersionOfDesign;

            yearToSelectSpecificVersionOfDesign = Convert.ToInt32(strSelectedYear.Substring(5, 2));
           
            if (!Directory.Exists(strXmlFilePath))
            {
                CreateFolder(strXmlFilePath);
            }

            try
            {
                dsFinalWithData = GetEnumConfigData(dsFinalWithData, strSelectedFormNo, strproductName, strSelectedYear);

                // Recreated empty, so the PDFs of an earlier run for the same form are removed.
                CreateFolder(strTDSSummaryPath);

                // Table 1 rows receive table 0's columns by BatchNumber; table 2 rows then receive
                // that result's columns by BatchNumber.
                dtTableMerge = MergeTables(dsFinalWithData.Tables[1], dsFinalWithData.Tables[0], "BatchNumber");
                dtTableMerge = MergeTables(dsFinalWithData.Tables[2], dtTableMerge, "BatchNumber");
                dtTableMerge.Columns.Add("FromDate", typeof(string));
                dtTableMerge.Columns.Add("ToDate", typeof(string));
                dtTableMerge.Columns.Add("AmountTotalInWords");
                listAssesmentYear = dtTableMerge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                listFinYear = dtTableMerge.AsEnumerable().Select(s => s.Field<string>("FY")).ToList();
                listQuarter = dtTableMerge.AsEnumerable().Select(s => s.Field<string>("Period")).ToList();

                // One total per distinct challan number, in order of first appearance. The loop
                // below gives row i the total at position i, so rows and challan totals are paired
                // by position, not by challan number.
                List<double> dtResult = dtTableMerge.AsEnumerable().GroupBy(s => s.Field<string>("ChallanDetailRecordNumber")).Select(x => x.Sum(i => Convert.ToDouble(i.Field<string>("TotalTaxDeposited")))).ToList();

                for (int i = 0; i < listAssesmentYear.Count; i++)
                {

                    GetFormatedDate(listAssesmentYear[i], listFinYear[i], listQuarter[i], out fAY, out fFY, out toDate, out fromDate);

                    dtTableMerge.Rows[i]["AY"] = fAY;
                    dtTableMerge.Rows[i]["FY"] = fFY;
                    dtTableMerge.Rows[i]["FromDate"] = fromDate;
                    dtTableMerge.Rows[i]["ToDate"] = toDate;
                    // Convert.ToInt64 rounds the double to the nearest whole number, with halves
                    // going to the even number, so 1500.5 gives 1500 and 1501.5 gives 1502, unlike
                    // the text split used for Form 27D and 281.
                    dtTableMerge.Rows[i]["AmountTotalInWords"] = NumbersToWords(Convert.ToInt64(dtResult.ElementAt(i)));
                }
                if (!isAnnexureRequred)
                {
                    dtTableMerge.TableName = "Form16AData";
                    pathDataSourceXml = strXmlFilePath + "\\" + dtTableMerge.TableName + "_Data.xml";
                    dtTableMerge.WriteXml(pathDataSourceXml);
                    // The summary design filter does not depend on the selected year, unlike the
                    // annexure filter below.
                    ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out strReportNameAnnex, "*16A26Q.xml");
                    ViewReport(reportViwerExePath, pathDataSourceXml, strTDSSummaryPath, strReportNameAnnex, isPreViewRequired);
                }
                else
                {
                    dtTableAnnexureMerge = MergeTables(dsFinalWithData.Tables[3], dtTableMerge, "ChallanDetailRecordNumber");
                    dtTableAnnexureMerge.TableName = "Form" + strSelectedFormNo + "AnnexData";
                    pathDataSourceXml = strXmlFilePath + "\\" + dtTableAnnexureMerge.TableName + "_Data.xml";
                    dtTableAnnexureMerge.WriteXml(pathDataSourceXml);
                    if (yearToSelectSpecificVersionOfDesign > 13)
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out strReportNameAnnex, "*" + strSelectedFormNo + "*Annexure.xml");
                    }
                    else
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out strReportNameAnnex, "*" + strSelectedFormNo + XMLForm16A26Q + "*Annexure.xml");
                    }
                    ViewReport(reportViwerExePath, pathDataSourceXml, strTDSSummaryPath, strReportNameAnnex, isPreViewRequired);
                }
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                isValid = false;
            }
            return isValid;
        }
        #endregion

        #region Form27EQ
        /// <summary>
        /// Reads and validates the workbook itself through GetExcelDataFromCom1and2, then renders
        /// Form 27EQ from table 2 joined to table 1 on BatchNumber. When asked, it also renders the
        /// annexure from table 3 joined on ChallanDetailRecordNumber, after the main report. There
        /// is no try block, so exceptions after the Excel step reach the caller. A failed read or
        /// validation returns false without touching the output folder.
        /// </summary>
        public bool GeneratingForm27EQReport(string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear, string strSelectedQuarter,
                                                     bool isAnnexureRequred, string isPreViewRequired)
        {
            bool isValid = false;
            DataSet dsFinalWithData=null;
            DataTable dtWithTableMarge;
            DataTable dtWithTableMarge_Annex;

            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string pathToSavePdfFile = @strAppPath + @"\Reports\Form27EQ";
            string reportDesignerXmlPath = null;
            if (!Directory.Exists(pathXmlTemp))
            {
                CreateFolder(pathXmlTemp);
            }
            isValid = GetExcelDataFromCom1and2(out dsFinalWithData, strproductName, strSelectedYear, strSelectedFormNo, strSelectedQuarter, strExcelfilePath);
            if (isValid)
            {
                CreateFolder(pathToSavePdfFile);
              
                // Rows come from table 2, each receiving table 1's columns for the same
                // BatchNumber.
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dsFinalWithData.Tables[1], "BatchNumber");
                dtWithTableMarge.TableName = "Form27EQData";
                pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge.TableName + "_Data.xml";
                dtWithTableMarge.WriteXml(pathDataSourceXml);                    
                ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*27EQ.xml");
                ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                // Unlike Form 27Q, the annexure is rendered in addition to the main report, not
                // instead of it.
                if (isAnnexureRequred)
                {
                    dtWithTableMarge_Annex = MergeTables(dsFinalWithData.Tables[3], dtWithTableMarge, "ChallanDetailRecordNumber");
                    dtWithTableMarge_Annex.TableName = "Form27EQAnnexData";
                    pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge_Annex.TableName + "_Data.xml";
                    dtWithTableMarge_Annex.WriteXml(pathDataSourceXml);
                    ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*27EQAnnexure.xml");
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                }
            }
           
            return isValid;
        }
        #endregion

        #region Form28I
        /// <summary>
        /// Reads the workbook through GetExcelDataFromCom1and2 and merges table 1's columns onto
        /// every row of table 2 without a key. It hyphenates AY and, when there are two or more
        /// challans, adds the challan total in words, split into crore, lakh, thousand, hundred,
        /// tens and units columns. All rows go to Form281_Data.xml, rendered with the *_281.xml
        /// design.
        /// </summary>
        public bool GeneratingForm281Report(string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                     , string strSelectedQuarter, string isPreViewRequired)
        {
            bool isValid = false;
            DataSet dsFinalWithData = null;
            List<string> assessmentYears;
            List<string> challanNumbers = new List<string>();
            string pathToShowForm281Pdf = @strAppPath + @"\Reports\Form281";
            // Runs before the try block and before the workbook is read, so the Form281 output
            // folder is emptied even when reading fails.
            CreateFolder(pathToShowForm281Pdf);
            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            string pathToShowXmlTrue = null;
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            DataTable dtWithTableMarge;
            string assessmentYear;

            try
            {
                isValid = GetExcelDataFromCom1and2(out dsFinalWithData, strproductName, strSelectedYear, strSelectedFormNo, strSelectedQuarter, strExcelfilePath);

                if (isValid)
                {
                    // With no key column, every row of table 2 ends up with the values of table
                    // 1's last row.
                    dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dsFinalWithData.Tables[1], "");
                    assessmentYears = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                    for (int i = 0; i < assessmentYears.Count; i++)
                    {
                        assessmentYear = assessmentYears[i].ToString();
                        dtWithTableMarge.Rows[i]["AY"] = assessmentYear.Substring(0, 4) + "-" + assessmentYear.Substring(4, 2);
                    }

                    var result = from b in dtWithTableMarge.AsEnumerable()
                                 group b by b.Field<string>("ChallanDetailRecordNumber") into g
                                 select new
                                 {
                                     // Per challan, sums OLTAS_TDS, OLTAS_SC, OLTAS_CESS,
                                     // OLTAS_INT, OLTAS_OTH and Fee over its rows. A null value
                                     // counts as zero, while empty text throws. The Max over a
                                     // group keyed on that same column returns the key itself.
                                     TotalOLTAS = g.Sum(item => Convert.ToDouble(item.Field<string>("OLTAS_TDS")) + Convert.ToDouble(item.Field<string>("OLTAS_SC")) +
                                                                  Convert.ToDouble(item.Field<string>("OLTAS_CESS")) + Convert.ToDouble(item.Field<string>("OLTAS_INT")) + Convert.ToDouble(item.Field<string>("OLTAS_OTH")) + Convert.ToDouble(item.Field<string>("Fee"))).ToString(),
                                     challanDetailRecordNumber = g.Max(item => item.Field<string>("ChallanDetailRecordNumber")).ToString()
                                 };

                    // With only one challan group, the word columns are not added, and the data
                    // file is written without them.
                    if (result.Count() > 1)
                    {
                        // Seven columns are added in this order, so TotalAmmountInWords sits at
                        // Count minus 7 and CRORES at Count minus 6, which is where Cols starts
                        // below.
                        dtWithTableMarge.Columns.Add("TotalAmmountInWords");
                        dtWithTableMarge.Columns.Add("CRORES");
                        dtWithTableMarge.Columns.Add("LACS");
                        dtWithTableMarge.Columns.Add("THOUSANDS");
                        dtWithTableMarge.Columns.Add("HUNDREDS");
                        dtWithTableMarge.Columns.Add("TENS");
                        dtWithTableMarge.Columns.Add("UNITS");
                        
                        challanNumbers = result.Select(s => s.challanDetailRecordNumber).ToList();

                        // Separators are tried in this order; each one found splits the remaining
                        // text, and the part before it goes into the column at Cols, while a
                        // missing separator writes Nil and moves to the next column.
                        string[] array = new string[] { "Crore", "Lakh", "Thousand", "Hundred", "and", " " };

                        // ones holds tens words and TwoPositions digit words at matching indexes,
                        // so a tens word found at index l is replaced by TwoPositions[l]; Sixty,
                        // at index 5, becomes Six.
                        string[] ones = new string[] {  "Ten", "Twenty", "Thirty", "Forty", "Fifty", 
                                                        "Sixty", "Seventy", "Eighty", "Ninety"};

                        string[] TwoPositions = new string[] { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

                        string[] strOneValue;
                        for (int i = 0; i < challanNumbers.Count; i++)
                        {
                            // The integer part of the challan total is spelled with Indian
                            // grouping. Totals below 100 start with and, which is rewritten to
                            // Only, so 45 gives Only Forty Five.
                            string InWords = NumbersToWords(Convert.ToInt64(result.Where(s => s.challanDetailRecordNumber == challanNumbers[i]).Select(s => s.TotalOLTAS).FirstOrDefault().Split('.').First()));

                            // Replace changes every occurrence of and, but a total below 100 has
                            // no Thousand or Hundred, so only the leading and is affected.
                            if (InWords.StartsWith("and"))
                            {
                                InWords = InWords.Replace("and", "Only");
                            }

                            for (int j = 0; j < dtWithTableMarge.Rows.Count; j++)
                            {
                                if (dtWithTableMarge.Rows[j]["ChallanDetailRecordNumber"].ToString() == challanNumbers[i])
                                {

                                    dtWithTableMarge.Rows[j]["TotalAmmountInWords"] = InWords.ToString();
                                    // Cols starts at the CRORES column and moves right as parts
                                    // are stored, so each row fills the six breakdown columns from
                                    // the left.
                                    var Cols = dtWithTableMarge.Columns.Count - 6;

                                    for (int k = 0; k < array.Length; k++)
                                    {
                                        if (InWords.Contains(array[k].ToString()) && InWords != "" && InWords.Length > 0)
                                        {

                                            strOneValue = InWords.Split(new string[] { array[k] }, StringSplitOptions.None);

                                            if (Cols < dtWithTableMarge.Columns.Count)
                                            {
                                                if (strOneValue[0] == "")
                                                {
                                                    if (strOneValue.Length > 2)
                                                    {
                                                        // In this overload the tens word is turned into its
                                                        // digit word before it is stored, so 567 stores TENS
                                                        // Six and UNITS Seven, where the other overload
                                                        // stores Sixty.
                                                        for (int l = 1; l <= ones.Length - 1; l++)
                                                        {
                                                            if (ones[l].Contains(strOneValue[1].ToString()))
                                                            {
                                                                strOneValue[1] = TwoPositions[l].ToString();

                                                            }
                                                            else if (TwoPositions[l].Contains(strOneValue[1].ToString()))
                                                            {
                                                                dtWithTableMarge.Rows[j][Cols] = strOneValue[2].ToString();
                                                            }
                                                        }
                                                        dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                        Cols = Cols + 1;
                                                        dtWithTableMarge.Rows[j][Cols] = strOneValue[2].ToString();
                                                    }
                                                    else
                                                    {
                                                        dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                        Cols = Cols + 1;
                                                        dtWithTableMarge.Rows[j][Cols] = "Nil";
                                                    }
                                                }
                                                else
                                                {
                                                    if (strOneValue.Length > 1 && strOneValue[0] == " ")
                                                    {
                                                        if (strOneValue.Length == 2 && strOneValue[1].Contains(" "))
                                                        {
                                                            InWords = strOneValue[1].ToString();
                                                        }
                                                        else
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (strOneValue[0] == "and")
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                        else if (strOneValue[0] == "Only")
                                                        {
                                                            // For totals below 100 the text starts with Only,
                                                            // and the and step has already written Nil into
                                                            // TENS. Cols therefore steps back to store the digit
                                                            // word of the tens there, and a third part goes to
                                                            // UNITS, so 45 gives TENS Four and UNITS Five.
                                                            for (int l = 0; l < ones.Length; l++)
                                                            {
                                                                if (ones[l].Contains(strOneValue[1].ToString()))
                                                                {
                                                                    strOneValue[1] = TwoPositions[l].ToString();

                                                                    Cols = Cols - 1;
                                                                    dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                                    Cols = Cols + 1;
                                                                    dtWithTableMarge.Rows[j][Cols] = "Nil";
                                                                }
                                                                else if (TwoPositions[l].Contains(strOneValue[1].ToString()))
                                                                {
                                                                    dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                                }
                                                            }
                                                            if (strOneValue.Length == 3)
                                                            {
                                                                dtWithTableMarge.Rows[j][Cols] = strOneValue[2].ToString();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[0].ToString();
                                                            InWords = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            dtWithTableMarge.Rows[j][Cols] = "Nil";
                                            Cols = Cols + 1;
                                        }
                                    }
                                }
                            }
                        }                        
                    }
                    // One data file holds every row; the design files matching *_281.xml are
                    // pointed at it and the last one saved is rendered.
                    pathDataSourceXml = pathXmlTemp + "\\Form281_Data.xml";
                    dtWithTableMarge.WriteXml(pathDataSourceXml);
                    ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out pathToShowXmlTrue, "*_281.xml");
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToShowForm281Pdf, pathToShowXmlTrue, isPreViewRequired);
                }
            }
            catch (Exception ex)
            {
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                isValid = false;
            }
            return isValid;
        }
        #endregion

        #region Form28I
        /// <summary>
        /// Works on a data set the caller already holds and takes both tables by name; rows of
        /// table2 each receive table1's columns without a key. Unlike the Excel overload, it maps
        /// the DeductorState and ResponsiblePersonState codes to names through EnumConfig.xml,
        /// treats empty amounts as zero, adds the word columns even for a single challan, and keeps
        /// tens words as they are. Errors are logged and returned in strErrorMessage with false.
        /// </summary>
        public bool GeneratingForm281Report(DataSet dsFinalWithData, string table1, string table2, string isPreViewRequired, out string strErrorMessage)
        {          
            bool isValid = false;
            strErrorMessage = "";
            List<string> assessmentYears;
            List<string> challanNumbers = new List<string>();
            string form28ITable1 = @table1;
            string form28ITable2 = @table2;
            string pathToShowForm281Pdf = @strAppPath + @"\Reports\Form281";
            CreateFolder(pathToShowForm281Pdf);
            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            string pathToShowXmlTrue = null;
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            DataTable dtWithTableMarge = new DataTable();
            string assessmentYear;

            try
            {
                // EnumConfig.xml pairs an EnumVal code with a hyphenated ComboVal; both state
                // columns of every row are looked up in it.
                DataTable dtWithTableMarge_Address = loadConfigFiles.LoadingConfigFiles("EnumConfig.xml");
                // With no key column, every row of the table named by table2 ends up with the
                // values of the last row of the table named by table1.
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[form28ITable2], dsFinalWithData.Tables[form28ITable1], "");
                assessmentYears = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                string[] res = new string[] { };

                for (int i = 0; i < assessmentYears.Count; i++)
                {
                    assessmentYear = assessmentYears[i].ToString();
                    dtWithTableMarge.Rows[i]["AY"] = assessmentYear.Substring(0, 4) + "-" + assessmentYear.Substring(4, 2);
                    // The text between the first and second hyphen replaces the code, so a
                    // ComboVal of 09-Name stores Name. A code with no EnumConfig entry makes
                    // FirstOrDefault return null, ToString then throws, and the whole report
                    // fails.
                    res = dtWithTableMarge_Address.AsEnumerable().Where(s => s.Field<string>("EnumVal") == dtWithTableMarge.Rows[i]["DeductorState"].ToString()).Select(s => s.Field<string>("ComboVal")).FirstOrDefault().ToString().Split('-');
                    dtWithTableMarge.Rows[i]["DeductorState"] = res[1].ToString();
                    res = dtWithTableMarge_Address.AsEnumerable().Where(s => s.Field<string>("EnumVal") == dtWithTableMarge.Rows[i]["ResponsiblePersonState"].ToString()).Select(s => s.Field<string>("ComboVal")).FirstOrDefault().ToString().Split('-');
                    dtWithTableMarge.Rows[i]["ResponsiblePersonState"] = res[1].ToString();
                }

                var result = from b in dtWithTableMarge.AsEnumerable()
                             group b by b.Field<string>("ChallanDetailRecordNumber") into g
                             select new
                             {
                                 // Empty or null component values count as zero here, so a challan
                                 // with missing components still gets a total.
                                 TotalOLTAS = g.Sum(item => Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("OLTAS_TDS")) ? 0 : Convert.ToDouble(item.Field<string>("OLTAS_TDS"))) +
                                                              Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("OLTAS_SC")) ? 0 : Convert.ToDouble(item.Field<string>("OLTAS_SC"))) +
                                                              Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("OLTAS_CESS")) ? 0 : Convert.ToDouble(item.Field<string>("OLTAS_CESS"))) +
                                                              Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("OLTAS_INT")) ? 0 : Convert.ToDouble(item.Field<string>("OLTAS_INT"))) +
                                                              Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("OLTAS_OTH")) ? 0 : Convert.ToDouble(item.Field<string>("OLTAS_OTH"))) +
                                                              Convert.ToDouble(string.IsNullOrEmpty(item.Field<string>("Fee")) ? 0 : Convert.ToDouble(item.Field<string>("Fee")))).ToString(),
                                 challanDetailRecordNumber = g.Max(item => item.Field<string>("ChallanDetailRecordNumber")).ToString()
                             };

                    // Added unconditionally, so TotalAmmountInWords sits at Count minus 7 and
                    // CRORES at Count minus 6.
                    dtWithTableMarge.Columns.Add("TotalAmmountInWords");
                    dtWithTableMarge.Columns.Add("CRORES");
                    dtWithTableMarge.Columns.Add("LACS");
                    dtWithTableMarge.Columns.Add("THOUSANDS");
                    dtWithTableMarge.Columns.Add("HUNDREDS");
                    dtWithTableMarge.Columns.Add("TENS");
                    dtWithTableMarge.Columns.Add("UNITS");
                        
                        challanNumbers = result.Select(s => s.challanDetailRecordNumber).ToList();

                        string[] array = new string[] { "Crore", "Lakh", "Thousand", "Hundred", "and", " " };

                        string[] strOneValue;
                        for (int i = 0; i < challanNumbers.Count; i++)
                        {
                            string InWords = NumbersToWords(Convert.ToInt64(result.Where(s => s.challanDetailRecordNumber == challanNumbers[i]).Select(s => s.TotalOLTAS).FirstOrDefault().Split('.').First()));

                            if (InWords.StartsWith("and"))
                            {
                                InWords = InWords.Replace("and", "Only");
                            }

                            for (int j = 0; j < dtWithTableMarge.Rows.Count; j++)
                            {
                                if (dtWithTableMarge.Rows[j]["ChallanDetailRecordNumber"].ToString() == challanNumbers[i])
                                {

                                    dtWithTableMarge.Rows[j]["TotalAmmountInWords"] = InWords.ToString();
                                    // Worked through 567, spelled Five Hundred and Sixty Seven.
                                    // Crore, Lakh and Thousand are absent, so CRORES, LACS and
                                    // THOUSANDS get Nil. Hundred splits off Five into HUNDREDS.
                                    // The and step leaves Sixty Seven without moving Cols. The
                                    // space step yields an empty part, Sixty and Seven, so TENS
                                    // gets Sixty and UNITS gets Seven.
                                    var Cols = dtWithTableMarge.Columns.Count - 6;

                                    for (int k = 0; k < array.Length; k++)
                                    {
                                        if (InWords.Contains(array[k].ToString()) && InWords != "" && InWords.Length > 0)
                                        {

                                            strOneValue = InWords.Split(new string[] { array[k] }, StringSplitOptions.None);

                                            if (Cols < dtWithTableMarge.Columns.Count)
                                            {
                                                if (strOneValue[0] == "")
                                                {
                                                    if (strOneValue.Length > 2)
                                                    {
                                                        dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                        Cols = Cols + 1;
                                                        dtWithTableMarge.Rows[j][Cols] = strOneValue[2].ToString();
                                                    }
                                                    else
                                                    {
                                                        dtWithTableMarge.Rows[j][Cols]=strOneValue[1].ToString();
                                                        Cols = Cols + 1;
                                                        dtWithTableMarge.Rows[j][Cols] = "Nil";
                                                    }
                                                }
                                                else
                                                {
                                                    if (strOneValue.Length > 1 && strOneValue[0] == " ")
                                                    {
                                                        if (strOneValue.Length == 2 && strOneValue[1].Contains(" "))
                                                        {
                                                            InWords = strOneValue[1].ToString();
                                                        }
                                                        else
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (strOneValue[0] == "and")
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                        else if (strOneValue[0] == "Only")
                                                        {
                                                            // Matches the Only case of the Excel overload, but
                                                            // without the tens-to-digit conversion or the
                                                            // third-part write.
                                                            Cols = Cols - 1;
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                            dtWithTableMarge.Rows[j][Cols] = "Nil";
                                                        }
                                                        else
                                                        {
                                                            dtWithTableMarge.Rows[j][Cols] = strOneValue[0].ToString();
                                                            InWords = strOneValue[1].ToString();
                                                            Cols = Cols + 1;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            dtWithTableMarge.Rows[j][Cols] = "Nil";
                                            Cols = Cols + 1;
                                        }
                                    }
                                }
                            }
                        }

                        pathDataSourceXml = pathXmlTemp + "\\Form281_Data.xml";
                        dtWithTableMarge.WriteXml(pathDataSourceXml);
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out pathToShowXmlTrue, "*_281.xml");
                        ViewReport(reportViwerExePath, pathDataSourceXml, pathToShowForm281Pdf, pathToShowXmlTrue, isPreViewRequired);
                        isValid = true;
              
            }
            catch (Exception ex)
            {
                string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                strErrorMessage = ex.Message;
                isValid = false;
            }
            return isValid;
        }
        #endregion

        #region Form24Q
        /// <summary>
        /// Renders Form 24Q or its annexure into Reports\Form24Q. Both start from table 1 joined to
        /// table 0 on LineNumber, with formatted years, quarter bounds and a quarter-end label. The
        /// main report then joins challans and deductee rows, re-adds challans that matched no
        /// deductee, and puts statement totals on the first row. The annexure adds per-employee
        /// deduction amounts from tables 5 to 9, matched by record number.
        /// </summary>
        public bool GeneratingForm24QReport(DataSet dsFinalWithData, string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear
                                                      , string strSelectedQuarter, bool isAnnexureRequred, string isPreViewRequired)
        {
            bool isValid = false;
            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string pathToSavePdfFile = @strAppPath + @"\Reports\Form24Q";
            string reportDesignerXmlPath = string.Empty;
            string XMLForm24Q = "12-13";
            int yearToSelectSpecificVersionOfDesign;
            // Same year-based choice of design as GeneratingForm26QReport: 2012-13 picks the
            // pattern ending 12-13, and 2013-14 picks the plain one.
            yearToSelectSpecificVersionOfDesign = Convert.ToInt32(strSelectedYear.Substring(5, 2));
            // Maps from record number to amount for the annexure columns, filled one source row
            // per loop step below.
            var dicEntAllowAmount = new Dictionary<string, string>();
            var dicPTaxAmount = new Dictionary<string, string>();
            var dicEightCAmount = new Dictionary<string, string>();
            var dicEightCCGAmount = new Dictionary<string, string>();
            var dicOtherAmount = new Dictionary<string, string>();

            DataTable dtWithTableMarge = new DataTable();
            DataTable dtWithTableMarge_Annex = new DataTable();
            if (!Directory.Exists(pathXmlTemp))
            {
                CreateFolder(pathXmlTemp);
            }
            try
            {
                #region Mapping of Enum values to value in Excel Cell
                dsFinalWithData = GetEnumConfigData(dsFinalWithData, strSelectedFormNo, strproductName, strSelectedYear);
                #endregion

                CreateFolder(pathToSavePdfFile);
                // Rows come from table 1, each receiving table 0's columns for the same
                // LineNumber.
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[1], dsFinalWithData.Tables[0], "LineNumber");
                dtWithTableMarge.Columns.Add("FromDate");
                dtWithTableMarge.Columns.Add("ToDate");
                dtWithTableMarge.Columns.Add("QuarterEndedYear");
                listAssesmentYear = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("AY")).ToList();
                listFinYear = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("FY")).ToList();
                listQuarter = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("Period")).ToList();
                for (int i = 0; i < listAssesmentYear.Count; i++)
                {
                    GetFormatedDate(listAssesmentYear[i], listFinYear[i], listQuarter[i], out fAY, out fFY, out toDate, out fromDate);
                    dtWithTableMarge.Rows[i]["AY"] = fAY;
                    dtWithTableMarge.Rows[i]["FY"] = fFY;
                    dtWithTableMarge.Rows[i]["FromDate"] = fromDate;
                    dtWithTableMarge.Rows[i]["ToDate"] = toDate;
                    string[] FinYear = fFY.Split('-');
                    if (listQuarter[i].ToString() == "Q1")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "June-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q2")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "September-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q3")
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "December-" + FinYear[0].ToString();
                    else if (listQuarter[i].ToString() == "Q4")
                    {
                        string[] AssmntYear = fAY.Split('-');
                        dtWithTableMarge.Rows[i]["QuarterEndedYear"] = "March-" + AssmntYear[0].ToString();
                    }
                }
                #region To Handle Two Locations and Statescodes
                if (!isAnnexureRequred)
                {
                    // Keeps the header-level table so that challans dropped by the joins can be
                    // joined to it again below.
                    DataTable dtWithTableMarge_Temp = dtWithTableMarge;
                    try
                    {
                        // The expression column is added to table 2 itself, so a second call on
                        // the same data set throws here and the method returns false.
                        dsFinalWithData.Tables[2].Columns.Add("TotalOLTAS", typeof(string), "TotalTaxDeposited");
                        dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dtWithTableMarge, "BatchNumber");
                        // Rows now come from table 3: each deductee row gets its challan's columns
                        // and, through them, the header columns. A challan with no deductee row
                        // does not appear in this result.
                        dtWithTableMarge = MergeTables(dsFinalWithData.Tables[3], dtWithTableMarge, "ChallanDetailRecordNumber");
                        List<string> challanSerialNumber = dtWithTableMarge.AsEnumerable().Select(s => s.Field<string>("ChallanDetailRecordNumber")).Distinct().ToList();

                        // Comparing counts finds challans missing from the join. Each missing row
                        // of table 2 is copied, joined to the header table on BatchNumber, and
                        // appended with DataTable.Merge, which adds the rows as new ones because
                        // neither table has a primary key.
                        if (dsFinalWithData.Tables[2].Rows.Count != challanSerialNumber.Count)
                        {
                            DataTable dtChallanNumberCount = dsFinalWithData.Tables[2].Clone();
                            for (int i = 0; i < dsFinalWithData.Tables[2].Rows.Count; i++)
                            {
                                if (!challanSerialNumber.Contains(dsFinalWithData.Tables[2].Rows[i]["ChallanDetailRecordNumber"].ToString()))
                                    dtChallanNumberCount.Rows.Add(dsFinalWithData.Tables[2].Rows[i].ItemArray);
                            }
                            dtChallanNumberCount = MergeTables(dtChallanNumberCount, dtWithTableMarge_Temp, "BatchNumber");
                            dtWithTableMarge.Merge(dtChallanNumberCount);
                        }
                    }
                    finally
                    {
                        dtWithTableMarge_Temp.Dispose();
                    }
                    dtWithTableMarge.TableName = "Form24QData";
                    pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge.TableName + "_Data.xml";

                    // Adds the Sum columns and fills them on row 0 only, so the table must have at
                    // least one row here.
                    SummationAsperChallanNumber(ref dtWithTableMarge);             

                    dtWithTableMarge.WriteXml(pathDataSourceXml);
                    if (yearToSelectSpecificVersionOfDesign > 13)
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*24Q.xml");
                    }
                    else
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*24Q" + XMLForm24Q + ".xml");
                    }
                    
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                    isValid = true;
                }
                else
                {
                    // From here the tables indexed 4 and up come from the data set returned by
                    // ChapVIATablesOfAnnexure; rows of table 4 receive the header columns by
                    // BatchNumber.
                    dsFinalWithData = ChapVIATablesOfAnnexure(dsFinalWithData);
                    dtWithTableMarge_Annex = MergeTables(dsFinalWithData.Tables[4], dtWithTableMarge, "BatchNumber");
                    dtWithTableMarge_Annex.Columns.Add("ENTAllowAmount");
                    dtWithTableMarge_Annex.Columns.Add("PTaxAmount");
                    dtWithTableMarge_Annex.Columns.Add("EightCAmount");
                    dtWithTableMarge_Annex.Columns.Add("EightCCGAmount");
                    dtWithTableMarge_Annex.Columns.Add("OtherAmount");
                    dtWithTableMarge_Annex.Columns.Add("AaggregateAmountEightCandEightCCG");

                    int[] iCount;
                    int TotalMaxRowCount;
                    string[] sum;

                    // More than nine tables means table 8 holds the EightCCG amounts and table 9
                    // the other amounts. With fewer, table 8 holds the other amounts, and the
                    // aggregate is the EightC amount alone.
                    if (dsFinalWithData.Tables.Count > 9)
                    {
                        iCount = new int[]{dsFinalWithData.Tables[5].Rows.Count,
                                                dsFinalWithData.Tables[6].Rows.Count,
                                                dsFinalWithData.Tables[7].Rows.Count,
                                                dsFinalWithData.Tables[8].Rows.Count,
                                                dsFinalWithData.Tables[9].Rows.Count};

                        // The loop runs up to the length of the longest deduction table and uses
                        // the same i for annexure rows, so the annexure table needs at least that
                        // many rows or the row indexer throws.
                        TotalMaxRowCount = iCount.Max();
                    }
                    else
                    {
                        iCount = new int[]{dsFinalWithData.Tables[5].Rows.Count,
                                                dsFinalWithData.Tables[6].Rows.Count,
                                                dsFinalWithData.Tables[7].Rows.Count,
                                                dsFinalWithData.Tables[8].Rows.Count};

                        TotalMaxRowCount = iCount.Max();
                    }

                    sum = new string[TotalMaxRowCount];

                    for (int i = 0; i < TotalMaxRowCount; i++)
                    {
                        // Each step adds the next source row's record number and amount while rows
                        // remain, then row i looks up key i+1. With table 5 record numbers 1 and 3
                        // over three steps: step 0 adds 1 and fills row 0; step 1 adds 3, finds no
                        // key 2 and writes 0; step 2 adds nothing and finds key 3 for row 2. A
                        // repeated record number makes Add throw and the report fail.
                        if (dicEntAllowAmount.Count < dsFinalWithData.Tables[5].Rows.Count)
                    {
                        dicEntAllowAmount.Add(dsFinalWithData.Tables[5].Rows[i]["SDRecordNo"].ToString(), dsFinalWithData.Tables[5].Rows[i]["TotalDeductionunderSection16"].ToString());

                        if (dicEntAllowAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["ENTAllowAmount"] = dicEntAllowAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["ENTAllowAmount"] = "0";
                    }
                    else
                    {
                        if (dicEntAllowAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["ENTAllowAmount"] = dicEntAllowAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["ENTAllowAmount"] = "0";
                    }


                    // Same keyed fill as above, from table 6 keyed by SDRecordNo into PTaxAmount.
                    if (dicPTaxAmount.Count < dsFinalWithData.Tables[6].Rows.Count)
                    {
                        dicPTaxAmount.Add(dsFinalWithData.Tables[6].Rows[i]["SDRecordNo"].ToString(), dsFinalWithData.Tables[6].Rows[i]["TotalDeductionunderSection16"].ToString());

                        if (dicPTaxAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["PTaxAmount"] = dicPTaxAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["PTaxAmount"] = "0";
                    }
                    else
                    {
                        if (dicPTaxAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["PTaxAmount"] = dicPTaxAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["PTaxAmount"] = "0";
                    }


                    // Same keyed fill, from table 7 keyed by SalaryDetailRecordNo into
                    // EightCAmount.
                    if (dicEightCAmount.Count < dsFinalWithData.Tables[7].Rows.Count)
                    {
                        dicEightCAmount.Add(dsFinalWithData.Tables[7].Rows[i]["SalaryDetailRecordNo"].ToString(), dsFinalWithData.Tables[7].Rows[i]["TotalamountunderChapterVIA"].ToString());

                        if (dicEightCAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["EightCAmount"] = dicEightCAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["EightCAmount"] = "0";
                    }
                    else
                    {
                        if (dicEightCAmount.ContainsKey((i + 1).ToString()))
                            dtWithTableMarge_Annex.Rows[i]["EightCAmount"] = dicEightCAmount[(i + 1).ToString()];
                        else
                            dtWithTableMarge_Annex.Rows[i]["EightCAmount"] = "0";
                    }

                    if (dsFinalWithData.Tables.Count > 9)
                    {


                        // In the ten-table layout table 8 fills EightCCGAmount and table 9 fills
                        // OtherAmount, both keyed by SalaryDetailRecordNo.
                        if (dicEightCCGAmount.Count < dsFinalWithData.Tables[8].Rows.Count)
                        {
                            dicEightCCGAmount.Add(dsFinalWithData.Tables[8].Rows[i]["SalaryDetailRecordNo"].ToString(), dsFinalWithData.Tables[8].Rows[i]["TotalamountunderChapterVIA"].ToString());

                            if (dicEightCCGAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["EightCCGAmount"] = dicEightCCGAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["EightCCGAmount"] = "0";
                        }
                        else
                        {
                            if (dicEightCCGAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["EightCCGAmount"] = dicEightCCGAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["EightCCGAmount"] = "0";
                        }

                        if (dicOtherAmount.Count < dsFinalWithData.Tables[9].Rows.Count)
                        {
                            dicOtherAmount.Add(dsFinalWithData.Tables[9].Rows[i]["SalaryDetailRecordNo"].ToString(), dsFinalWithData.Tables[9].Rows[i]["TotalamountunderChapterVIA"].ToString());

                            if (dicOtherAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = dicOtherAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = "0";
                        }
                        else
                        {
                            if (dicOtherAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = dicOtherAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = "0";
                        }
                        // The aggregate is the sum of the two amounts as doubles, so 150000 and
                        // 50000 give 200000; a non-numeric amount throws.
                        sum[i] = Convert.ToString(Convert.ToDouble(dtWithTableMarge_Annex.Rows[i]["EightCAmount"].ToString()) + Convert.ToDouble(dtWithTableMarge_Annex.Rows[i]["EightCCGAmount"].ToString()));
                        dtWithTableMarge_Annex.Rows[i]["AaggregateAmountEightCandEightCCG"] = sum[i].ToString();
                    }
                    else
                    {
                        if (dicOtherAmount.Count < dsFinalWithData.Tables[8].Rows.Count)
                        {
                            dicOtherAmount.Add(dsFinalWithData.Tables[8].Rows[i]["SalaryDetailRecordNo"].ToString(), dsFinalWithData.Tables[8].Rows[i]["TotalamountunderChapterVIA"].ToString());

                            if (dicOtherAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = dicOtherAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = "0";
                        }
                        else
                        {
                            if (dicOtherAmount.ContainsKey((i + 1).ToString()))
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = dicOtherAmount[(i + 1).ToString()];
                            else
                                dtWithTableMarge_Annex.Rows[i]["OtherAmount"] = "0";
                        }
                        // Without a separate EightCCG table the aggregate equals the EightC
                        // amount, and EightCCGAmount stays empty.
                        dtWithTableMarge_Annex.Rows[i]["AaggregateAmountEightCandEightCCG"] = Convert.ToString(Convert.ToDouble(dtWithTableMarge_Annex.Rows[i]["EightCAmount"].ToString()));
                    }
                    }
                    dtWithTableMarge_Annex.TableName = "Form24QAnnexData";
                    pathDataSourceXml = pathXmlTemp + @"\" + dtWithTableMarge_Annex.TableName + "_Data.xml";
                    dtWithTableMarge_Annex.WriteXml(pathDataSourceXml);
                    if (yearToSelectSpecificVersionOfDesign > 13)
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*24QAnnexure.xml");
                    }
                    else
                    {
                        ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*24Q" + XMLForm24Q + "*Annexure.xml");
                    }                   
                   
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
                    isValid = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                isValid = false;
            }
            return isValid;           
        }

        /// <summary>
        /// Formats six-character year codes as yyyy-yy, so AY 201415 gives 2014-15, and computes
        /// quarter bounds from the raw FY. Each output stays empty when its input is empty; a
        /// non-empty input shorter than six characters throws.
        /// </summary>
        public void GetFormatedDate(string AY, string FY, string Quarter, out string fAY,out string fFY,out string toDate,out string fromDate)
        {
            fAY = string.Empty;
            fFY = string.Empty;
            toDate = string.Empty;
            fromDate = string.Empty;

            if (!string.IsNullOrEmpty(AY))
            {
                fAY = AY.Substring(0, 4) + "-" + AY.Substring(4, 2);
            }
            if (!string.IsNullOrEmpty(FY))
            {
                fFY = FY.Substring(0, 4) + "-" + FY.Substring(4, 2);
            }
            if (!string.IsNullOrEmpty(Quarter) && !string.IsNullOrEmpty(FY))
            {
                FindToAndFromDateFromQuater(Quarter, FY, out toDate, out fromDate);
            }
        }

        /// <summary>
        /// Writes statement totals onto row 0 only. Within each challan group the component values
        /// are averaged, and the averages are summed over challans. When every row of a challan
        /// repeats the challan's amounts, as after joining deductee rows, the average equals that
        /// amount. Example: challan 1 on two rows with OLTAS_TDS 1000 and challan 2 on one row with
        /// 500 give SumOLTAS_TDS 1500. Empty values count as zero.
        /// </summary>
        public void SummationAsperChallanNumber(ref DataTable dtWithTableMarge)
        {

            var res = dtWithTableMarge.AsEnumerable().GroupBy(s => s.Field<string>("ChallanDetailRecordNumber")).Select(
                                                            s => new
                                                            {
                                                                TotalOLTAS_TDS = s.Average(x => string.IsNullOrEmpty(x.Field<string>("OLTAS_TDS")) ? 0 :Convert.ToDouble(x.Field<string>("OLTAS_TDS"))),
                                                                TotalOLTAS_SC = s.Average(x => string.IsNullOrEmpty(x.Field<string>("OLTAS_SC")) ? 0 :Convert.ToDouble(x.Field<string>("OLTAS_SC"))),
                                                                TotalOLTAS_CESS = s.Average(x => string.IsNullOrEmpty(x.Field<string>("OLTAS_CESS")) ? 0 : Convert.ToDouble(x.Field<string>("OLTAS_CESS"))),
                                                                TotalOLTAS_INT = s.Average(x => string.IsNullOrEmpty(x.Field<string>("OLTAS_INT")) ? 0 :Convert.ToDouble(x.Field<string>("OLTAS_INT"))),
                                                                TotalFee = s.Average(x => string.IsNullOrEmpty(x.Field<string>("Fee")) ? 0 : Convert.ToDouble(x.Field<string>("Fee"))),
                                                                TotalOLTAS_OTH = s.Average(x => string.IsNullOrEmpty(x.Field<string>("OLTAS_OTH")) ? 0 : Convert.ToDouble(x.Field<string>("OLTAS_OTH"))),                                  
                                                                TotalOLTAS = s.Average(x => string.IsNullOrEmpty(x.Field<string>("TotalOLTAS")) ? 0 : Convert.ToDouble(x.Field<string>("TotalOLTAS")))
                                                            });

            // The Sum columns are added on each call, so a table that already has them makes
            // Columns.Add throw.
            dtWithTableMarge.Columns.Add("SumOLTAS_TDS", typeof(string));
            dtWithTableMarge.Columns.Add("SumSurcharge", typeof(string));
            dtWithTableMarge.Columns.Add("SumOLTAS_CESS", typeof(string));
            dtWithTableMarge.Columns.Add("SumOLTAS_INT", typeof(string));
            dtWithTableMarge.Columns.Add("SumFee", typeof(string));
            dtWithTableMarge.Columns.Add("SumOLTAS_OTH", typeof(string));
            dtWithTableMarge.Columns.Add("SumTotalOLTAS", typeof(string));


            // Only the first row carries the totals; other rows keep these columns empty.
            dtWithTableMarge.Rows[0]["SumOLTAS_TDS"] = res.Select(s => s.TotalOLTAS_TDS).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumSurcharge"] = res.Select(s => s.TotalOLTAS_SC).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumOLTAS_CESS"] = res.Select(s => s.TotalOLTAS_CESS).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumOLTAS_INT"] = res.Select(s => s.TotalOLTAS_INT).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumFee"] = res.Select(s => s.TotalFee).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumOLTAS_OTH"] = res.Select(s => s.TotalOLTAS_OTH).Sum().ToString();
            dtWithTableMarge.Rows[0]["SumTotalOLTAS"] = res.Select(s => s.TotalOLTAS).Sum().ToString();
        }

        #endregion

        #region Form27Q
        /// <summary>
        /// Reads and validates the workbook itself, then renders either the main Form 27Q report
        /// (table 2 joined to table 1 on BatchNumber) or the annexure (table 3 joined to that
        /// result on ChallanDetailRecordNumber), never both. A failed workbook returns false before
        /// Reports\Form27Q is touched; later exceptions are not caught here.
        /// </summary>
        public bool GeneratingForm27QReport(string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear, string strSelectedQuarter,
                                                   bool isAnnexureRequred,  string isPreViewRequired)
        {
            bool isValid = false;
            DataSet dsFinalWithData = null;
          
            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string pathToSavePdfFile = @strAppPath + @"\Reports\Form27Q";
            string reportDesignerXmlPath = null;

            if (!Directory.Exists(pathXmlTemp))
            {
                CreateFolder(pathXmlTemp);
            }

            isValid = GetExcelDataFromCom1and2(out dsFinalWithData, strproductName, strSelectedYear, strSelectedFormNo, strSelectedQuarter, strExcelfilePath);
            if (!isValid)
                return isValid;
            CreateFolder(pathToSavePdfFile);

            DataTable dtWithTableMarge = null;
            DataTable dtWithTableMarge_Annex = null;
            if (!isAnnexureRequred)
            {
                dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dsFinalWithData.Tables[1], "BatchNumber");
                dtWithTableMarge.TableName = "Form27QData";
                pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge.TableName + "_Data.xml";
                dtWithTableMarge.WriteXml(pathDataSourceXml);
                ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*27Q.xml");
                ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
            }
            else if (isAnnexureRequred)
            {
                // The inner merge is built again here, since the main-report table is not created
                // in this branch.
                dtWithTableMarge_Annex = MergeTables(dsFinalWithData.Tables[3], MergeTables(dsFinalWithData.Tables[2], dsFinalWithData.Tables[1], "BatchNumber"), "ChallanDetailRecordNumber");
                dtWithTableMarge_Annex.TableName = "Form27QAnnexData";
                pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge_Annex.TableName + "_Data.xml";
                dtWithTableMarge_Annex.WriteXml(pathDataSourceXml);
                ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlPath, "*27QAnnexure.xml");
                ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlPath, isPreViewRequired);
            }
            return isValid;
        }
        #endregion

        #region For Form16

        /// <summary>
        /// Runs the jar found in pathForTracesPdfConverterFile under javaw, passing the zip path,
        /// password and destination as quoted arguments. It waits for the jar to finish and returns
        /// true once the jar exits, without reading its exit code. A missing Java runtime, or a
        /// read-only ValidateFVU.bat in the application folder, sets strErrorMessage and returns
        /// false; other failures are only logged.
        /// </summary>
        private bool GenerateTracesForm(string pathForTracesPdfConverterFile,
                                         string destinationPathForJavaUtility,
                                         string zipFileNameWithPath,
                                         string password,
                                         string strTRACESJARName,
                                         out string strErrorMessage)
        {
            bool status = false;


            strErrorMessage = "";
            try
            {
                string strJavaPath = "";

                strJavaPath = GetJavaPath();

                if (strJavaPath != "")
                {

                    // Only the read-only flag of the batch file is checked; when the file is
                    // absent, this check is skipped.
                    if (File.Exists(strAppPath + "\\ValidateFVU.bat"))
                    {

                        FileInfo fi = new FileInfo(strAppPath + "\\ValidateFVU.bat");

                        if (fi.IsReadOnly)
                        {
                            strErrorMessage = "ValidateFVU.bat file is in read only mode. Ensure this file is not open or not in read only mode.";
                            throw new Exception(strErrorMessage);
                        }
                    }


                    // Arguments go through QuoteArgument, so paths and passwords containing
                    // spaces, quotes or trailing backslashes reach the jar as single, unaltered
                    // arguments.
                    ProcessStartInfo tracesStartInfo = new ProcessStartInfo(Path.Combine(strJavaPath, "javaw.exe"))
                    {
                        Arguments = "-jar " + QuoteArgument(pathForTracesPdfConverterFile + @"\" + strTRACESJARName) + " "
                                    + QuoteArgument(zipFileNameWithPath) + " "
                                    + QuoteArgument(password) + " "
                                    + QuoteArgument(destinationPathForJavaUtility),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        UseShellExecute = false
                    };
                    // Puts the chosen Java folder first on PATH and appends the current-directory
                    // entry to CLASSPATH, for the child process only.
                    tracesStartInfo.EnvironmentVariables["PATH"] = strJavaPath + ";" + tracesStartInfo.EnvironmentVariables["PATH"];
                    tracesStartInfo.EnvironmentVariables["CLASSPATH"] = tracesStartInfo.EnvironmentVariables["CLASSPATH"] + ";.;";

                    // WaitForExit blocks the calling thread until the jar finishes, so the
                    // temp-folder checks in the callers run after extraction ends.
                    using (Process traces = Process.Start(tracesStartInfo))
                    {
                        traces.StartInfo.CreateNoWindow = true;
                        traces.WaitForExit();
                        traces.Close();

                        status = true;

                    }
                }
                else
                {
                    strErrorMessage = "Required Java version (1.6 or 1.7) is not found.";

                    throw new Exception(strErrorMessage);
                }
            }
            catch (Exception exe)
            {
                string[] Params = { exe.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                status = false;
            }
            return status;

        }

        /// <summary>
        /// Quotes one argument for the Windows command-line parsing rules that Process.Start
        /// arguments follow. Backslashes are doubled only before a quote or the closing quote, and
        /// an embedded quote gets one extra backslash. For example C:\a b\ becomes "C:\a b\\" and
        /// a"b becomes "a\"b"; null is treated as empty and gives a pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // A run of backslashes is held back until the next character shows whether it
                // precedes a quote, which needs 2n+1 backslashes, or ordinary text, which keeps n.
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Returns the folder of a javaw.exe, or an empty string. It first searches Program Files
        /// (x86)\Java recursively and takes the copy with the newest creation time. Failing that,
        /// it checks the jre6 and then jre7 bin folders under Program Files, and after that one
        /// fixed path. The first hit wins, so Program Files is not searched when a copy exists
        /// under Program Files (x86).
        /// </summary>
        public string GetJavaPath()
        {
            string strJavaPath = "";

            if (Directory.Exists(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86)))
            {
                string fileToFind = "javaw.exe";

                string searchFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\Java";

                if (Directory.Exists(searchFolder))
                {
                    // The recursive search throws if a subfolder cannot be read; this method does
                    // not catch that, so GenerateTracesForm logs it and fails.
                    string[] files = Directory.GetFiles(searchFolder, fileToFind, SearchOption.AllDirectories);

                    // Creation time, not version, decides which copy is chosen when several
                    // runtimes are installed.
                    var latestFiles = (from file in files
                                       orderby File.GetCreationTime(file) descending
                                       select file).ToArray();

                    if (latestFiles.Count() > 0)
                    {
                        strJavaPath = Path.GetDirectoryName(latestFiles[0]);
                    }
                }
            }

            if (strJavaPath == "")
            {


                // Program Files is checked only for the two fixed bin folders, in this order, and
                // not searched recursively.
                if (Directory.Exists(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles)))
                {
                    if (File.Exists(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Java\jre6\bin\javaw.exe"))
                    {
                        strJavaPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Java\jre6\bin";
                    }
                    else
                    {
                        if (File.Exists(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Java\jre7\bin\javaw.exe"))
                        {
                            strJavaPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Java\jre7\bin";
                        }

                    }
                }

            }

            // Else the Java that the FVU step (CreateeTDSFile.ValidateWithJAR) uses.
            if (strJavaPath == "" && File.Exists(@"C:\Program Files\Zulu\zulu-17\bin\javaw.exe"))
                strJavaPath = @"C:\Program Files\Zulu\zulu-17\bin";

            return strJavaPath;
        }


        /// <summary>
        /// Reads the FH header line and derives the quarter from the two characters at offset 4 of
        /// fields 26 and 27; 04 with 06 gives Q1, and likewise for Q2 to Q4. Only this check
        /// decides a true result, because the field-count and year comparisons set false and a
        /// matching quarter then sets true again. A first line not starting with FH returns false
        /// with an empty quarter; exceptions, such as a header too short, are logged and give
        /// false.
        /// </summary>
        private bool FileValidation_Form16A(string[] txtFileDataArray, string financialYear, out string Quarter)
        {
            bool isValid = false;

            string firstLine = string.Empty;
            string[] splitFhContent;
            string strAssmtYear = string.Empty;
            string strContent = string.Empty;
            Quarter = string.Empty;


            try
            {
                firstLine = txtFileDataArray[0];
                if (txtFileDataArray[0].StartsWith("FH"))
                {
                    strContent = RemoveQutes(firstLine);
                    splitFhContent = strContent.Split('^');

                    if (splitFhContent.Length != 33)
                    {
                        isValid = false;
                    }

                    // GetAssmtYear with flag 1 shifts both years of a yyyy-yyyy string by one, so
                    // 2012-2013 compares field 15 with 2013.
                    strAssmtYear = GetAssmtYear(financialYear, 1);
                    if (!(splitFhContent[15] == strAssmtYear.Substring(0, 4)))
                        isValid = false;
                    // Substring throws when field 26 or 27 has fewer than six characters, which
                    // ends in the catch with false.
                    if (splitFhContent[26].Substring(4, 2) == "04" && splitFhContent[27].Substring(4, 2) == "06")
                    {
                        Quarter = "Q1";
                        isValid = true;
                    }
                    else if (splitFhContent[26].Substring(4, 2) == "07" && splitFhContent[27].Substring(4, 2) == "09")
                    {
                        Quarter = "Q2";
                        isValid = true;
                    }
                    else if (splitFhContent[26].Substring(4, 2) == "10" && splitFhContent[27].Substring(4, 2) == "12")
                    {
                        Quarter = "Q3";
                        isValid = true;
                    }
                    else if (splitFhContent[26].Substring(4, 2) == "01" && splitFhContent[27].Substring(4, 2) == "03")
                    {
                        Quarter = "Q4";
                        isValid = true;
                    }


                }
            }

            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }

            return isValid;
        }

        /// <summary>
        /// Checks the FH header of the extracted text, which must split into exactly 33
        /// caret-separated fields; otherwise the result is false with the message Select valid Zip
        /// file. An assessment year or quarter that differs from the selection only shows an
        /// information dialog, so any 33-field header returns true. A first line other than FH
        /// returns false with no message; exceptions are logged and their message returned in
        /// strErrorMessage.
        /// </summary>
        private bool FileValidation_Form16(string[] txtFileDataArray, string financialYear, string strQuarter, out string strErrorMessage)
        {
            bool isValid = false;

            string firstLine = string.Empty;
            string[] splitFhContent;
            string strAssmtYear = string.Empty;
            string strContent = string.Empty;
            strErrorMessage = "";
            string tmpQuarter = "";

            try
            {
                firstLine = txtFileDataArray[0];
                if (txtFileDataArray[0].StartsWith("FH"))
                {
                    strContent = RemoveQutes(firstLine);
                    splitFhContent = strContent.Split('^');

                    // The count is taken after apostrophes are doubled; that change adds no caret,
                    // so the field positions stay the same.
                    if (splitFhContent.Length != 33)
                    {
                        strErrorMessage = "Select valid Zip file";
                        isValid = false;

                        return isValid;
                    }
                    else
                    {
                        isValid = true;
                    }

                    strAssmtYear = GetAssmtYear(financialYear, 1);
                    // The dialog derives the file's year from field 15, so a value of 2014 is
                    // shown as F.Y. 2013-2014.
                    if (!(splitFhContent[15] == strAssmtYear.Substring(0, 4)))
                        MessageBox.Show("Selected Traces file pertains to F.Y." + (int.Parse(splitFhContent[15])-1).ToString() + "-" + splitFhContent[15] + " and you have selected for F.Y." + financialYear + Environment.NewLine + "You may wish to rename the parent folder name after the exporting is over.", "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // An empty strQuarter skips the quarter check. A header whose characters match
                    // no quarter leaves tmpQuarter empty and still shows the mismatch dialog.
                    if (strQuarter != "")
                    {
                        tmpQuarter = "";

                        if (splitFhContent[26].Substring(4, 2) == "04" && splitFhContent[27].Substring(4, 2) == "06") tmpQuarter = "Q1";
                        else if (splitFhContent[26].Substring(4, 2) == "07" && splitFhContent[27].Substring(4, 2) == "09") tmpQuarter = "Q2";
                        else if (splitFhContent[26].Substring(4, 2) == "10" && splitFhContent[27].Substring(4, 2) == "12") tmpQuarter = "Q3";
                        else if (splitFhContent[26].Substring(4, 2) == "01" && splitFhContent[27].Substring(4, 2) == "03") tmpQuarter = "Q4";

                        if (strQuarter != tmpQuarter)
                        {

                            MessageBox.Show("Selected Traces file pertains to Quarter " + tmpQuarter + " and the selection on screen is for " + strQuarter + "." +Environment.NewLine+"You may wish to rename the folder name from "
                                + strQuarter + " to " + tmpQuarter + " after the exporting is over." , "eTdsWizard", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }
                }
            }

            catch (Exception exe)
            {
                string[] Params = { exe.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                strErrorMessage = exe.Message;
            }

            return isValid;
        }

        /// <summary>
        /// Reads the whole file and splits on the newline character only, so CRLF files leave a
        /// trailing carriage return on each line, and a final line break adds an empty last entry.
        /// The using block closes the reader before the array is returned.
        /// </summary>
        private string[] ReadTextFileData(string fileName)
        {
            string txtFileData = string.Empty;
            string ContentInLine = string.Empty;
            string[] parameterArray;

            using (StreamReader sr = new StreamReader(fileName))
            {
                parameterArray = sr.ReadToEnd().Split('\n');
            }

            return parameterArray;
        }

        /// <summary>
        /// Pairs each PDF in pathTracesForm with the first PDF in pathFirstPage whose name prefix
        /// occurs in the 16A file's prefix, and starts the merge utility with the arguments
        /// first-page, 16A, cat output, final folder and 16A name. Each pair starts a new process
        /// that is not awaited. Returns true if at least one pair was found, and false when either
        /// folder holds no PDF.
        /// </summary>
        public bool MergePDF(string PathFinalForm,  string pathFirstPage, string pathTracesForm, string strMergeUtility)
        {
            bool isValid = false;
            try
            {
                string[] FileExistOrnot16APDF;
                string[] FileExistOrnotFirstPagePDF;

                FileExistOrnot16APDF = Directory.GetFiles(pathTracesForm, "*pdf");
                FileExistOrnotFirstPagePDF = Directory.GetFiles(pathFirstPage, "*pdf");

                if ((FileExistOrnot16APDF.Length > 0) && (FileExistOrnotFirstPagePDF.Length > 0))
                {
                    string path16A = string.Empty;
                    string panNumber = string.Empty;
                    string pathfirst = string.Empty;
                    foreach (string value in FileExistOrnot16APDF)
                    {
                        path16A = value;
                        // The prefix is the file name up to the first dot, then up to the first
                        // underscore; ABCDE1234F_16A.pdf gives ABCDE1234F, which a first page
                        // named ABCDE1234F.pdf matches.
                        panNumber = Path.GetFileName(path16A).Split('.').First().Split('_').First();

                        foreach (string valueFirst in FileExistOrnotFirstPagePDF)
                        {
                            pathfirst = valueFirst;
                            if (panNumber.Contains(Path.GetFileName(pathfirst).Split('.').First().Split('_').First()))
                            {
                                // The utility is looked up in the shared static pathTracesExe, so
                                // its folder depends on whichever constructor or method set that
                                // field last.
                                Process.Start(new ProcessStartInfo(pathTracesExe + "\\" + strMergeUtility, "\"" + pathfirst + "\" \"" + path16A + "\" cat output \"" + PathFinalForm + '\\' + Path.GetFileName(path16A) + "\"") { CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true });
                                isValid = true;
                                break;
                            }

                        }
                    }

                }
            }
            catch (Exception exe)
            {
                string[] Params = { exe.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Joins two tables by copying values: the result has dtFirst's rows and columns, plus the
        /// columns of dtSecond that dtFirst lacks. For each dtSecond row, every result row with
        /// equal CommonColumn text receives that row's extra values, so with several matches the
        /// last dtSecond row wins. An empty CommonColumn matches every row, so all result rows
        /// carry the last dtSecond row's values; dtSecond rows with no match add nothing.
        /// </summary>
        DataTable MergeTables(DataTable dtFirst, DataTable dtSecond, string CommonColumn)
        {
            DataTable dtMerge = new DataTable();

            // When only one table has rows, that same table object is returned, not a copy, so
            // later Columns.Add calls change the caller's table. When both are empty, a new table
            // with no columns is returned.
            if ((dtFirst.Rows.Count < 1) && (dtSecond.Rows.Count > 0))
                return dtSecond;
            else if ((dtFirst.Rows.Count > 0) && (dtSecond.Rows.Count < 1))
                return dtFirst;

            if (dtFirst.Rows.Count > 0 && dtSecond.Rows.Count > 0)
            {
                // Clone copies dtFirst's schema, including its constraints, but none of its rows.
                dtMerge = dtFirst.Clone();
                int ColCount = 0;
                for (int i = 0; i < dtSecond.Columns.Count; i++)
                {
                    if (!dtFirst.Columns.Contains(dtSecond.Columns[i].ColumnName))
                    {
                        dtMerge.Columns.Add(dtSecond.Columns[i].ColumnName, dtSecond.Columns[i].DataType);
                        ColCount++;
                    }
                }
                DataColumn[] column = new DataColumn[ColCount];
                int Loop = 0;
                for (int i = 0; i < dtSecond.Columns.Count; i++)
                {
                    if (!dtFirst.Columns.Contains(dtSecond.Columns[i].ColumnName))
                    {
                        column[Loop++] = new DataColumn(dtSecond.Columns[i].ColumnName, dtSecond.Columns[i].DataType);
                    }
                }
                // BeginLoadData turns off notifications, index upkeep and constraint checks while
                // rows are loaded; EndLoadData turns them back on.
                dtMerge.BeginLoadData();
                foreach (DataRow firstrow in dtFirst.Rows)
                {
                    dtMerge.Rows.Add(firstrow.ItemArray);
                }
                bool DeductionMatch = false;
                // An empty or null key switches to match-all mode, which the report methods use to
                // spread a single header row across detail rows.
                if (string.IsNullOrEmpty(CommonColumn))
                    DeductionMatch = true;
                foreach (DataRow secondrow in dtSecond.Rows)
                {
                    foreach (DataRow row in dtMerge.Rows)
                    {
                        if (!DeductionMatch)
                        {
                            // Keys are compared as text, so 1 and 01 do not match, while a DBNull
                            // key equals an empty-string key.
                            if (row[CommonColumn].ToString().Equals(secondrow[CommonColumn].ToString()))
                            {
                                foreach (DataColumn col in column)
                                {
                                    row[col.ColumnName] = secondrow[col.ColumnName];
                                }
                            }
                        }
                        else
                        {
                            foreach (DataColumn col in column)
                            {
                                row[col.ColumnName] = secondrow[col.ColumnName];
                            }
                        }

                    }

                }
                dtMerge.EndLoadData();
            }
            return dtMerge;
        }

        /// <summary>
        /// Parses one caret-separated line. An FH line fills the static header cache from fields 2,
        /// 3, 13, 14, 15 and 28, and returns false with an empty dictionary. An SP line returns
        /// true with a dictionary that joins the cached header with the line's certificate number,
        /// deductee name and PAN. Other lines give false and an empty dictionary; a line with too
        /// few fields throws to the caller.
        /// </summary>
        public bool CreateFirstPageReport(string txtLineData, out Dictionary<string, string> reportData)
        {
            bool isValid = false;
            string strLineContent = string.Empty;
            reportData = new Dictionary<string, string>();
            string[] contentOfLineTextFile = null;

            strLineContent = RemoveQutes(txtLineData);
            contentOfLineTextFile = strLineContent.Split('^');

            if (contentOfLineTextFile[0] == "FH")
            {
                reportDataCompanyName = contentOfLineTextFile[3];
                reportDataAssessmentYear = contentOfLineTextFile[15];
                // Field 15 holds a four-digit year; flag 2 adds the next year's last two digits,
                // so 2014 becomes 2014-15.
                reportDataAssessmentYear = GetAssmtYear(reportDataAssessmentYear, 2);
                reportDataName = contentOfLineTextFile[3];
                reportDataTAN = contentOfLineTextFile[14];
                reportFHPAN = contentOfLineTextFile[13];
                reportDataForm = contentOfLineTextFile[2];
                reportDataLastUpdatedDate = contentOfLineTextFile[28];
            }
            else if (contentOfLineTextFile[0] == "SP")
            {
                // These values come from the cache, so the SP line is described by the FH line
                // parsed most recently, including one from an earlier call.
                reportData["CompanyName"] = reportDataCompanyName;
                reportData["form"] = reportDataForm;
                reportData["AssessmentYear"] = reportDataAssessmentYear;
                reportData["Name"] = reportDataName;
                reportData["TaxAccountNumber"] = reportDataTAN;
                // CertificateNo comes from field 30, so an SP line needs at least 31 fields or the
                // indexer throws.
                reportData["CertificateNo"] = contentOfLineTextFile[30];
                reportData["LastUpdatedDate"] = reportDataLastUpdatedDate;

                {
                    reportData["DeducteeName"] = contentOfLineTextFile[2];
                    reportData["DeducteePan"] = contentOfLineTextFile[1];

                    reportData["Name"] = reportDataCompanyName;
                    reportData["TAN"] = reportDataTAN;
                    reportData["PAN"] = reportFHPAN;
                }
                
             
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// Doubles every apostrophe, so a'b becomes a''b. The doubled form then flows into the
        /// caret split and into the first-page XML values.
        /// </summary>
        private string RemoveQutes(string strValue)
        {
            string strResult = string.Empty;
            strResult = strValue.Replace("'", "''");
            return strResult;
        }

        #region Getting Assessment Year

        /// <summary>
        /// Flag 0 rebuilds a nine-character yyyy-yyyy year unchanged. Flag 1 adds one to both
        /// years, so 2012-2013 becomes 2013-2014. Flag 2 takes a four-digit year and adds the next
        /// year's last two digits without zero padding, so 2014 becomes 2014-15 and 2008 becomes
        /// 2008-9. Other flags return an empty string.
        /// </summary>
        private string GetAssmtYear(string finYear, int flag)
        {
            string AssmtYear = string.Empty;
            if (flag == 0)
            {
                AssmtYear = finYear.Substring(0, 4) + "-" + finYear.Substring(5, 4);
            }
            if (flag == 1)
            {
                AssmtYear = Convert.ToString(Convert.ToInt32(finYear.Substring(0, 4)) + 1) + "-" + Convert.ToString(Convert.ToInt32(finYear.Substring(5, 4)) + 1);
            }
            if (flag == 2)
            {
                AssmtYear = finYear + "-" + (Convert.ToInt32(finYear.Substring(2, 2)) + 1).ToString();
            }
            return AssmtYear;
        }

        #endregion

        /// <summary>
        /// Loads the workbook into the data-set schema for the given product, year, form and
        /// quarter; if that succeeds, it validates the data and returns the validation result. The
        /// data set comes back through the out parameter even when validation fails. Exceptions are
        /// logged and return false.
        /// </summary>
        public bool GetExcelDataFromCom1and2(out DataSet dsFinalWithData, string strproductName, string strSelectedYear, string strSelectedFormNo, string strSelectedQuarter, string strExcelPath)
        {
            bool excelDataReadExtractDone = false;
            dsFinalWithData = null;
            string strError = "";

            try
            {                
                var strApplicationPath = strAppPath;
                var htSheet = new Hashtable();                
                DataTable dtValidationErrorTrace = null;
                var dataType = false;

                GetExcelData.ToGetExcelData obj = new GetExcelData.ToGetExcelData();

                Print obj2 = new Print(strApplicationPath);

                bool status = obj.PutExcelDataIntoReqDatasetSchema(strproductName, strSelectedYear, strSelectedFormNo, strSelectedQuarter, strExcelPath,
                                                            out dsFinalWithData, out htSheet, out strError);

                if (status)
                {
                    // Validation gets the same product, year, quarter and form as the load, so
                    // both steps use the same configuration.
                    eTdsWizard.DataValidation.DataValidation dataValidation = new eTdsWizard.DataValidation.DataValidation(strproductName, strSelectedYear, strSelectedQuarter, strSelectedFormNo, strApplicationPath);

                    excelDataReadExtractDone = dataValidation.Validate(dsFinalWithData, strExcelPath, out dtValidationErrorTrace, out dataType, out strError);
                }

            }
            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }

            return excelDataReadExtractDone;
        }

        /// <summary>
        /// Builds one data XML and one report per distinct EmployeeSerialNo. With the callers'
        /// arguments (primary table 1, secondary table 0, no key), table 1 rows first receive table
        /// 0's columns, then table 2 and, if present, table 3 are joined on EmployeeSerialNo. When
        /// table 1 or table 0 is empty, the chain starts at table 2 and adds an empty
        /// TotalTaxDeposited column. Errors are logged and shown in a message box, and return
        /// false.
        /// </summary>
        private bool CreateXmlandReportForm1612BA(DataSet dsFinalWithData, string commonColFordtMerge, int indexOFPrimaryTableTobemerged, int indexOFSecondaryTable2Tobemerged
                                                        , string pathReportDesignerXml, string pathToSavePdf, int indexOFPANnumber, string isPreViewRequired)
        {
            bool isValid = false;

            string reportName = string.Empty;

            try
            {
                DataTable dtMerged = new DataTable();
                string employeeSerialColumn = "EmployeeSerialNo";
                int tableCount = dsFinalWithData.Tables.Count;

                if (tableCount > indexOFPrimaryTableTobemerged)
                {
                    if (dsFinalWithData.Tables[indexOFPrimaryTableTobemerged].Rows.Count > 0 && dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged].Rows.Count > 0)
                        dtMerged = MergeTables(dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged], commonColFordtMerge);
                    else
                    {
                        indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                        dtMerged = MergeTables(dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged], commonColFordtMerge);
                        dtMerged.Columns.Add("TotalTaxDeposited");
                    }
                    indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                }

                if (tableCount > indexOFPrimaryTableTobemerged && dsFinalWithData.Tables[indexOFPrimaryTableTobemerged].Rows.Count > 0)
                {
                    dtMerged = MergeTables(dtMerged, dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], employeeSerialColumn);
                    indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                }

                if (tableCount > indexOFPrimaryTableTobemerged)
                {
                    dtMerged = MergeTables(dtMerged, dsFinalWithData.Tables[3], employeeSerialColumn);
                }

                // The incoming PAN index is replaced by the position of PANoftheEmployee; if that
                // column is missing the index is -1, and the row indexer below throws.
                indexOFPANnumber = dtMerged.Columns.IndexOf("PANoftheEmployee");

                reportName = "*_1612BA.xml";

                string finalprintIndivisualDirectory = @strAppPath + @"\Reports\XmlFile\XmlTemp";

                // Clears XmlTemp, removing the data and design files that earlier reports left
                // there.
                CreateFolder(finalprintIndivisualDirectory);

                string panNoFORDelete = string.Empty;
                string newpathReportDesignerXml = string.Empty;

                List<string> lstEmpCode = dtMerged.AsEnumerable().Select(s => s.Field<string>("EmployeeSerialNo")).Distinct().ToList();

                #region For creating XML on BasisOf Employee Serial No
                for (int empIndex = 0; empIndex < lstEmpCode.Count; empIndex++)
                {
                    // CopyToDataTable copies the matching rows into a new table with the merged
                    // schema; at least one row matches, since the serial came from the same table.
                    DataTable dtEmployee = dtMerged.AsEnumerable().Where(s => s.Field<string>("EmployeeSerialNo") == lstEmpCode[empIndex].ToString()).CopyToDataTable<DataRow>();
                    dtEmployee.TableName = "Form16Deductions";

                    for (int temp = 0; temp < dtEmployee.Rows.Count; temp++)
                    {
                        panNoFORDelete = dtEmployee.Rows[temp][indexOFPANnumber].ToString();

                        // Placeholder PAN values cannot tell employees apart, so the file name
                        // falls back to SERIAL-NAME, for example 7-NAME_Data.xml. When an employee
                        // has several rows, the last row decides the name.
                        if ((panNoFORDelete == "PANNOTAVBL") || (panNoFORDelete == "PANINVALID") || (panNoFORDelete == "PANAPPLIED"))
                        {
                            panNoFORDelete = lstEmpCode[empIndex].ToString() + "-" + dtEmployee.Rows[temp]["NameoftheEmployee"].ToString();
                        }

                        for (int col = 0; col < dtEmployee.Columns.Count; col++)
                        {
                            // Column names starting with 80 have that text replaced by Eighte, so
                            // 80C becomes EighteC and the XML element name starts with a letter.
                            // Replace changes every 80 in the name, not only the leading one.
                            // Empty cells are written as 0.
                            if (dtEmployee.Columns[col].ColumnName.StartsWith("80"))
                                dtEmployee.Columns[col].ColumnName = dtEmployee.Columns[col].ColumnName.Replace("80", "Eighte");

                            if (string.IsNullOrEmpty(dtEmployee.Rows[temp][col].ToString()))
                            {
                                dtEmployee.Rows[temp][col] = "0";
                            }
                        }
                    }

                    pathDataSourceXml = finalprintIndivisualDirectory + "\\" + panNoFORDelete + "_Data.xml";
                    dtEmployee.WriteXml(pathDataSourceXml);

                    ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out newpathReportDesignerXml, reportName);
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdf, newpathReportDesignerXml, isPreViewRequired);
                }
                #endregion

                isValid = true;
            }
            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");

                System.Windows.Forms.MessageBox.Show(exe.Message);
            }

            return isValid;
        }

        /// <summary>
        /// Uses the same merge chain and per-employee files as CreateXmlandReportForm1612BA, plus
        /// two columns. MonthCalculation is the number of months left in the financial year for the
        /// selected month, from 12 for April down to 1 for March. C1 is the remaining tax liability
        /// spread over those months. Design files come from *_1612BA_EstSlip.xml through
        /// ChangingConnectionStringInXml_EstSlip.
        /// </summary>
        private bool CreateXmlandReportForm1612BA_EstSlip(DataSet dsFinalWithData, string commonColFordtMerge, int indexOFPrimaryTableTobemerged, int indexOFSecondaryTable2Tobemerged
                                                        , string pathReportDesignerXml, string pathToSavePdf, int indexOFPANnumber, string isPreViewRequired, string strSelectedMonth)
        {
            bool isValid = false;

            string reportName = string.Empty;

            try
            {
                DataTable dtMerged = new DataTable();
                string employeeSerialColumn = "EmployeeSerialNo";
                int tableCount = dsFinalWithData.Tables.Count;

                if (tableCount > indexOFPrimaryTableTobemerged)
                {
                    if (dsFinalWithData.Tables[indexOFPrimaryTableTobemerged].Rows.Count > 0 && dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged].Rows.Count > 0)
                        dtMerged = MergeTables(dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged], commonColFordtMerge);
                    else
                    {
                        indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                        dtMerged = MergeTables(dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged], commonColFordtMerge);
                        dtMerged.Columns.Add("TotalTaxDeposited");
                    }
                    indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                }

                if (tableCount > indexOFPrimaryTableTobemerged && dsFinalWithData.Tables[indexOFPrimaryTableTobemerged].Rows.Count > 0)
                {
                    dtMerged = MergeTables(dtMerged, dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], employeeSerialColumn);
                    indexOFPrimaryTableTobemerged = indexOFPrimaryTableTobemerged + 1;
                }

                if (tableCount > indexOFPrimaryTableTobemerged)
                {
                    dtMerged = MergeTables(dtMerged, dsFinalWithData.Tables[3], employeeSerialColumn);
                }

                indexOFPANnumber = dtMerged.Columns.IndexOf("PANoftheEmployee");

                reportName = "*_1612BA_EstSlip.xml";

                string finalprintIndivisualDirectory = @strAppPath + @"\Reports\XmlFile\XmlTemp";

                CreateFolder(finalprintIndivisualDirectory);

                string panNoFORDelete = string.Empty;
                string empSerialNo = string.Empty;
                string newpathReportDesignerXml = string.Empty;

                List<string> lstEmpCode = dtMerged.AsEnumerable().Select(s => s.Field<string>("EmployeeSerialNo")).Distinct().ToList();
                List<string> lstEmpPan = dtMerged.AsEnumerable().GroupBy(s => s.Field<string>("EmployeeSerialNo")).Select(g => g.First().Field<string>("EmpPAN")).ToList();

                #region For creating XML on BasisOf PAN Number
                for (int empIndex = 0; empIndex < lstEmpCode.Count; empIndex++)
                {
                    DataTable dtEmployeeData = dtMerged.AsEnumerable().Where(s => s.Field<string>("EmployeeSerialNo") == lstEmpCode[empIndex].ToString()).CopyToDataTable<DataRow>();

                    dtEmployeeData.Columns.Add("C1");

                    dtEmployeeData.Columns.Add("MonthCalculation");

                    double taxLiab = 0;
                    double totTaxDeposited = 0;
                    double balTobepaid = 0;

                    totTaxDeposited = 0;

                    // Tax deposited is summed over all of the employee's rows first, so every
                    // row's liability is reduced by the employee total, not by its own deposit.
                    for (int cntRows = 0; cntRows < dtEmployeeData.Rows.Count; cntRows++)
                    {
                        totTaxDeposited = totTaxDeposited + Convert.ToDouble(dtEmployeeData.Rows[cntRows]["TotalTaxDeposited"]);

                    }

                    for (int cntRows = 0; cntRows < dtEmployeeData.Rows.Count; cntRows++)
                    {

                        // Month names must match exactly, in English. Any other text leaves
                        // MonthCalculation empty, the conversion in the division below throws, and
                        // the method ends in its catch.
                        if (strSelectedMonth == "April")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 12;
                        }
                        if (strSelectedMonth == "May")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 11;
                        }
                        if (strSelectedMonth == "June")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 10;
                        }
                        if (strSelectedMonth == "July")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 9;
                        }
                        if (strSelectedMonth == "August")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 8;
                        }
                        if (strSelectedMonth == "September")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 7;
                        }
                        if (strSelectedMonth == "October")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 6;
                        }
                        if (strSelectedMonth == "November")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 5;
                        }
                        if (strSelectedMonth == "December")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 4;
                        }
                        if (strSelectedMonth == "January")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 3;
                        }
                        if (strSelectedMonth == "February")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 2;
                        }
                        if (strSelectedMonth == "March")
                        {
                            dtEmployeeData.Rows[cntRows]["MonthCalculation"] = 1;
                        }

                        // Example: TaxonTotalIncome 60000, Surcharge 0 and EducationCess 2400,
                        // less 12400 deposited, leave 50000. For October (6 months) C1 is about
                        // 8333.33, and a negative balance stores 0.
                        taxLiab = Convert.ToDouble(dtEmployeeData.Rows[cntRows]["TaxonTotalIncome"]) + Convert.ToDouble(dtEmployeeData.Rows[cntRows]["Surcharge"]) +
                                    Convert.ToDouble(dtEmployeeData.Rows[cntRows]["EducationCess"]) - totTaxDeposited;

                        balTobepaid = taxLiab / Convert.ToDouble(dtEmployeeData.Rows[cntRows]["MonthCalculation"]);
                        dtEmployeeData.Rows[cntRows]["C1"] = (balTobepaid > 0) ? balTobepaid : 0;
                    }
                   
                    dtEmployeeData.TableName = "Form16Deductions";

                    empSerialNo = lstEmpCode[empIndex].ToString();
                    panNoFORDelete = lstEmpPan[empIndex].ToString();

                    for (int temp = 0; temp < dtEmployeeData.Rows.Count; temp++)
                    {
                        // Each row's PANoftheEmployee value replaces the EmpPAN taken above, so
                        // the last row decides the file name.
                        panNoFORDelete = dtEmployeeData.Rows[temp][indexOFPANnumber].ToString();

                        if ((panNoFORDelete == "PANNOTAVBL") || (panNoFORDelete == "PANINVALID") || (panNoFORDelete == "PANAPPLIED"))
                        {
                            panNoFORDelete = lstEmpCode[empIndex].ToString() + "-" + dtEmployeeData.Rows[temp]["NameoftheEmployee"].ToString();

                        }

                        for (int col = 0; col < dtEmployeeData.Columns.Count; col++)
                        {
                            if (dtEmployeeData.Columns[col].ColumnName.StartsWith("80"))
                                dtEmployeeData.Columns[col].ColumnName = dtEmployeeData.Columns[col].ColumnName.Replace("80", "Eighte");

                            if (string.IsNullOrEmpty(dtEmployeeData.Rows[temp][col].ToString()))
                            {
                                dtEmployeeData.Rows[temp][col] = "0";
                            }
                        }
                    }
                    // The serial number is part of the name, so two employees with the same PAN
                    // still get separate data files.
                    pathDataSourceXml = finalprintIndivisualDirectory + "\\" + panNoFORDelete + "_" + empSerialNo + "_Data.xml";

                    dtEmployeeData.WriteXml(pathDataSourceXml);

                    // The estimate-slip variant is used so that the four design files it knows are
                    // swapped for their EstSlip counterparts before the connection strings are
                    // set.
                    ChangingConnectionStringInXml_EstSlip(pathDataSourceXml, pathReportDesignerXml, out newpathReportDesignerXml, reportName);
                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdf, newpathReportDesignerXml, isPreViewRequired);

                }
                #endregion for creating XML on BasisOf PAN Number

                isValid = true;
            }
            catch (Exception exe)
            {
                string[] Params = { exe.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));

                System.Windows.Forms.MessageBox.Show(exe.Message);
            }

            return isValid;
        }


        /// <summary>
        /// Writes one data XML and runs one report per merged row, naming each file after the value
        /// in column indexOFPANnumber. The primary table is merged with the secondary on
        /// commonColFordtMerge. When the output path contains Form12BA, the table before the
        /// primary is also joined on the merged table's first column, and each row gets
        /// TotalTaxDeposited summed from table 1. The design path is used as a single file, not a
        /// filter; errors are logged and not rethrown.
        /// </summary>
        private bool CreateXmlandReport(DataSet dsFinalWithData, string commonColFordtMerge, int indexOFPrimaryTableTobemerged, int indexOFSecondaryTable2Tobemerged
                                                        , string pathReportDesignerXml, string pathToSavePdf, int indexOFPANnumber, string isPreViewRequired)
        {
            bool isValid = false;

            DataTable dtMerged = new DataTable();

            try
            {
                dtMerged = MergeTables(dsFinalWithData.Tables[indexOFPrimaryTableTobemerged], dsFinalWithData.Tables[indexOFSecondaryTable2Tobemerged], commonColFordtMerge);

                if (pathToSavePdf.Contains("Form12BA"))
                {
                    // Renaming the first column of the table before the primary, in the caller's
                    // data set, lets MergeTables match it by name; with primary table 3 that is
                    // table 2.
                    dsFinalWithData.Tables[indexOFPrimaryTableTobemerged - 1].Columns[0].ColumnName = dtMerged.Columns[0].ColumnName;
                    commonColFordtMerge = dtMerged.Columns[0].ColumnName;
                    dtMerged = MergeTables(dtMerged, dsFinalWithData.Tables[indexOFPrimaryTableTobemerged - 1], commonColFordtMerge);
                }

                string finalprintIndivisualDirectory = @strAppPath + @"\Reports\XmlFile\XmlTemp";

                CreateFolder(finalprintIndivisualDirectory);

                #region For creating XML on BasisOf PAN Number
                foreach (DataRow dtRow in dtMerged.Rows)
                {
                    DataTable dtMergedRowData = dtMerged.Clone();
                    dtMergedRowData.Rows.Add(dtRow.ItemArray);

                    // Only the 12BA output gets the tax total, and only when table 1 has rows;
                    // otherwise the column is not added.
                    if(pathToSavePdf.Contains("Form12BA") && dsFinalWithData.Tables[1].Rows.Count > 0)
                    {
                        dtMergedRowData.Columns.Add("TotalTaxDeposited", typeof(string));

                        // Sums table 1's TotalTaxDeposited over rows whose key column equals this
                        // row's, treating empty values as 0.0, and formats with F in the current
                        // culture, so 1500 and 2500.5 give 4000.50. No matching row stores 0.
                        var result = from b in dsFinalWithData.Tables[1].AsEnumerable().Where(b => b.Field<string>(commonColFordtMerge).ToString() == dtRow[commonColFordtMerge].ToString())
                                     group b by (b.Field<string>(commonColFordtMerge)) into g
                                     select new
                                     {
                                         TotalTaxDeposited = g.Sum(item => Convert.ToDouble(String.IsNullOrEmpty(item.Field<string>("TotalTaxDeposited")) ? "0.0" : item.Field<string>("TotalTaxDeposited"))).ToString("F")
                                     };
                        if (result.Count() > 0)
                            dtMergedRowData.Rows[0]["TotalTaxDeposited"] = result.FirstOrDefault().TotalTaxDeposited;
                        else
                            dtMergedRowData.Rows[0]["TotalTaxDeposited"] = "0";
                    }

                    for (int temp = 0; temp < dtMergedRowData.Rows.Count; temp++)
                    {
                        for (int col = 0; col < dtMergedRowData.Columns.Count; col++)
                        {
                            if (dtMergedRowData.Columns[col].ColumnName.StartsWith("80"))
                                dtMergedRowData.Columns[col].ColumnName = dtMergedRowData.Columns[col].ColumnName.Replace("80", "Eighte");

                            if (string.IsNullOrEmpty(dtMergedRowData.Rows[temp][col].ToString()))
                            {
                                dtMergedRowData.Rows[temp][col] = "0";
                            }
                        }
                    }

                    // Rows with the same value in that column write the same data file, but each
                    // is rendered before the next is written, because ViewReport waits for the
                    // viewer.
                    pathDataSourceXml = finalprintIndivisualDirectory + "\\" + dtRow[indexOFPANnumber].ToString() + "_Data.xml";
                    dtMergedRowData.WriteXml(pathDataSourceXml);

                    string newpathReportDesignerXml;
                    // An empty filter makes ChangingConnectionStringInXml treat
                    // pathReportDesignerXml as the one design file to copy.
                    ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out newpathReportDesignerXml, "");

                    ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdf, newpathReportDesignerXml, isPreViewRequired);
                }
                #endregion for creating XML on BasisOf PAN Number
            }
            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }

            return isValid;
        }

        /// <summary>
        /// Prepares the design file that the report viewer reads. With an empty filter,
        /// pathReportDesignerXml is itself the design file; otherwise every file in that folder
        /// matching the filter is processed. Each file has every DataSource ConnectionString set to
        /// pathDataSourceXml and its first Name element set to the new base name, then is saved at
        /// the data path with _Data.xml changed to _Design.xml. Several matches save to that one
        /// path, so the last file processed is the one kept. No match leaves the out value empty,
        /// and failures are logged.
        /// </summary>
        public void ChangingConnectionStringInXml(string pathDataSourceXml, string pathReportDesignerXml, out string newpathReportDesignerXml, string XmlFilterForMoreThan1File)
        {
            newpathReportDesignerXml = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                string[] xmlFileNAmesWhereConnectionStringHasToBeChanged;
                // A null or empty filter selects single-file mode; any other text is a search
                // pattern for Directory.GetFiles.
                if(string.IsNullOrEmpty(XmlFilterForMoreThan1File))
                {
                    xmlFileNAmesWhereConnectionStringHasToBeChanged = new string[1];
                    xmlFileNAmesWhereConnectionStringHasToBeChanged[0] = pathReportDesignerXml;
                }
                else
                    xmlFileNAmesWhereConnectionStringHasToBeChanged = Directory.GetFiles(pathReportDesignerXml, XmlFilterForMoreThan1File);
                
                foreach (string fileName in xmlFileNAmesWhereConnectionStringHasToBeChanged)
                {
                    // One XmlDocument is reused, and Load replaces its previous content, so
                    // nothing carries over from one file to the next.
                    doc.Load(fileName);
                    XmlNodeList DataSources = doc.GetElementsByTagName("DataSource");

                    foreach (XmlNode ds in DataSources)
                        ds.SelectSingleNode("ConnectionString").InnerText = pathDataSourceXml;

                    // For example, a data path ending in XmlTemp\Form27QData_Data.xml gives
                    // XmlTemp\Form27QData_Design.xml, and the Name element becomes
                    // Form27QData_Design.
                    newpathReportDesignerXml = pathDataSourceXml.Replace("_Data.xml", "_Design.xml");
                    string nameOfFile = newpathReportDesignerXml.Split('\\').Last().Split('.').First();
                    doc.GetElementsByTagName("Name")[0].ChildNodes[0].Value = nameOfFile;

                    doc.Save(newpathReportDesignerXml);
                }
            }
            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }

        /// <summary>
        /// Same as ChangingConnectionStringInXml, except that four specific design-file paths under
        /// one fixed install folder are swapped for their EstSlip counterparts before loading; any
        /// other matched file is loaded as found.
        /// </summary>
        public void ChangingConnectionStringInXml_EstSlip(string pathDataSourceXml, string pathReportDesignerXml, out string newpathReportDesignerXml, string XmlFilterForMoreThan1File)
        {
            newpathReportDesignerXml = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                string[] xmlFileNAmesWhereConnectionStringHasToBeChanged;
                if (string.IsNullOrEmpty(XmlFilterForMoreThan1File))
                {
                    xmlFileNAmesWhereConnectionStringHasToBeChanged = new string[1];
                    xmlFileNAmesWhereConnectionStringHasToBeChanged[0] = pathReportDesignerXml;
                }
                else
                    xmlFileNAmesWhereConnectionStringHasToBeChanged = Directory.GetFiles(pathReportDesignerXml, XmlFilterForMoreThan1File);

                string tmpFileName = "";

                foreach (string fileName in xmlFileNAmesWhereConnectionStringHasToBeChanged)
                {
                    tmpFileName = fileName;

                    // These are exact, case-sensitive comparisons of full paths, so a swap happens
                    // only when the design folder resolves to that folder in that same spelling.
                    if (tmpFileName == @"C:\eTds1819\Reports\XmlFile\ChallanDetails16_1612BA.xml")
                    {
                        tmpFileName = @"C:\eTds1819\Reports\XmlFile\ChallanDetails16_1612BA_EstSlip.xml";
                        doc.Load(tmpFileName);
                    }
                    else if (tmpFileName == @"C:\eTds1819\Reports\XmlFile\Form12BA16_1612BA.xml")
                    {
                        tmpFileName = @"C:\eTds1819\Reports\XmlFile\Form_12BA16_1612BA_EstSlip.xml";
                        doc.Load(tmpFileName);
                    }
                    else if (tmpFileName == @"C:\eTds1819\Reports\XmlFile\Form_1612BA.xml")
                    {
                        tmpFileName = @"C:\eTds1819\Reports\XmlFile\Form_1612BA_EstSlip.xml";
                        doc.Load(tmpFileName);
                    }
                    else if (tmpFileName == @"C:\eTds1819\Reports\XmlFile\Verification16_1612BA")
                    {
                        tmpFileName = @"C:\eTds1819\Reports\XmlFile\Verification16_1612BA_EstSlip.xml";
                        doc.Load(tmpFileName);
                    }
                    else
                    {
                        doc.Load(fileName);
                    }
                    
                    XmlNodeList DataSources = doc.GetElementsByTagName("DataSource");

                    foreach (XmlNode ds in DataSources)
                        ds.SelectSingleNode("ConnectionString").InnerText = pathDataSourceXml;

                    newpathReportDesignerXml = pathDataSourceXml.Replace("_Data.xml", "_Design.xml");
                    string nameOfFile = newpathReportDesignerXml.Split('\\').Last().Split('.').First();
                    doc.GetElementsByTagName("Name")[0].ChildNodes[0].Value = nameOfFile;

                    doc.Save(newpathReportDesignerXml);


                }
            }
            catch (Exception exe)
            {
                eTdsWizard.ErrorTracing.Logger.WriteLog(exe.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
            }
        }


        /// <summary>
        /// Deletes every file with the given extension in one folder. For example,
        /// XmlTemp\a_Data.xml with .xml clears all .xml files in XmlTemp.
        /// </summary>
        private void DeleteTempFiles(string fileorFolderPath, string extension)
        {
            string[] temp;

            // A dot anywhere in the path makes it count as a file path, so its last segment is
            // removed to get the folder.
            if (fileorFolderPath.Contains("."))
            {
                temp = fileorFolderPath.Split('\\');
                string fileName = temp[temp.Length - 1];
                fileorFolderPath = fileorFolderPath.Replace(@"\" + fileName, "");
            }

            DirectoryInfo p = new DirectoryInfo(fileorFolderPath);

            FileInfo[] files = p.GetFiles("*" + extension);

            for (int i = 0; i < files.Length; i++)
            {
                files[i].Delete();
            }
        }

        /// <summary>
        /// Runs the report viewer hidden, without the shell, with four quoted arguments: data XML,
        /// output folder, design XML and preview flag. It blocks until the viewer exits, so reports
        /// are produced one after another. A failure to start is logged and not rethrown.
        /// </summary>
        private void ViewReport(string pathReportViewerExe, string pathDataSourceXml, string pathToSavePdf, string pathReportDesignerXml, string isPreViewRequired)
        {
            Process p = new Process();

            try
            {
                p.StartInfo.FileName = pathReportViewerExe;
                // Each argument is wrapped in plain quotes without escaping, so a path ending in a
                // backslash would escape its closing quote under Windows parsing.
                p.StartInfo.Arguments = "\"" + pathDataSourceXml + "\" \"" + pathToSavePdf + "\" \"" + pathReportDesignerXml + "\" \"" + isPreViewRequired + "\"";
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception exe)
            {
                string[] Params = { exe.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
            }
            finally
            {
                // Any flag other than N waits again and closes the process before the object is
                // disposed.
                if (isPreViewRequired == "N")
                {

                }
                else
                {
                    p.WaitForExit();
                    p.Close();
                }
                p.Dispose();
            }


        }

        /// <summary>
        /// For each PDF in the Part A folder, takes the file-name prefix as the PAN and starts the
        /// merge utility. The inputs go in this order: the PAN's first page, the Part A file, the
        /// PAN's Part B file and the PAN's 12BA file. The output is written to the target folder
        /// under the Part A file name. Returns true when Part A holds any PDF; the merges are not
        /// awaited.
        /// </summary>
        public bool MergePDFMoreThanOne(string strMergeUtility, string strPartAPath, string strFirstPagePath, string strPartBPath, string str12BAPath, string strTargetPath)
        {
            bool isValid = false;

            string[] permAssetsPdfFiles;
           
            string strOrgTargetPath = strTargetPath;

            permAssetsPdfFiles = Directory.GetFiles(strPartAPath, "*.pdf");


            if (permAssetsPdfFiles.Length > 0)
            {
                string pdfPATH1A = string.Empty;
                string pdfPATH1AFileName = string.Empty;
                string panNumber1A = string.Empty;

                string pdfPartAFilePath = string.Empty;
                string pdfPATH1BFilePath = string.Empty;

                string pdf12BAPath = string.Empty;

                foreach (string pdfFileName in permAssetsPdfFiles)
                {
                    pdfPATH1A = pdfFileName;
                    panNumber1A = Path.GetFileName(pdfPATH1A).Split('.').First().Split('_').First();

                    // Each path keeps a leading space and its own quotes, so the parts can be
                    // joined straight into one argument string.
                    pdfPATH1AFileName = " \"" + strFirstPagePath + "\\" + panNumber1A + ".pdf\"";
                    pdfPartAFilePath = " \"" + pdfPATH1A + "\"";
                    pdfPATH1BFilePath = " \"" + strPartBPath + "\\" + panNumber1A + ".pdf\"";
                    pdf12BAPath = " \"" + str12BAPath + "\\" + panNumber1A+ ".pdf\"";

                    // The target is reset for every file, because the NotFoundInExcel suffix
                    // applies only to the current PAN.
                    strTargetPath = strOrgTargetPath;

                    // A missing file's slot becomes a single space, so the argument list simply
                    // leaves that part out.
                    if (!System.IO.File.Exists(strFirstPagePath + "\\" + panNumber1A + ".pdf"))
                        pdfPATH1AFileName = " ";
                    
                    // Without a Part B file, the merged output goes into a NotFoundInExcel
                    // subfolder of the target, created on first need.
                    if (!System.IO.File.Exists(strPartBPath + "\\" + panNumber1A + ".pdf"))
                    {
                        pdfPATH1BFilePath = " ";
                        strTargetPath = strTargetPath + "\\" + "NotFoundInExcel";

                        if (!Directory.Exists(strTargetPath))
                        {
                            Directory.CreateDirectory(strTargetPath);
                        }
                    }
                    
                    if (!System.IO.File.Exists(str12BAPath + "\\" + panNumber1A + ".pdf"))
                        pdf12BAPath = " ";

                    // The utility is looked up in the shared static pathTracesExe, which
                    // GeneratingForm16 sets to the application folder before it calls this method.
                    Process.Start(new ProcessStartInfo(pathTracesExe + "\\" +strMergeUtility, pdfPATH1AFileName + pdfPartAFilePath + pdfPATH1BFilePath + pdf12BAPath + " cat output \"" + strTargetPath + "\\" + Path.GetFileName(pdfFileName) + "\"") { CreateNoWindow = true, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true, RedirectStandardError = true });
                    isValid = true;
                }

            }

            return isValid;
        }



        /// <summary>
        /// Spells a whole number in words with Indian grouping into units, thousands, lakhs and
        /// crores. For example, 1234567 gives Twelve Lakh Thirty Four Thousand Five Hundred and
        /// Sixty Seven, and 45 gives and Forty Five. Zero returns Zero, and negative numbers get a
        /// Minus prefix.
        /// </summary>
        public string NumbersToWords(Int64 inputNumber)
        {
            Int64 no=inputNumber;
            if (no == 0)
                return
                    "Zero";

            long[] numArray = new long[4];
            int first = 0;

            Int64 u, h, t;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (no < 0)
            {
                sb.Append("Minus ");
                no = -no;
            }
            string[] words0 = {"" ,"One ", "Two ", "Three ", "Four ", 
                "Five " ,"Six ", "Seven ", "Eight ", "Nine "};
            string[] words1 = {"Ten ", "Eleven ", "Twelve ", "Thirteen ", "Fourteen ", 
                "Fifteen ","Sixteen ","Seventeen ","Eighteen ", "Nineteen "};
            string[] words2 = {"Twenty ", "Thirty ", "Forty ", "Fifty ", "Sixty ", 
                "Seventy ","Eighty ", "Ninety "};
            string[] words3 = { "Thousand ", "Lakh ", "Crore " };
            // Worked for 1234567: numArray[0] is 567, and numArray[1] starts at 1234 and
            // numArray[2] at 12. Subtracting 100 times the lakh count leaves 34 thousands, and
            // with numArray[3] at 0 the lakh group stays 12.
            numArray[0] = no % 1000; // units
            numArray[1] = no / 1000;
            numArray[2] = no / 100000;
            numArray[1] = numArray[1] - 100 * numArray[2]; // thousands
            numArray[3] = no / 10000000; // crores
            numArray[2] = numArray[2] - 100 * numArray[3]; // lakhs
            // first is the highest non-zero group among crore, lakh and thousand; it stays 0 below
            // 1000, so only the units group is spelled.
            for (int i = 3; i > 0; i--)
            {
                if (numArray[i] != 0)
                {
                    first = i;
                    break;
                }
            }
            // Each group is spelled with at most three digits. The crore group takes all remaining
            // digits, so it must stay below 1000 (inputs up to 9,999,999,999) for words0[h] to
            // stay within the array.
            for (int i = first; i >= 0; i--)
            {
                if (numArray[i] == 0) continue;
                u = numArray[i] % 10; // ones  
                t = numArray[i] / 10; // tens

                h = numArray[i] / 100; // hundreds
                t = t - 10 * h; // tens

                // Only the crore and units groups can exceed 99, so a hundreds word appears only
                // there.
                if (h > 0) sb.Append(words0[h] + "Hundred ");

                if (u > 0 || t > 0)
                {
                    // An and comes before the tens and ones whenever hundreds were written or this
                    // is the units group, which is why totals below 100 begin with and.
                    if (h > 0 || i == 0) sb.Append("and ");

                    // t of 0 spells the single digit, t of 1 picks the teen word, and t of 2 or
                    // more indexes words2 from Twenty, so t 3 and u 4 give Thirty Four.
                    if (t == 0) sb.Append(words0[u]);

                    else if (t == 1) sb.Append(words1[u]);
                    else sb.Append(words2[t - 2] + words0[u]);
                }
                if (i != 0) sb.Append(words3[i - 1]);
            }

            return sb.ToString().TrimEnd();
        }

        /// <summary>
        /// Rewrites the data set in place using config files chosen from MasterConfig.xml by form,
        /// product and year among active rows. Date columns that the Excel mapping config marks as
        /// Date are converted from ddMMyyyy to the current culture's short date. Columns that the
        /// validation config ties to an enum have their codes replaced by the full ComboVal from
        /// EnumConfig.xml. Failures on single dates and in enum mapping are logged and skipped, and
        /// the same data set object is returned.
        /// </summary>
        public DataSet GetEnumConfigData(DataSet dsFinalWithData, string formNumber, string productName, string selectedYear)
        {
            List<string> strEnumVal = new List<string>();
            List<string> strMultiEnumVal = new List<string>();
            List<string> strColumnName = new List<string>();
            List<string> strDate = new List<string>();
            List<string> strEnumColumnName = new List<string>();
            string strFormatedDate = string.Empty;

            LoadConfigFiles loadConfigFiles = new LoadConfigFiles();

            DataTable dtMasterConfig = loadConfigFiles.LoadingConfigFiles("MasterConfig.xml");


            // Both names come from the first active row matching form, product and year; with no
            // match they are null.
            string nameOfValidationXml = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == formNumber && s.Field<string>("ProductName") == productName
                                                                                          && s.Field<string>("FinYear") == selectedYear && s.Field<string>("Active") == "true")
                                                                                           .Select(s => s.Field<string>("ValidationConfigName")).FirstOrDefault();
            string nameOfExceTemplateXml = dtMasterConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == formNumber && s.Field<string>("ProductName") == productName
                                                                                         && s.Field<string>("FinYear") == selectedYear && s.Field<string>("Active") == "true").
                                                                                    Select(s => s.Field<string>("ExcelMappingName")).FirstOrDefault();


            DataTable dtEnumConfig = loadConfigFiles.LoadingConfigFiles(nameOfValidationXml);
            DataTable dtMapConfig = loadConfigFiles.LoadingConfigFiles(nameOfExceTemplateXml);

            for (int i = 0; i < dsFinalWithData.Tables.Count; i++)
            {
                // The projection uses Print as a holder for enum id and column pairs. Each time
                // the query is enumerated it builds new Print objects, and the parameterless
                // constructor resets the shared pathTracesExe to the current directory's
                // Reports\Exe folder.
                var tableEnumColumns = dtEnumConfig.AsEnumerable().Where(x => x.Field<string>("Enum") != null && x.Field<string>("TableName") == dsFinalWithData.Tables[i].TableName && x.Field<string>("FormNo") == formNumber)
                                                            .Select(x => new Print
                                                            {
                                                                EnumID = x.Field<string>("Enum").ToString(),
                                                                EnumColumn = x.Field<string>("Column").ToString()
                                                            });

                // Only columns whose FormateType is Date in the mapping config are reformatted;
                // other columns keep their text.
                strColumnName = dtMapConfig.AsEnumerable().Where(s => s.Field<string>("FormNo") == formNumber && s.Field<string>("TableName") == dsFinalWithData.Tables[i].TableName && s.Field<string>("FormateType") == "Date").Select(s => s.Field<string>("Column")).ToList();

                for (int j = 0; j < strColumnName.Count; j++)
                {
                    for (int temp = 0; temp < dsFinalWithData.Tables[i].Rows.Count; temp++)
                    {
                        try
                        {
                            // The column's values are read again for each row before that row's
                            // cell is replaced. 05062013 becomes the short form of 5 June 2013 in
                            // the current culture, such as 6/5/2013 under en-US. A value not in
                            // ddMMyyyy throws, is logged, and leaves the cell unchanged.
                            strDate = (from s in dsFinalWithData.Tables[i].AsEnumerable()
                                       select s.Field<string>(strColumnName[j].ToString())).ToList();
                            strFormatedDate = FormatedDate(strDate[temp].ToString());
                            dsFinalWithData.Tables[i].Rows[temp][strColumnName[j].ToString()] = strFormatedDate;
                        }
                        catch (Exception ex)
                        {
                            eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + System.Reflection.MethodBase.GetCurrentMethod().Name.ToString() + "()");
                        }
                    }
                }

                // Enum expansion runs only when the table has more than one enum-mapped column; a
                // table with exactly one such column is left as it is.
                if (tableEnumColumns.Count() > 1)
                {

                    try
                    {
                        DataTable dtMultiValueEnum = loadConfigFiles.LoadingConfigFiles("EnumConfig.xml");


                        strEnumVal = tableEnumColumns.Select(s => s.EnumID).ToList();
                        strEnumColumnName = tableEnumColumns.Select(s => s.EnumColumn).ToList();

                        for (int cols = 0; cols < dsFinalWithData.Tables[i].Columns.Count; cols++)
                        {
                            for (int j = 0; j < strEnumColumnName.Count; j++)
                            {
                                if (dsFinalWithData.Tables[i].Columns[cols].ColumnName == strEnumColumnName[j].ToString())
                                {
                                    // Every ComboVal listed for that enum id is tried against each
                                    // row of the column.
                                    strMultiEnumVal = (from d in dtMultiValueEnum.AsEnumerable() where d.Field<string>("EnumID") == strEnumVal[j].ToString() select d.Field<string>("ComboVal")).ToList();
                                    for (int j2 = 0; j2 < strMultiEnumVal.Count; j2++)
                                    {
                                        for (int temp = 0; temp < dsFinalWithData.Tables[i].Rows.Count; temp++)
                                        {
                                            // A cell matches when it equals the text before the
                                            // first hyphen of a ComboVal, so cell 2 with ComboVal
                                            // 2-Text becomes 2-Text. The codes Y, N, 195, 194 and
                                            // 193 are left as they are.
                                            if (strMultiEnumVal[j2].Split('-').First() == dsFinalWithData.Tables[i].Rows[temp][strEnumColumnName[j].ToString()].ToString())


                                                if (strMultiEnumVal[j2].Split('-').First() != "Y" && strMultiEnumVal[j2].Split('-').First() != "N" && strMultiEnumVal[j2].Split('-').First() != "195" && strMultiEnumVal[j2].Split('-').First() != "194" && strMultiEnumVal[j2].Split('-').First() != "193")

                                                {
                                                    dsFinalWithData.Tables[i].Rows[temp][strEnumColumnName[j].ToString()] = strMultiEnumVal[j2];

                                                }
                                        }

                                    }
                                }
                            }

                        }
                    }

                    catch (Exception ex)
                    {
                        string[] Params = { ex.Message, " ", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString(), " ", System.Reflection.MethodBase.GetCurrentMethod().Name.ToString(), "()" };
                        eTdsWizard.ErrorTracing.Logger.WriteLog(string.Concat(Params));
                    }
                }
            }
            return dsFinalWithData;
        }

        /// <summary>
        /// Parses exactly eight digits as day, month and year with the invariant culture, then
        /// prints the current culture's short date. Input in any other form throws FormatException
        /// to the caller.
        /// </summary>
        public string FormatedDate(string Date)
        {
            string dateObtained = string.Empty;
            dateObtained = DateTime.ParseExact(Date, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture).ToShortDateString();
            return dateObtained;
        }

        /// <summary>
        /// Renders the Form 16A summary without amount-in-words or date columns. Tables 1 and 0 are
        /// joined on BatchNumber, table 2 rows then receive those columns on BatchNumber, and the
        /// data goes to Form16AData_Data.xml with the *Form16A26Q.xml design. Nothing here catches
        /// exceptions, and the result is true once the viewer returns.
        /// </summary>
        public bool Form16A26Q(DataSet dsFinalWithData, string strExcelfilePath, string strSelectedFormNo, string strproductName, string strSelectedYear, string strSelectedQuarter, string isPreViewRequired)
        {
            bool isValid = false;

            string pathXmlTemp = @strAppPath + @"\Reports\XmlFile\XmlTemp";
            pathReportDesignerXml = @strAppPath + @"\Reports\XmlFile";
            string pathToSavePdfFile = @strAppPath + @"\Reports\Form" + strSelectedFormNo;
            DataTable dtWithTableMarge = new DataTable();
            DataTable dtWithTableMarge_Annex = new DataTable();
            string reportDesignerXmlFilteredPath = string.Empty;
            if (!Directory.Exists(pathXmlTemp))
            {
                CreateFolder(pathXmlTemp);
            }
            CreateFolder(pathToSavePdfFile);
            // Table 1 rows first receive table 0's columns by BatchNumber; table 2 rows then
            // receive that result's columns by the same key.
            dtWithTableMarge = MergeTables(dsFinalWithData.Tables[1], dsFinalWithData.Tables[0], "BatchNumber");         
            dtWithTableMarge = MergeTables(dsFinalWithData.Tables[2], dtWithTableMarge, "BatchNumber");
                dtWithTableMarge.TableName = "Form16AData";
                pathDataSourceXml = pathXmlTemp + "\\" + dtWithTableMarge.TableName + "_Data.xml";
                dtWithTableMarge.WriteXml(pathDataSourceXml);
                ChangingConnectionStringInXml(pathDataSourceXml, pathReportDesignerXml, out reportDesignerXmlFilteredPath, "*Form16A26Q.xml");
                ViewReport(reportViwerExePath, pathDataSourceXml, pathToSavePdfFile, reportDesignerXmlFilteredPath, isPreViewRequired);
                isValid = true;

            return isValid;
        }
        #endregion
    }
}
