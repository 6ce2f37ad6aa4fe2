// Stand-in for the repository client SDK: the repository's store of signing certificates.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateStore
    {
        private readonly Session m_session;

        public LfCertificateStore(ISession session)
        {
            m_session = Entries.Of(session);
        }

        /// <summary>The certificate with that thumbprint; throws ObjectNotFoundException when the store lacks it.</summary>
        public LfCertificateInfo GetCertificate(string thumbprint)
        {
            System.Security.Principal.SecurityIdentifier associated = null;
            CertificateRecord c = m_session.Store.Read(data =>
            {
                associated = AssociatedSidOf(data, thumbprint);
                return data.Certificates.FirstOrDefault(x => string.Equals(x.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase));
            });
            if (c == null)
                throw new ObjectNotFoundException("Certificate " + thumbprint + " not found.");
            return new LfCertificateInfo(new X509Certificate2(c.RawData)) { AssociatedSid = associated };
        }
    }
}
