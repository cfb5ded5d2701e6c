// Stand-in for the SecureBlackbox unit SBPDFSecurity: only the members eTdsWizard calls. The
// handler holds the signing settings that TElPDFDocument.Close(true) signs with (see SBPDF.cs):
// the first certificate of CertStorage, with its private key.
namespace SBPDFSecurity
{
    public static class Unit
    {
        public static void Initialize()
        {
        }
    }

    /// <summary>
    /// pstPKCS7SHA1: a PKCS#7 detached signature with a SHA-1 digest.
    /// </summary>
    public enum TSBPDFPublicKeySignatureType
    {
        pstPKCS7SHA1
    }

    public class TElPDFPublicKeySecurityHandler : SBPDF.TElPDFSecurityHandler
    {
        public SBCustomCertStorage.TElCustomCertStorage CertStorage { get; set; }
        public TSBPDFPublicKeySignatureType SignatureType { get; set; }
        /// <summary>
        /// Kept as set; PDFsharp names its own filter (Adobe.PPKLite).
        /// </summary>
        public string CustomName { get; set; } = "";
    }
}
