// Stand-in for the repository client SDK: every certificate of the repository's certificate store.
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateStore
    {
        public IEnumerable<LfX509Certificate> GetAllCertificates()
        {
            return m_session.Store.Read(data => data.Certificates.Select(c => new LfX509Certificate(new X509Certificate2(c.RawData)) { AssociatedSid = AssociatedSidOf(data, c.Thumbprint) }).ToList());
        }
    }
}
