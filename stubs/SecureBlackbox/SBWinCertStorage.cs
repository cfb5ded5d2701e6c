// Stand-in for the SecureBlackbox unit SBWinCertStorage: the system stores named in SystemStores
// are read from .NET's X509Store of the current user ("MY" is StoreName.My: Windows store names
// ignore case, Mono's store folders do not). Certificates come with their private keys.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using SBCustomCertStorage;
using SBX509;

namespace SBWinCertStorage
{
    /// <summary>
    /// List of store names; a change is applied when no update is open.
    /// </summary>
    public class TElStringList
    {
        private readonly List<string> items = new List<string>();
        private int updateCount;
        internal Action Changed;

        public int Count
        {
            get { return items.Count; }
        }

        public string this[int index]
        {
            get { return items[index]; }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0) updateCount--;
            if (updateCount == 0) Changed?.Invoke();
        }

        public void Clear()
        {
            items.Clear();
            if (updateCount == 0) Changed?.Invoke();
        }

        public int Add(string value)
        {
            items.Add(value);
            if (updateCount == 0) Changed?.Invoke();
            return items.Count - 1;
        }
    }

    public class TElWinCertStorage : TElCustomCertStorage
    {
        public TElWinCertStorage()
        {
            SystemStores = new TElStringList();
            SystemStores.Changed = Reload;
        }

        public TElStringList SystemStores { get; }

        /// <summary>
        /// Reads the certificates of every named store. A store that cannot be opened adds none.
        /// </summary>
        private void Reload()
        {
            certificates.Clear();
            for (int i = 0; i < SystemStores.Count; i++)
            {
                try
                {
                    StoreName storeName;
                    X509Store store = Enum.TryParse(SystemStores[i], true, out storeName) && Enum.IsDefined(typeof(StoreName), storeName)
                        ? new X509Store(storeName, StoreLocation.CurrentUser)
                        : new X509Store(SystemStores[i], StoreLocation.CurrentUser);
                    store.Open(OpenFlags.ReadOnly);
                    try
                    {
                        foreach (X509Certificate2 certificate in store.Certificates)
                            certificates.Add(new TElX509Certificate(certificate));
                    }
                    finally
                    {
                        store.Close();
                    }
                }
                catch (Exception ex)
                {
                    eTdsWizard.ErrorTracing.Logger.WriteLog(ex.Message + " SBWinCertStorage.TElWinCertStorage Reload()");
                }
            }
        }
    }
}
