// Stand-in for the repository client SDK: a certificate kept in the repository's certificate store.
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.RepositoryAccess
{
    public partial class LfX509Certificate
    {
        internal LfX509Certificate(X509Certificate2 certificate)
        {
            Certificate = certificate;
        }

        public X509Certificate2 Certificate { get; private set; }
    }
}
