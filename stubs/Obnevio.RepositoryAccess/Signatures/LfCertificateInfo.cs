// Stand-in for the repository client SDK: a certificate of the repository's certificate store.
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateInfo
    {
        internal LfCertificateInfo(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; private set; }
    }
}
