// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel), backed by ClosedXML: the enums the callers name, with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSortOrder
    {
        xlAscending = 1,
        xlDescending = 2
    }

    public enum XlFileFormat
    {
        xlWorkbookNormal = -4143,
        xlOpenXMLWorkbook = 51,
        xlWorkbookDefault = 51
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3
    }

    public enum XlCutCopyMode
    {
        xlCopy = 1,
        xlCut = 2
    }

    public enum XlInsertShiftDirection
    {
        xlShiftDown = -4121,
        xlShiftToRight = -4161
    }

    public enum XlAutoFilterOperator
    {
        xlAnd = 1,
        xlOr = 2
    }
}
