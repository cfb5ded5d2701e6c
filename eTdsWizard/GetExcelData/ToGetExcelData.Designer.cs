using System;
using System.Linq;
using TIN.DataStructure;
using TIN.BLC;
using System.Data;
using TIN.XMLGenerator;
using System.Windows.Forms;
using System.Data.OleDb;


namespace eTDSWizard.GetExcelData
{
    public partial class ToGetExcelData
    {
        private void GetDataUsingCorrectionFlag(String correctionFlag,
          String alterNativeSheetName, String sheetName, DataSet dsAllSheet,
          DataRow row, String challanNo, String columnName, string columnDataType, Int32 i, out String value, String DDSerialNo=null)
        {
            try
            {
                value = "";
                if (sheetName.StartsWith("Deductee"))
                {
                    if (correctionFlag == "Y")
                    {
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => Convert.ToString(s.Field<object>("Challan_No")) == challanNo &&
                                                    Convert.ToString(s.Field<object>("DD_Serial_No")) == DDSerialNo)
                                                .Select(s => s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => Convert.ToString(s.Field<object>("Challan_No")) == challanNo &&
                                                    Convert.ToString(s.Field<object>("DD_Serial_No")) == DDSerialNo)
                                                .Select(s => s.Field<Double?>(columnName)).FirstOrDefault().ToString();
                                break;
                            default:

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => Convert.ToString(s.Field<object>("Challan_No")) == challanNo &&
                                                    Convert.ToString(s.Field<object>("DD_Serial_No")) == DDSerialNo)
                                                .Select(s => s.Field<String>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                    else
                    {

                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo &&
                                                    (object)s.Field<object>("DD_Serial_No") == (object)DDSerialNo)
                                                .Select(s => s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo &&
                                                    (object)s.Field<object>("DD_Serial_No") == (object)DDSerialNo)
                                                .Select(s => s.Field<Double?>(columnName)).FirstOrDefault().ToString();
                                break;
                            default:

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo &&
                                                    (object)s.Field<object>("DD_Serial_No") == (object)DDSerialNo)
                                                .Select(s => s.Field<String>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                }
                else
                {
                    if (correctionFlag == "Y")
                    {
                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<Double?>(columnName)).FirstOrDefault().ToString();
                                break;
                            default:

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<String>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                    else
                    {

                        switch (columnDataType.ToUpper())
                        {
                            case "DATETIME":

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<DateTime?>(columnName)).FirstOrDefault().ToString();
                                break;
                            case "DOUBLE":
                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<Double?>(columnName)).FirstOrDefault().ToString();
                                break;

                            default:

                                value = dsAllSheet.Tables[alterNativeSheetName].AsEnumerable()
                                                .Where(s => (object)s.Field<object>("Challan_No") == (object)challanNo)
                                                .Select(s => s.Field<String>(columnName)).FirstOrDefault();
                                break;
                        }
                    }
                }
            }
            catch (InvalidCastException exceptionMessage)
            {
                throw new ApplicationException("Invalid data in sheet " + sheetName +
                    "Column name " + columnName + "Challan No " + challanNo);
            }
        }
    }
}
