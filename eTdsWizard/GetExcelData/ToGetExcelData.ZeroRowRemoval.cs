/*
 * Deletes rows from named tables of a DataSet when their amount columns hold "0.00", an empty
 * string or null. Each method walks a fixed list of table names, skips names the DataSet lacks,
 * and edits the tables in place. The table name decides whether one, two or three columns must
 * match before a row goes. Matching rows are gathered into a list, deleted, and then AcceptChanges
 * takes them out of the table. ReplaceFirst is a separate string helper that cuts out the first
 * occurrence of a term.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {

        /// <summary>
        /// Returns str unchanged when term is not found; otherwise returns str with only the first
        /// occurrence of term removed.
        /// </summary>
        public static string ReplaceFirst(string str, string term)
        {
            int pos = str.IndexOf(term);

            if (pos < 0)
            {
                return (str);
            }
            else
            {
                // Joins the text before the match to the text after it. For example, "a-b-c" with
                // "-" gives pos 1 and the result "a" + "b-c" = "ab-c".
                str = str.Substring(0, pos) + str.Substring(pos + term.Length);
                return (str);
            }
        }

        private void RemoveRowsHavingZeroValuesChapVIADetails(ref DataSet dsSchemaTable, string StrProductName)
        {

        }

        private void RemoveRowsHavingZeroValuesSection16(ref DataSet dsSchemaTable)
        {

            #region Delete Rows if Deductee Amount And Gross & Qualifying is Zero
            // The three column arrays below line up with this name list by position, so entry i in
            // each array belongs to table name i.
            string[] arrSection16Tables = { "Section16Details", "Section16Details#", "Section16Details##","VIA", "VIA#", "VIA##", "VIA###", "VIA####", "VIA#####", "VIA######", "VIA#######", "VIA########", "VIA#########", "VIA##########", "VIA###########" };
            // Every position holds the same value: column 6 is checked for the deductee amount,
            // column 7 for gross and column 8 for qualifying.
            int[] intArrColPosTobeCheck = { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 };
            int[] intArrColPosTobeCheckGross = { 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7 };
            int[] intArrColPosTobeCheckQualifying = { 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8 };


            int intArrIndex = 0;
            int rows;
            foreach (string strTableName in arrSection16Tables)
            {
                if (dsSchemaTable.Tables.Contains(strTableName))
                {
                    rows = dsSchemaTable.Tables[strTableName].Rows.Count;

                    #region Remove row if Deductee Amount is zero
                    // Tables in the first group need all three columns to be "0.00", the second
                    // group needs deductee and gross, and the rest, including "VIA", need only the
                    // deductee column. The comparison is exact string equality, so "0" or null
                    // does not match.
                    switch (strTableName)
                    {

                        case "VIA##":
                        case "VIA##########":
                        case "VIA###########":
                             var VIAPart1 =
                             dsSchemaTable.Tables[strTableName].AsEnumerable()
                                 .Where(
                                        a =>
                                             a.Field<string>(intArrColPosTobeCheck.ElementAt(intArrIndex)) == "0.00" &&
                                             a.Field<string>(intArrColPosTobeCheckGross.ElementAt(intArrIndex)) == "0.00" &&
                                             a.Field<string>(intArrColPosTobeCheckQualifying.ElementAt(intArrIndex)) == "0.00"
                                        ).ToList();
                            // ToList finishes the query before any row is deleted, so the table is
                            // not changed while it is still being enumerated.
                            VIAPart1.ForEach(r => r.Delete());
                            // AcceptChanges takes rows marked Deleted out of the Rows collection
                            // and marks the rest Unchanged, so later code sees only the remaining
                            // rows.
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                            break;
                        case "VIA###":
                        case "VIA####":
                        case "VIA#####":
                        case "VIA######":
                        case "VIA#######":
                        case "VIA########":
                        case "VIA#########":
                            var VIAPart2 = dsSchemaTable.Tables[strTableName].AsEnumerable().Where(a => a.Field<string>(intArrColPosTobeCheck.ElementAt(intArrIndex)) == "0.00" && a.Field<string>(intArrColPosTobeCheckGross.ElementAt(intArrIndex)) == "0.00" ).ToList();
                            VIAPart2.ForEach(r => r.Delete());
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                            break;
                        default:
                            var varDeducteeAmount = dsSchemaTable.Tables[strTableName].AsEnumerable().Where(a => a.Field<string>(intArrColPosTobeCheck.ElementAt(intArrIndex)) == "0.00").ToList();
                            varDeducteeAmount.ForEach(r => r.Delete());
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion

                            break;

                    }
                    #endregion
                }
                // The index advances even when the table is absent, which keeps it aligned with
                // arrSection16Tables for the next name.
                intArrIndex++;
            }
            #endregion Delete Rows Ends Here
        }

        /// <summary>
        /// Same table list as the zero-value pass, but here rows are matched by blank cells, and
        /// "VIA" is in the three-column group.
        /// </summary>
        private void RemoveRowsHavingBlankValuesSection16(ref DataSet dsSchemaTable)
        {
            #region Delete Rows if Deductee Amount is Blank
            string[] arrSection16Tables = { "Section16Details", "Section16Details#", "Section16Details##", "VIA", "VIA#", "VIA##", "VIA###", "VIA####", "VIA#####", "VIA######", "VIA#######", "VIA########", "VIA#########", "VIA##########", "VIA###########" };
            int rows;
            foreach (string strTableName in arrSection16Tables)
            {
                if (dsSchemaTable.Tables.Contains(strTableName))
                {
                    int intColPosDeducteeTobeCheck = 6;
                    int intColPosGrossTobeCheck = 7;
                    int intColPosQualifyingTobeCheck = 8;
                    rows = dsSchemaTable.Tables[strTableName].Rows.Count;
                    switch (strTableName)
                    {
                        case "VIA":
                        case "VIA##":
                        case "VIA##########":
                        case "VIA###########":
                            // A row goes only when deductee, gross and qualifying are each empty
                            // or null. A row with "" in two of them and "0.00" in the third stays.
                            var VIAPart1 =
                            dsSchemaTable.Tables[strTableName].AsEnumerable()
                                .Where(a => (a.Field<String>(intColPosDeducteeTobeCheck) == string.Empty || a.Field<String>(intColPosDeducteeTobeCheck) == null) && (a.Field<String>(intColPosGrossTobeCheck) == string.Empty || a.Field<String>(intColPosGrossTobeCheck) == null) && (a.Field<String>(intColPosQualifyingTobeCheck) == string.Empty || a.Field<String>(intColPosQualifyingTobeCheck) == null))
                                .ToList();
                            VIAPart1.ForEach(r => r.Delete());
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                            break;

                        case "VIA###":
                        case "VIA####":
                        case "VIA#####":
                        case "VIA######":
                        case "VIA#######":
                        case "VIA########":
                        case "VIA#########":
                            // This group and the default branch compare only to string.Empty, so a
                            // null cell does not count as blank here. A row with deductee null and
                            // gross "" is kept.
                            var VIAPart2 = dsSchemaTable.Tables[strTableName].AsEnumerable().Where(a => a.Field<String>(intColPosDeducteeTobeCheck) == string.Empty && a.Field<String>(intColPosGrossTobeCheck) == string.Empty).ToList();
                            VIAPart2.ForEach(r => r.Delete());
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                            break;
                        default:
                            var VIAPart = dsSchemaTable.Tables[strTableName].AsEnumerable().Where(a => a.Field<String>(intColPosDeducteeTobeCheck) == string.Empty).ToList();
                            VIAPart.ForEach(r => r.Delete());
                            dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                            break;

                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Checks the ChapVIADetails tables, whose amount columns sit one place later, at 7, 8 and
        /// 9.
        /// </summary>
        private void RemoveRowsHavingZeroValuesChapVIADetails_24Q(ref DataSet dsSchemaTable)
        {
            string[] arrSection16Tables = { "ChapVIADetails", "ChapVIADetails#", "ChapVIADetails##"};
            foreach (string strTableName in arrSection16Tables)
            {
                if (dsSchemaTable.Tables.Contains(strTableName))
                {
                    int intColPosDeducteeTobeCheck = 7;
                    int intColPosGrossTobeCheck = 8;
                    int intColPosQualifyingTobeCheck = 9;
                    // Each of the three columns counts as zero when it is empty, null or "0.00",
                    // and the kinds may be mixed. A row holding "", null and "0.00" is removed,
                    // while one holding "0.00", "0.00" and "5.00" is kept.
                    var varDeducteeAmount = dsSchemaTable.Tables[strTableName].AsEnumerable().Where(a => (a.Field<String>(intColPosDeducteeTobeCheck) == string.Empty || a.Field<String>(intColPosDeducteeTobeCheck) == null || a.Field<String>(intColPosDeducteeTobeCheck) == "0.00") && (a.Field<String>(intColPosGrossTobeCheck) == string.Empty || a.Field<String>(intColPosGrossTobeCheck) == null || a.Field<String>(intColPosGrossTobeCheck) == "0.00") && ((a.Field<String>(intColPosQualifyingTobeCheck) == string.Empty || a.Field<String>(intColPosQualifyingTobeCheck) == null) || a.Field<String>(intColPosQualifyingTobeCheck) =="0.00")).ToList();
                    varDeducteeAmount.ForEach(r => r.Delete());
                    dsSchemaTable.Tables[strTableName].AcceptChanges(); //To Commit the Deletion
                }
            }
        }

    }
}
