using System;
using System.Data;
using System.Linq;

namespace eTDSWizard.PrintModule
{
    public partial class Print
    {
        /// <summary>
        /// The 24Q annexure (GeneratingForm24QReport) reads Tables[7..9] as one Chapter VI-A table
        /// each for 80C, 80CCG and the other sections: one row per employee, keyed
        /// SalaryDetailRecordNo, in employee order. From the years with section 16(ia) the return
        /// has a third Section 16 table at Tables[7] and every Chapter VI-A row in the merged table
        /// VIA (Tables[8], one row per section, keyed SalaryRecNo). For that layout this gives the
        /// annexure its three tables, summed per employee; the others leave out 80CCE, the total of
        /// 80C, 80CCC and 80CCD(1).
        /// </summary>
        private DataSet ChapVIATablesOfAnnexure(DataSet dsFinalWithData)
        {
            if (dsFinalWithData.Tables.Count < 9 || dsFinalWithData.Tables[7].TableName != "Section16Details##")
                return dsFinalWithData;
            DataSet dsAnnexure = new DataSet();
            for (int i = 0; i < 7; i++)
                dsAnnexure.Tables.Add(dsFinalWithData.Tables[i].Copy());
            string[] strSections = { "80C", "80CCG", "" };
            foreach (string strSection in strSections)
            {
                DataTable dtChapVIA = dsAnnexure.Tables.Add("ChapVIADetails" + new string('#', dsAnnexure.Tables.Count - 7));
                dtChapVIA.Columns.Add("SalaryDetailRecordNo");
                dtChapVIA.Columns.Add("TotalamountunderChapterVIA");
                var rowsOfSection = dsFinalWithData.Tables[8].AsEnumerable().Where(r => strSection != "" ? r.Field<string>("ChapterVIASectionID") == strSection
                                                                                                        : !new[] { "80C", "80CCG", "80CCE" }.Contains(r.Field<string>("ChapterVIASectionID")));
                foreach (var employee in rowsOfSection.GroupBy(r => r.Field<string>("SalaryRecNo")).OrderBy(g => Convert.ToInt32(g.Key)))
                    dtChapVIA.Rows.Add(employee.Key, employee.Sum(r => string.IsNullOrEmpty(r.Field<string>("TotalamountunderChapterVIA")) ? 0 : Convert.ToDouble(r.Field<string>("TotalamountunderChapterVIA"))).ToString("0.00"));
            }
            return dsAnnexure;
        }
    }
}
