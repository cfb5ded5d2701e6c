// Stand-in for the outside customer lookup (eTDSWizard2122.tellaniaCMSL). It always refuses: no
// customer is found for any licence.
namespace eTDSWizard2122.tellaniaCMSL
{
    public class UpgradeLicense
    {
        /// <summary>
        /// Customer serial number for the last digits of a registration key; the stand-in finds
        /// none.
        /// </summary>
        public string GetCustSerialNoByLicNo(string strLicNo)
        {
            return "NO RECORD FOUND";
        }
    }
}
