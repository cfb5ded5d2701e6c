/*
 * Builds the delimited text of an eTDS file from DataSets held on CreateeTDSFile and writes it to
 * disk. For the Correction product, CreateFinalTextFile loads configuration and runs a fixed
 * sequence of correction and recount steps over the passed DataSet. It then applies form- and
 * quarter-specific zeroing, stores the DataSet in the dsFinalData field and calls
 * GetFinalTextDumpToCreateTextFile. That method walks dtConfigFiltered, emits each parent row
 * followed by its matched child rows, and numbers every line with one running counter. A second
 * pass trims trailing characters from lines according to the markers they contain, and both
 * methods log failures and rethrow a new Exception that carries only the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using eTDSWizard.InitialLoadConfigFile;
using eTdsWizard.ErrorTracing;
using System.Reflection;


namespace eTdsWizard.CreateTextFile
{
    public partial class CreateeTDSFile
    {
        /// <summary>
        /// Reads the dsFinalData and dtConfigFiltered fields rather than parameters, so both must
        /// be filled before the call; CreateFinalTextFile assigns dsFinalData right before calling.
        /// strproductName plays no part in the output. The result holds one line per emitted
        /// record, each ending with a newline.
        /// </summary>
        private StringBuilder GetFinalTextDumpToCreateTextFile(string strSeparator, string strproductName)
        {
            // Raw output of the first pass, with rows joined by Environment.NewLine. It is split
            // back into lines for the trimming pass at the end of the method.
            StringBuilder secondLevelTableData = new StringBuilder();
            string strTableName = null;
            int w, intRowIndex;
            // Running line number shared by parent and child rows across all config tables. It is
            // written in place of column 0, so the first emitted row gets 1, the next 2, and so
            // on, whichever table they come from.
            int rowIndex = 0;
            string strRepeatWithChildTable;
            string strPK, strFK;
            string[] strArrRepeatWithChildTable = null;
            // Holds the filtered and sorted child rows for one child table name. It is reset to
            // null per child so a table matched for an earlier name is never added twice.
            DataTable dtRepeatTableChild = new DataTable();

            // Reused for every parent row and emptied with Reset at the end of each row. The order
            // in which tables are added decides which branch of the emitting loop runs.
            DataSet dsMatchedChildTables = new DataSet();

            // Looking a table up by name and reading back TableName yields the name as stored in
            // the DataSet. If the table is absent, the indexer returns null, and the
            // NullReferenceException lands in the outer catch.
            string strChallanDetailsTableName = dsFinalData.Tables["ChallanDetails"].TableName;
            string strDeducteeDetailsTableName = dsFinalData.Tables["DeducteeDetails"].TableName;
            StringBuilder stb;
            try
            {
                // Each config row names one parent table, in output order. A table listed here but
                // missing from dsFinalData throws at the Rows access below and aborts the whole
                // dump.
                for (int i = 0; i < dtConfigFiltered.Rows.Count; i++)
                {
                    strTableName = dtConfigFiltered.Rows[i]["TableName"].ToString();
                    strRepeatWithChildTable = dtConfigFiltered.Rows[i]["RepeatWithChildTable"].ToString();
                    strPK = dtConfigFiltered.Rows[i]["PK"].ToString();
                    strFK = dtConfigFiltered.Rows[i]["FK"].ToString();
                    // The comma lists are read by position. FK[0] and PK[0] link child to parent,
                    // PK[1] and FK[1] link challan to deductee (FK[1] is also the challan sort
                    // key), and PK[2] with FK[3] or FK[4] link salary rows to their children. Too
                    // few entries raise IndexOutOfRangeException only when that position is
                    // reached.
                    strArrRepeatWithChildTable = strRepeatWithChildTable.Split(',');
                    string[] strArrFK = strFK.Split(',');
                    string[] strPrimeryKey = strPK.Split(',');
                    string CHPK = string.Empty;
                    string CHFK = string.Empty;
                    // Parent rows are written in DataTable order; no sorting is applied to the
                    // parent table itself.
                    for (intRowIndex = 0; intRowIndex <= dsFinalData.Tables[strTableName].Rows.Count - 1; intRowIndex++)
                    {
                        // Incremented before the row is written, so the counter is 1-based.
                        rowIndex++;

                        for (int j = 0; j <= dsFinalData.Tables[strTableName].Columns.Count - 1; j++)
                        {
                            // Column 0 is replaced by the running line number. Every other column
                            // is prefixed with the separator, giving e.g. "3^a^b" for a
                            // three-column row when strSeparator is "^".
                            if (j == 0)
                                secondLevelTableData.Append(rowIndex);
                            else
                                secondLevelTableData.Append(strSeparator + dsFinalData.Tables[strTableName].Rows[intRowIndex][j].ToString());
                        }
                        //Code for Child Table Fetched from condition CHILDTABLENAME
                        if (strRepeatWithChildTable != "")
                        {

                            // Runs once per comma-separated child name, in config order. Each
                            // child with matching rows is appended to dsMatchedChildTables in that
                            // order.
                            for (w = 0; w <= strArrRepeatWithChildTable.Count() - 1; w++)
                            {
                                dtRepeatTableChild = null;

                                try
                                {
                                    // Children that are absent or empty are skipped silently,
                                    // leaving dtRepeatTableChild null so nothing is added.
                                    if (dsFinalData.Tables.Contains(strArrRepeatWithChildTable[w].ToString()) && dsFinalData.Tables[strArrRepeatWithChildTable[w]].Rows.Count > 0)
                                    {
                                        // CopyToDataTable throws InvalidOperationException on an
                                        // empty sequence, so the same filter is counted first. The
                                        // match compares the child's FK[0] string field with the
                                        // parent's PK[0] value turned to a string, so a DBNull
                                        // parent key compares as "".
                                        if (dsFinalData.Tables[strArrRepeatWithChildTable[w]].AsEnumerable().
                                             Where(s => s.Field<string>(strArrFK[0]) ==
                                            dsFinalData.Tables[strTableName].Rows[intRowIndex][strPrimeryKey[0]].ToString()).Count() > 0)
                                        {
                                            dtRepeatTableChild = dsFinalData.Tables[strArrRepeatWithChildTable[w]].AsEnumerable()
                                           .Where(s => s.Field<string>(strArrFK[0]) ==
                                            dsFinalData.Tables[strTableName].Rows[intRowIndex][strPrimeryKey[0]].ToString()).CopyToDataTable();
                                            // CopyToDataTable returns an unnamed table. The source
                                            // name is copied over because the switch below and the
                                            // later name comparisons depend on it.
                                            dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;

                                            // Each known child is re-sorted numerically by its
                                            // record-number column; int.Parse means "10" sorts
                                            // after "9". Only InvalidOperationException is
                                            // absorbed below, so a FormatException from a
                                            // non-numeric key escapes to the outer catch and stops
                                            // the dump. Unlisted names keep their source order.
                                            switch (dtRepeatTableChild.TableName.ToUpper())
                                            {
                                                // Challan rows sort by the column named in FK[1],
                                                // the same column later used to match deductees to
                                                // challans.
                                                case "CHALLANDETAILS":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>(strArrFK[1]))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;

                                                case "DEDUCTEEDETAILS":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("DeducteeRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;

                                                case "SALARYDETAILS":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SerialNumberofEmployee"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;

                                                case "SECTION16DETAILS":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SDRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;
                                                // The '#'-suffixed names are further tables of the
                                                // same shape; they sort by the same key as the base
                                                // name.
                                                case "SECTION16DETAILS#":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SDRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;
                                                case "SECTION16DETAILS##":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SDRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;

                                                case "CHAPVIADETAILS":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SalaryDetailRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;
                                                case "CHAPVIADETAILS#":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SalaryDetailRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;
                                                case "CHAPVIADETAILS##":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SalaryDetailRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;

                                                // All VIA variants, from zero to eleven trailing
                                                // '#', share one sort key.
                                                case "VIA":
                                                case "VIA#":
                                                case "VIA##":
                                                case "VIA###":
                                                case "VIA####":
                                                case "VIA#####":
                                                case "VIA######":
                                                case "VIA#######":
                                                case "VIA########":
                                                case "VIA#########":
                                                case "VIA##########":
                                                case "VIA###########":
                                                    dtRepeatTableChild = dtRepeatTableChild.AsEnumerable()
                                                        .OrderBy(r => int.Parse(r.Field<string>("SDChapVIADetailsRecordNo"))).CopyToDataTable();
                                                    dtRepeatTableChild.TableName = dsFinalData.Tables[strArrRepeatWithChildTable[w]].TableName;
                                                    break;
                                            }

                                        }

                                    }
                                }
                                catch (InvalidOperationException)
                                {
                                    // An empty table has zero rows, so the check below keeps it
                                    // out of dsMatchedChildTables.
                                    dtRepeatTableChild = new DataTable();
                                }
                                if (dtRepeatTableChild != null && dtRepeatTableChild.Rows.Count >= 1)
                                {
                                    // dsMatchedChildTables collects the matched child tables for this one
                                    // parent row. It is cleared with Reset() after the row is
                                    // written.
                                    dsMatchedChildTables.Tables.Add(dtRepeatTableChild);
                                }

                            }
                            // intLastMatchedChildTableIndex is taken before the fallback below, so tables copied in by
                            // that fallback stay at -1 and the emitting loop does not visit them.
                            int intLastMatchedChildTableIndex = dsMatchedChildTables.Tables.Count - 1;
                            // Fallback applies only when no child matched and dsFinalData has more
                            // than four tables. It copies every table from SalaryDetails to the
                            // end of dsFinalData, in dsFinalData order.
                            if (intLastMatchedChildTableIndex == -1 && dsFinalData.Tables.Count > 4)
                            {
                                dsMatchedChildTables = new DataSet();
                                for (int y = dsFinalData.Tables.IndexOf("SalaryDetails"); y < dsFinalData.Tables.Count; y++)
                                {
                                    dsMatchedChildTables.Tables.Add(dsFinalData.Tables[y].Copy());
                                    dsMatchedChildTables.AcceptChanges();
                                }
                            }

                            // newI counts progress through the emitting branches and is assigned
                            // to i1 to skip ahead. newJ walks the tables after the current one.
                            int newI = 0, newJ = 0;
                            // i1 is reassigned inside the body, so this loop does not step through
                            // every table. The branches below jump to SalaryDetails or past the
                            // last index.
                            for (int i1 = 0; i1 <= intLastMatchedChildTableIndex; i1++)
                            {
                                // strChallanDetailsTableName holds the ChallanDetails table
                                // name and strDeducteeDetailsTableName holds DeducteeDetails, as assigned at the
                                // top. This branch therefore writes challan rows, each followed by
                                // its deductee rows.
                                if (dsMatchedChildTables.Tables[i1].TableName == strChallanDetailsTableName)
                                {

                                    for (int i2 = 0; i2 <= dsMatchedChildTables.Tables[i1].Rows.Count - 1; i2++)
                                    {
                                        secondLevelTableData.Append(Environment.NewLine);
                                        rowIndex++;

                                        for (int j = 0; j <= dsMatchedChildTables.Tables[i1].Columns.Count - 1; j++)
                                        {
                                            if (j == 0)
                                                secondLevelTableData.Append(rowIndex);
                                            else
                                                secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[i1].Rows[i2][j].ToString());
                                        }

                                        // Deductee rows are written only when the table right
                                        // after the challan table in dsMatchedChildTables is the deductee
                                        // table. The order in which they were added therefore
                                        // matters.
                                        if (i1 < intLastMatchedChildTableIndex)
                                        {
                                            // newI grows by one per challan row that has a
                                            // following deductee table. That count later becomes
                                            // the next i1.
                                            if (dsMatchedChildTables.Tables[i1 + 1].TableName == strDeducteeDetailsTableName)
                                            {
                                                newI++;
                                                newJ = i1 + 1;
                                                // The deductee table sits at i1 + 1, so this loop
                                                // normally runs once with newJ at that index.
                                                for (; newJ <= dsMatchedChildTables.Tables.IndexOf(strDeducteeDetailsTableName); newJ++)
                                                {

                                                    // Challan-to-deductee matching uses the second
                                                    // entries of the PK and FK lists, unlike the first
                                                    // entries used for the parent link.
                                                    CHPK = strPrimeryKey[1].ToString();
                                                    CHFK = strArrFK[1].ToString();
                                                    for (int i3 = 0; i3 < dsMatchedChildTables.Tables[newJ].Rows.Count; i3++)
                                                    {
                                                        // Each deductee row whose FK[1] value equals this
                                                        // challan's PK[1] value is written right after the
                                                        // challan. Unmatched deductee rows are never
                                                        // written.
                                                        if (dsMatchedChildTables.Tables[i1].Rows[i2][CHPK].ToString() == dsMatchedChildTables.Tables[newJ].Rows[i3][CHFK].ToString())
                                                        {
                                                            secondLevelTableData.Append(Environment.NewLine);
                                                            rowIndex++;
                                                            for (int j = 0; j <= dsMatchedChildTables.Tables[newJ].Columns.Count - 1; j++)
                                                            {
                                                                if (j == 0)
                                                                    secondLevelTableData.Append(rowIndex);
                                                                else
                                                                    secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[newJ].Rows[i3][j].ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Worked case: with tables [ChallanDetails, DeducteeDetails,
                                    // SalaryDetails, ChapVIADetails] the last index is 3. Three
                                    // challan rows give newI = 3, so the salary block below runs
                                    // inside this branch. One challan row gives newI = 1, so the
                                    // loop steps to index 2 and the else branch writes the salary
                                    // rows.
                                    i1 = newI;

                                    // Only entered once newI has reached the last index. Otherwise
                                    // salary data is left for a later pass of the loop.
                                    if (dsMatchedChildTables.Tables.Contains("SalaryDetails") && intLastMatchedChildTableIndex <= i1)
                                    {
                                        int count = 0;
                                        // Salary output starts from the SalaryDetails table by
                                        // name, not from i1; a missing SalaryDetails ends the
                                        // emitting loop.
                                        i1 = dsMatchedChildTables.Tables.IndexOf("SalaryDetails");

                                        if (i1 == -1)
                                            break;
                                        // Needs more than two matched tables, so salary rows are
                                        // written here only when challan and deductee tables are
                                        // also present.
                                        if (dsMatchedChildTables.Tables.Count > 2)
                                        {
                                            count = 0;
                                            for (int i3 = 0; i3 <= dsMatchedChildTables.Tables[i1].Rows.Count - 1; i3++)
                                            {
                                                secondLevelTableData.Append(Environment.NewLine);
                                                rowIndex++;

                                                for (int j = 0; j <= dsMatchedChildTables.Tables[i1].Columns.Count - 1; j++)
                                                {
                                                    if (j == 0)
                                                        secondLevelTableData.Append(rowIndex);
                                                    else
                                                        secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[i1].Rows[i3][j].ToString());
                                                }

                                                // When SalaryDetails is the last table, no child
                                                // walk happens and newI just counts salary rows.
                                                if (i1 == intLastMatchedChildTableIndex)
                                                    newI++;
                                                if (i1 < intLastMatchedChildTableIndex)
                                                {
                                                    newI++;
                                                    newJ = i1 + 1;
                                                    for (; newJ <= intLastMatchedChildTableIndex; newJ++)
                                                    {
                                                        // Salary-to-child matching uses PK[2]. Tables whose
                                                        // names start with "Chap" or "VIA" match on FK[4],
                                                        // and all others match on FK[3].
                                                        CHPK = strPrimeryKey[2].ToString();
                                                        if (dsMatchedChildTables.Tables[newJ].TableName.StartsWith("Chap") || dsMatchedChildTables.Tables[newJ].TableName.StartsWith("VIA"))
                                                            CHFK = strArrFK[4].ToString();
                                                        else
                                                            CHFK = strArrFK[3].ToString();
                                                        int k = 0;
                                                        for (int coun = 0; coun < dsMatchedChildTables.Tables[newJ].Rows.Count; coun++)
                                                        {
                                                            // Each child row whose key equals this salary row's
                                                            // PK[2] value is written on its own line under that
                                                            // salary row.
                                                            if (dsMatchedChildTables.Tables[i1].Rows[i3][CHPK].ToString() == dsMatchedChildTables.Tables[newJ].Rows[coun][CHFK].ToString())
                                                            {
                                                                k++;
                                                                secondLevelTableData.Append(Environment.NewLine);
                                                                rowIndex++;
                                                                for (int j = 0; j <= dsMatchedChildTables.Tables[newJ].Columns.Count - 1; j++)
                                                                {
                                                                    if (j == 0)
                                                                        secondLevelTableData.Append(rowIndex);
                                                                    else
                                                                        secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[newJ].Rows[coun][j].ToString());
                                                                }

                                                            }

                                                        }
                                                        // newI grows once per child table visited, in
                                                        // addition to once per salary row.
                                                        newI++;

                                                    }
                                                }
                                            }
                                        }
                                        // Forcing i1 to the last index ends the emitting loop
                                        // after the salary block.
                                        i1 = intLastMatchedChildTableIndex;
                                    }

                                }
                                else
                                {

                                    int count = 0;
                                    // Any non-challan table in this position sends output straight
                                    // to SalaryDetails. If SalaryDetails is absent, break ends the
                                    // emitting loop with nothing more written for this parent row.
                                    i1 = dsMatchedChildTables.Tables.IndexOf("SalaryDetails");

                                    if (i1 == -1)
                                        break;
                                    // Unlike the challan branch, SalaryDetails alone is enough to
                                    // enter, so salary rows are written even without challan or
                                    // deductee tables.
                                    if (dsMatchedChildTables.Tables.Count > 2 || dsMatchedChildTables.Tables.Contains("SalaryDetails"))
                                    {
                                        count = 0;
                                        for (int i3 = 0; i3 <= dsMatchedChildTables.Tables[i1].Rows.Count - 1; i3++)
                                        {
                                            secondLevelTableData.Append(Environment.NewLine);
                                            rowIndex++;

                                            for (int j = 0; j <= dsMatchedChildTables.Tables[i1].Columns.Count - 1; j++)
                                            {
                                                if (j == 0)
                                                    secondLevelTableData.Append(rowIndex);
                                                else
                                                    secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[i1].Rows[i3][j].ToString());
                                            }

                                            if (i1 == intLastMatchedChildTableIndex)
                                                newI++;
                                            if (i1 < intLastMatchedChildTableIndex)
                                            {
                                                newI++;
                                                newJ = i1 + 1;
                                                for (; newJ <= intLastMatchedChildTableIndex; newJ++)
                                                {
                                                    CHPK = strPrimeryKey[2].ToString();
                                                    if (dsMatchedChildTables.Tables[newJ].TableName.StartsWith("Chap") || dsMatchedChildTables.Tables[newJ].TableName.StartsWith("VIA"))
                                                        CHFK = strArrFK[4].ToString();
                                                    else
                                                        CHFK = strArrFK[3].ToString();
                                                    int k = 0;
                                                    for (int coun = 0; coun < dsMatchedChildTables.Tables[newJ].Rows.Count; coun++)
                                                    {
                                                        if (dsMatchedChildTables.Tables[i1].Rows[i3][CHPK].ToString() == dsMatchedChildTables.Tables[newJ].Rows[coun][CHFK].ToString())
                                                        {
                                                            // A salary row whose Mode is "D" is still written,
                                                            // but none of its child rows are.
                                                            if (dsMatchedChildTables.Tables[i1].Rows[i3]["Mode"].ToString() != "D")
                                                            {
                                                                k++;
                                                                secondLevelTableData.Append(Environment.NewLine);
                                                                rowIndex++;
                                                                for (int j = 0; j <= dsMatchedChildTables.Tables[newJ].Columns.Count - 1; j++)
                                                                {
                                                                    if (j == 0)
                                                                        secondLevelTableData.Append(rowIndex);
                                                                    else
                                                                        secondLevelTableData.Append(strSeparator + dsMatchedChildTables.Tables[newJ].Rows[coun][j].ToString());
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Worked case: SalaryDetails at index 0 with one
                                                    // child table at index 1 and two salary rows. Each
                                                    // row adds 1 plus 1 per child table, so newI ends at
                                                    // 4, i1 becomes 4 and the loop exits.
                                                    newI++;

                                                }
                                            }
                                        }
                                    }
                                    i1 = newI;
                                }
                            }


                            // A newline separates this parent row's block from the next one. It is
                            // left off after the last row of the last config table so the buffer
                            // does not end with an empty line.
                            if (intRowIndex != dsFinalData.Tables[strTableName].Rows.Count - 1 || i != dtConfigFiltered.Rows.Count - 1)
                            {
                                secondLevelTableData.Append(Environment.NewLine);
                            }
                            // Reset drops every table, including the fallback copies, so the next
                            // parent row starts with an empty DataSet.
                            dsMatchedChildTables.Reset();
                        }
                        else
                        {
                            // Same separator rule for parent rows whose config row lists no child
                            // tables.
                            if (intRowIndex != dsFinalData.Tables[strTableName].Rows.Count - 1 || i != dtConfigFiltered.Rows.Count - 1)
                            {
                                secondLevelTableData.Append(Environment.NewLine);
                            }
                        }

                    }
                }

                // Receives the trimmed lines. Each is added with AppendLine, so the result ends
                // with a newline after every line, including the last.
                stb = new StringBuilder();
                int count1 = 0;
                // Splitting with StringSplitOptions.None keeps empty entries. Such entries reach
                // the per-line catch and are logged and dropped.
                int intLineCount = secondLevelTableData.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Count();

                for (count1 = 0; count1 < intLineCount; count1++)
                {
                    // The whole buffer is re-split on every iteration to fetch one line. Splitting
                    // that line again on NewLine yields a one-element array, so the inner loop
                    // handles just this line.
                    string[] strArrLine = secondLevelTableData.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ElementAt(count1).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    try
                    {
                        for (int i3 = 0; i3 < strArrLine.Length; i3++)
                        {
                            char[] chArrLine = strArrLine[i3].ToCharArray();
                            // For lines carrying ^BH^, the last character is dropped. If the new
                            // last character is 'C', that 'C' and the character before it are
                            // dropped too, so "x^BH^y^C^" becomes "x^BH^y".
                            if (strArrLine[i3].Contains("^BH^"))
                            {
                                strArrLine[i3] = String.Empty;
                                // Rebuilds the string without its last character, one character at
                                // a time.
                                for (int fd = 0; fd < chArrLine.Length - 1; fd++)
                                {
                                    strArrLine[i3] += chArrLine[fd].ToString();
                                }

                                chArrLine = strArrLine[i3].ToCharArray();
                                // Read from the already shortened array, so this tests what was
                                // originally the second-to-last character.
                                if (chArrLine[chArrLine.Length - 1].ToString() == "C")
                                {
                                    strArrLine[i3] = String.Empty;
                                    for (int fd = 0; fd < chArrLine.Length - 2; fd++)
                                    {
                                        strArrLine[i3] += chArrLine[fd].ToString();
                                    }
                                }
                            }
                            // Other lines, except the file header, have their last three
                            // characters removed when the third-from-last character is '^'. Lines
                            // of fewer than three characters throw here, and the catch logs the
                            // error and drops that line.
                            if (chArrLine[chArrLine.Length - 3].ToString() == "^" && !(strArrLine[i3].Contains("^FH^") || strArrLine[i3].Contains("^BH^") || strArrLine[i3].Contains("^SD^") || strArrLine[i3].Contains("^S16^") || strArrLine[i3].Contains("^C6A^")))
                            {
                                strArrLine[i3] = String.Empty;
                                for (int fd = 0; fd < chArrLine.Length - 3; fd++)
                                {
                                    strArrLine[i3] += chArrLine[fd].ToString();
                                }
                            }

                            // Lines carrying ^SD^, ^S16^ or ^C6A^ always lose their last three
                            // characters. The chArrLine array still holds the untrimmed line at this
                            // point.
                            if (strArrLine[i3].Contains("^SD^") || strArrLine[i3].Contains("^S16^") || strArrLine[i3].Contains("^C6A^"))
                            {
                                strArrLine[i3] = String.Empty;
                                for (int fd = 0; fd < chArrLine.Length - 3; fd++)
                                {
                                    strArrLine[i3] += chArrLine[fd].ToString();
                                }
                            }

                            // Lines that pass every rule unchanged are copied through as they are.
                            stb.AppendLine(strArrLine[i3]);
                        }
                    }
                    catch (Exception exm)
                    {
                        // Only the message is logged, and this one line is left out of the output;
                        // later lines are still processed.
                        Logger.WriteLog(exm.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the message with the declaring type and method name. The new Exception
                // keeps only the message, not the inner exception or its stack trace.
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                throw new Exception(ex.Message);
            }
            // Only reached after the trimming pass completes, so stb is always assigned here.
            return stb;
        }

        /// <summary>
        /// Returns true once the file is written. It returns false with a message only when the
        /// directory still does not exist after CreateDirectory. Any exception is logged and turned
        /// into an Exception with a fixed message, so the caller never sees false for a processing
        /// error.
        /// </summary>
        public bool CreateFinalTextFile(string strproductName, string strSelectedYear, string strSelectedFormNo, DataSet dsFinalData, DataSet dsAllSheetData, DataTable dtChallanCorrected, string strSeparator, string strFilePath, string strFileName, out string strErrorMessage)
        {
            strErrorMessage = "";
            bool b;
            LoadConfigFiles ldConfigFiles = new LoadConfigFiles();
            StringBuilder sbTextFileData = new StringBuilder();
            DataTable dtConfig;
            List<string> unableToFindTheNeedingData = new List<string>();
            Logger.WriteLog("Creation of eTds text file started.");
            try
            {
                // Only the exact string "Correction" runs the correction pipeline; every other
                // product name takes the plain dump path.
                if (strproductName == "Correction")
                {
                    dtConfig = ldConfigFiles.LoadingConfigFiles("MasterConfig.xml");
                    // Keeps active MasterConfig rows for this product, year and form. When none
                    // match, CopyToDataTable throws InvalidOperationException, and the outer catch
                    // reports the generic failure.
                    dtConfig = dtConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true"
                        && s.Field<string>("ProductName") == strproductName
                        && s.Field<string>("FinYear") == strSelectedYear
                        && s.Field<string>("FormNo") == strSelectedFormNo).CopyToDataTable();

                    // The same filter, minus ProductName, runs over the already filtered rows.
                    // SingleOrDefault throws when more than one row remains, so the config must
                    // hold exactly one active entry per product, year and form.
                    string strTranTypeConfig = dtConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true"
                        && s.Field<string>("FinYear") == strSelectedYear
                        && s.Field<string>("FormNo") == strSelectedFormNo).Select(s => s.Field<string>("TranTypeConfig")).SingleOrDefault();
                    string strColumnScqConfig = dtConfig.AsEnumerable().Where(s => s.Field<string>("Active") == "true"
                        && s.Field<string>("FinYear") == strSelectedYear
                        && s.Field<string>("FormNo") == strSelectedFormNo).Select(s => s.Field<string>("ColumnScqConfig")).SingleOrDefault();
                    DataTable dtTransactionType = ldConfigFiles.LoadingConfigFiles(strTranTypeConfig);

                    // The steps below mutate the passed DataSet in a fixed order. Later steps read
                    // values that earlier steps set, so reordering them changes the output.
                    AddInChallanDetailsExistsInDeductee(dsFinalData);

                    // dsFinalDataBeforeCorrection is obtained before UpdateTransactionType runs
                    // and is handed to ChkIsBatchHeaderUpdateSuccessfully together with the
                    // blnCHContainsC3Mode field. That call's result replaces dsFinalData.
                    DataSet dsFinalDataBeforeCorrection = SetFirstModifyMode(dsFinalData, true);
                    UpdateTransactionType(dsFinalData, dtTransactionType, dtChallanCorrected);

                    dsFinalData = ChkIsBatchHeaderUpdateSuccessfully(blnCHContainsC3Mode, dsFinalDataBeforeCorrection, dsFinalData, dtTransactionType, dtChallanCorrected);

                    UpdateTransactionTypeThoseBlank(dsFinalData);
                    

                    DataTable dtCorrectionAndFinalColumnName = ldConfigFiles.LoadingConfigFiles(strColumnScqConfig);

                    // The distinct transaction-type list is taken once here and reused by the
                    // correction, record-count and later steps.
                    List<string> listDistinctTansactionType = GetDistinctTranTypeFromBatchHeader(dsFinalData);

                    // The same unableToFindTheNeedingData list is passed by ref to both correction
                    // calls. Its contents are not read anywhere in this method.
                    dsFinalData = GetUpadtedDataSetWithCorrectionData(listDistinctTansactionType, dtCorrectionAndFinalColumnName, dsFinalData, dsAllSheetData, ref unableToFindTheNeedingData); //Step 3 : Apply correction to the data loaded

                    // Sits between the two correction passes, together with
                    // UpdateAmountsInDataSet, whose returned DataSet replaces dsFinalData.
                    UpdateRecordCountInDataSet(dsFinalData, listDistinctTansactionType);

                    dsFinalData = UpdateAmountsInDataSet(dsFinalData, dsAllSheetData, strSelectedYear);//Step 3: Update record and amount values

                    // Second correction pass with the same arguments, run after record counts and
                    // amounts have been updated.
                    dsFinalData = GetUpadtedDataSetWithCorrectionData(listDistinctTansactionType, dtCorrectionAndFinalColumnName, dsFinalData, dsAllSheetData, ref unableToFindTheNeedingData); //Step 3 : Apply correction to the data loaded

                    // Batch header, PAN and deductor-status updates run after both correction
                    // passes and before the form-specific overrides below.
                    UpdateBatchHeaderData(dsFinalData);

                    UpdatePanNumberInDeducteeDetails(dsFinalData);

                    UpdateDeducterStatusInBatchHeader(dsFinalData, strSelectedYear);

                    // '&' evaluates both sides, but both are plain comparisons, so it behaves like
                    // '&&' here. strQuarter is an instance field set outside this method.
                    if (strSelectedFormNo == "24Q" & strQuarter == "Q4")
                    {
                        // For Form 24Q in Q4, every C5 batch header row gets its section 194P
                        // record count forced to "0".
                        foreach (DataRow dr in dsFinalData.Tables["BatchHeader"].Rows)
                        {
                            if (dr["TransactionType"].ToString() == "C5")
                                dr["CountofSection_194PDetailsRecords"] = "0";
                        }
                    }
                    // The form and quarter test sits inside the loop, so it is re-checked for
                    // every deductee row; rows of any other form or quarter are left untouched.
                    foreach (DataRow dr in dsFinalData.Tables["DeducteeDetails"].Rows)
                    {
                        // For Form 26Q in Q2, deductee rows under sections 4BP, 4RP or 4SP get tax
                        // amounts and rate zeroed and the deduction date blanked. The values are
                        // written as strings, so these columns must exist or an ArgumentException
                        // ends in the outer catch.
                        if (strSelectedFormNo == "26Q" & strQuarter == "Q2" &
                            (dr["SectionCodeunderwhichpaymentmade"].ToString() == "4BP" || dr["SectionCodeunderwhichpaymentmade"].ToString() == "4RP" || dr["SectionCodeunderwhichpaymentmade"].ToString() == "4SP"))
                        {
                            dr["TDS_TCS"] = "0.00";
                            dr["Surcharge"] = "0.00";
                            dr["EducationCess"] = "0.00";
                            dr["RateatWhichTaxDeducted"] = "0.0000";
                            dr["TotalTDSDeducted"] = "0.00";
                            dr["DateonwhichtaxDeducted"] = "";
                        }
                    }
                    if (strSelectedFormNo == "26Q" & strQuarter == "Q2")
                    {
                        // Under the same 26Q Q2 condition, challans with minor head "100" get
                        // their deductee totals zeroed.
                        foreach (DataRow dr in dsFinalData.Tables["ChallanDetails"].Rows)
                        {
                            if (dr["MinorHeadofChallan"].ToString() == "100")
                            {
                                dr["DeducteeTDS"] = "0.00";
                                dr["DeducteeSC"] = "0.00";
                                dr["DeducteeCess"] = "0.00";
                                dr["DeducteeTotalTDS"] = "0.00";
                            }
                        }
                    }
                    // GetFinalTextDumpToCreateTextFile reads the instance field, not this
                    // parameter, so the field must be assigned before the call.
                    this.dsFinalData = dsFinalData;
                    sbTextFileData = this.GetFinalTextDumpToCreateTextFile(strSeparator, strproductName);
                }
                else
                {
                    this.dsFinalData = dsFinalData;
                    // Non-Correction products use the one-argument overload of
                    // GetFinalTextDumpToCreateTextFile and skip all the correction steps.
                    sbTextFileData = this.GetFinalTextDumpToCreateTextFile(strSeparator);
                }

                // Turns every non-breaking space into an ordinary space before writing.
                sbTextFileData.Replace("\u00A0", " ");

                // CreateDirectory also creates missing parent folders; any failure it raises goes
                // to the catch below.
                if (!Directory.Exists(strFilePath))
                {
                    Directory.CreateDirectory(strFilePath);
                }
                // The existence check is repeated, so the false return with "Path not exists" is
                // only reached if the folder still cannot be seen after creation.
                if (Directory.Exists(strFilePath))
                {
                    // Writes the whole buffer at once and overwrites any existing file of the same
                    // name.
                    File.WriteAllText(Path.Combine(strFilePath, strFileName), sbTextFileData.ToString());
                    b = true;
                    strErrorMessage = "File successfully created.";
                }
                else
                {
                    b = false;
                    strErrorMessage = "Path not exists :" + strFilePath;
                }
            }
            catch (Exception ex)
            {
                // Setting b and strErrorMessage has no effect on the return, since the method then
                // throws; the caller only sees the fixed message.
                b = false;
                Logger.WriteLog(ex.Message + " " + MethodBase.GetCurrentMethod().DeclaringType.FullName.ToString() + " " + MethodBase.GetCurrentMethod().Name.ToString() + "()");
                strErrorMessage = "Error Occured. Creation of eTds failed for selected excel.";
                throw new Exception(strErrorMessage);
            }
            // Logged only when no exception occurred, whichever value b holds.
            Logger.WriteLog("Creation of eTds text file completed.");
            return b;
        }
    }
}
