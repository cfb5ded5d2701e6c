// Stand-in for the SecureBlackbox unit SBX509: a certificate wraps a .NET X509Certificate2.
using System.Security.Cryptography.X509Certificates;

namespace SBX509
{
    /// <summary>
    /// Parts of a distinguished name that eTdsWizard reads.
    /// </summary>
    public class TName
    {
        public string CommonName = "";
    }

    public class TElX509Certificate
    {
        public TElX509Certificate()
        {
        }

        public TElX509Certificate(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        /// <summary>
        /// The .NET certificate behind this one (null for an empty certificate).
        /// </summary>
        public X509Certificate2 Certificate { get; }

        public TName SubjectName
        {
            get
            {
                TName name = new TName();
                if (Certificate != null)
                    name.CommonName = Certificate.GetNameInfo(X509NameType.SimpleName, false) ?? "";
                return name;
            }
        }
    }
}
