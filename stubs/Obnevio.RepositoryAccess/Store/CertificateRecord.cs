// Stand-in for the repository server's database: a certificate kept in the repository's certificate store.
namespace Obnevio.RepositoryAccess.Store
{
    internal class CertificateRecord
    {
        public string Thumbprint;
        /// <summary>The certificate, DER encoded.</summary>
        public byte[] RawData;
    }
}
