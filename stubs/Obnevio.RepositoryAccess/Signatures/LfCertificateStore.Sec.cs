// Stand-in for the repository client SDK: adding a signing certificate to the repository's certificate store.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateStore
    {
        /// <summary>Keeps the certificate (public part only); a certificate the store has already is refused with error 9002.</summary>
        public void AddCertificate(X509Certificate2 certificate, SecurityIdentifier owner, bool trusted)
        {
            string thumbprint = certificate.Thumbprint;
            byte[] raw = certificate.Export(X509ContentType.Cert);
            m_session.Store.Write(data =>
            {
                if (data.Certificates.Any(c => string.Equals(c.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new ObnevioRepositoryException("The certificate " + thumbprint + " is already in the certificate store.", 9002);
                }
                data.Certificates.Add(new CertificateRecord { Thumbprint = thumbprint, RawData = raw });
            });
        }
    }
}
