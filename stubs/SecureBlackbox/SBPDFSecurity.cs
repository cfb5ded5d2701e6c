// Stand-in for the SecureBlackbox unit SBPDFSecurity: only the members eTdsWizard calls. The
// handler holds the signing settings; it signs nothing (see SBPDF.cs).
namespace SBPDFSecurity
{
    public static class Unit
    {
        public static void Initialize()
        {
        }
    }

    public enum TSBPDFPublicKeySignatureType
    {
        pstPKCS7SHA1,
        pstX509RSASHA1
    }

    public class TElPDFPublicKeySecurityHandler : SBPDF.TElPDFSecurityHandler
    {
        public SBCustomCertStorage.TElCustomCertStorage CertStorage { get; set; }
        public TSBPDFPublicKeySignatureType SignatureType { get; set; }
        public string CustomName { get; set; } = "";
    }
}
