// Stand-in for the outside licence form (eTDSWizard2021.frmLicense). It always refuses: no product
// key is valid and no licence is stored.
using System.Windows.Forms;

namespace eTDSWizard2021
{
    public class frmLicense : Form
    {
        /// <summary>
        /// Product code that the registration key is made for; the stand-in knows none.
        /// </summary>
        public string strProductCode = "";

        private string strProductKey = "";

        public frmLicense()
        {
        }

        public frmLicense(string productKey)
        {
            strProductKey = productKey ?? "";
        }

        /// <summary>
        /// Whether a product key is a valid key. The stand-in accepts none.
        /// </summary>
        public static bool IsValidKey(string productKey)
        {
            return false;
        }

        /// <summary>
        /// Stores the licence details of a product key in the licence file. The stand-in stores
        /// nothing and reports failure.
        /// </summary>
        public bool StoreLicenseDetails(string strLicenseXMLFile, string productKey, object licenseData)
        {
            return false;
        }
    }
}
