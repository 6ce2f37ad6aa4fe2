// Stand-in for the repository client SDK: the options of a signature verification.
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.RepositoryAccess
{
    public class SignatureVerificationOptions
    {
        public SignatureVerificationFlags VerificationFlags { get; set; }

        /// <summary>The time the certificates are checked at.</summary>
        public System.DateTime VerificationTime { get; set; } = System.DateTime.UtcNow;

        /// <summary>Certificates that may complete the signing certificate's chain besides the machine's own stores.</summary>
        public X509Certificate2Collection ExtraStore { get; } = new X509Certificate2Collection();
    }
}
