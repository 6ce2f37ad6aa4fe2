// Stand-in for the repository client SDK: adding a signing certificate to the repository's store.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateStore
    {
        public void AddCertificate(X509Certificate2 certificate, object owner, bool trusted)
        {
            byte[] raw = certificate.RawData;
            string thumbprint = certificate.Thumbprint;
            m_session.Store.Write(data =>
            {
                if (!data.Certificates.Any(c => string.Equals(c.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)))
                    data.Certificates.Add(new CertificateRecord { Thumbprint = thumbprint, RawData = raw });
            });
        }
    }
}
