// Stand-in for the SecureBlackbox unit SBCustomCertStorage: certificate lists in memory.
using System.Collections.Generic;
using SBX509;

namespace SBCustomCertStorage
{
    public class TElCustomCertStorage
    {
        protected readonly List<TElX509Certificate> certificates = new List<TElX509Certificate>();

        public virtual int Count
        {
            get { return certificates.Count; }
        }

        public virtual TElX509Certificate get_Certificates(int index)
        {
            return certificates[index];
        }
    }

    public class TElMemoryCertStorage : TElCustomCertStorage
    {
        public void Clear()
        {
            certificates.Clear();
        }

        /// <summary>
        /// Adds a certificate; copyPrivateKey is accepted as the caller passes it.
        /// </summary>
        public void Add(TElX509Certificate certificate, bool copyPrivateKey)
        {
            certificates.Add(certificate);
        }
    }
}
