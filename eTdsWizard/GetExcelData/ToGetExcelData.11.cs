/*
 * Holds the row predicates used when reading return spreadsheets into DataRows. Correction rows
 * are filtered by challan number and salary-record serial, and layout rows by table, form and cell
 * markers. Each predicate reads its column names or form number from fields that must be set
 * before it is called. Rows whose correction mode, trimmed and uppercased, is "ADD" are always
 * excluded from the correction matches.
 */
using System;
using System.Data;

namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        private sealed class ChallanContext2
        {
            public CorrectionInput DeducteeCorrection;
            public int challanNo;

            /// <summary>
            /// Both sides are compared as Int32 after Convert.ToInt32, so a cell holding "3" or 3.0
            /// matches challanNo 3; a mode of " add " is rejected.
            /// </summary>
            public bool MatchesCorrectedChallan(DataRow s)
            {
                return Convert.ToInt32(s.Field<dynamic>(DeducteeCorrection.colChallanNoDeducteeCorrected)) == challanNo
                    && s.Field<dynamic>(DeducteeCorrection.correctionModeDeductee).Trim().ToUpper() != "ADD";
            }

            public bool MatchesSubmittedChallan(DataRow s)
            {
                return Convert.ToInt32(s.Field<dynamic>(DeducteeCorrection.colChallanNoDeducteeSubmitted)) == challanNo;
            }
        }

        private sealed class MaxSalaryRecordFilter
        {
            public ChallanContext SalaryRecordContext;
            public CorrectionInput DeducteeContext;
            public int maxSalaryRecordSubmitted;

            /// <summary>
            /// Selects corrected rows beyond the submitted range: with maxSalaryRecordSubmitted 5,
            /// serial 6 in mode "UPDATE" matches, while serial 5, or serial 6 in mode "Add", does
            /// not.
            /// </summary>
            public bool MatchesMaxSalaryRecord(DataRow s)
            {
                return Convert.ToInt32(s.Field<dynamic>(DeducteeContext.nameOfColumnSerialNoOfEmpCorrected)) > maxSalaryRecordSubmitted
                    && s.Field<dynamic>(DeducteeContext.nameOfColumnModeOfCorrectionFromCorrected).Trim().ToUpper() != "ADD";
            }
        }

        private sealed class FormNoContext
        {
            public string selectedFormNo;
        }

        private sealed class TableFormFilter
        {
            public FormNoContext FormSelectionState;
            public string table;

            /// <summary>
            /// ColNo must be "StaticCompute" and RowNo either "StaticCompute" or "Details". All
            /// checks are case-sensitive string equality.
            /// </summary>
            public bool MatchesFormRow(DataRow s)
            {
                return s.Field<string>("TableName") == table
                    && s.Field<string>("FormNo") == FormSelectionState.selectedFormNo
                    && ((s.Field<string>("RowNo") == "StaticCompute" && s.Field<string>("ColNo") == "StaticCompute")
                        || (s.Field<string>("RowNo") == "Details" && s.Field<string>("ColNo") == "StaticCompute"));
            }
        }

        private sealed class FormSelectionContext
        {
            public string selectedFormNo;
        }

        private sealed class TableRowFilterContext
        {
            /// <summary>
            /// The form number is read through this shared object at each call, so changing it
            /// later changes what the filter selects.
            /// </summary>
            public FormSelectionContext StaticFormSelectionState;
            public string table;

            public bool MatchesStaticComputeRow(DataRow s)
            {
                return s.Field<string>("TableName") == table
                    && s.Field<string>("FormNo") == StaticFormSelectionState.selectedFormNo
                    && ((s.Field<string>("RowNo") == "StaticCompute" && s.Field<string>("ColNo") == "StaticCompute")
                        || (s.Field<string>("RowNo") == "Details" && s.Field<string>("ColNo") == "StaticCompute"));
            }
        }

        private sealed class ReferenceFilterContext
        {
            public string strFormNo;

            public bool IsReferenceVariableForm(DataRow s)
            {
                // Rows with an empty or null ReferenceVariable are skipped, and the form must
                // equal strFormNo exactly.
                return s.Field<string>("ReferenceVariable") != ""
                    && s.Field<string>("ReferenceVariable") != null
                    && s.Field<string>("FormNo") == strFormNo;
            }
        }
    }
}
