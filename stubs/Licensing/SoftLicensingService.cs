// Stand-in for the outside licensing library (SoftLicensingService). It always refuses: it makes
// no registration key, so no licence can match this machine.
namespace SoftLicensingService
{
    public static class Activation
    {
        /// <summary>
        /// Registration key of this machine for a product code. The stand-in has none to give and
        /// returns an empty string.
        /// </summary>
        public static string GetRegistrationKey(string strProductCode)
        {
            return string.Empty;
        }
    }
}
