// Stand-in for the SecureBlackbox unit SBUtils: only the members eTdsWizard calls. It needs no
// licence key; the key is kept and not checked.
namespace SBUtils
{
    public static class Unit
    {
        internal static string LicenseKey = "";

        public static void SetLicenseKey(string key)
        {
            LicenseKey = key ?? "";
        }
    }
}
