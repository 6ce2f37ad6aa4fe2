// Stand-in for the repository client SDK: a certificate read from the store by thumbprint, seen as the store's certificate type.
namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateInfo
    {
        internal System.Security.Principal.SecurityIdentifier AssociatedSid { get; set; }

        public static implicit operator LfX509Certificate(LfCertificateInfo info)
        {
            return new LfX509Certificate(info.Certificate) { AssociatedSid = info.AssociatedSid };
        }
    }
}
