// Stand-in for the repository client SDK: checking a digital signature on a document.
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentSignatureInfo
    {
        /// <summary>True for a signature that countersigns other signatures.</summary>
        public bool IsCounterSignature
        {
            get { return m_record.Targets.Count > 0; }
        }

        /// <summary>
        /// Checks the signature: its signing certificate must be in the repository's certificate
        /// store (Failure otherwise); with VerifySignature its value must be the signature of the
        /// manifest it covers (Failure otherwise); with VerifyCertificateChain that certificate's chain must also build, from
        /// the machine's stores and options.ExtraStore, to a trusted root (SignCertRootNotFound
        /// when the root is missing or untrusted, Failure for other chain faults).
        /// </summary>
        public VerificationStatus Verify(SignatureVerificationOptions options)
        {
            X509Certificate2 certificate = Certificate;
            if (certificate == null)
            {
                return VerificationStatus.Failure;
            }
            if ((options.VerificationFlags & SignatureVerificationFlags.VerifySignature) != 0 && !ValueHolds(certificate, options.VerificationFlags))
            {
                return VerificationStatus.Failure;
            }
            if ((options.VerificationFlags & SignatureVerificationFlags.VerifyCertificateChain) == 0)
            {
                return VerificationStatus.Success;
            }
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.ExtraStore.AddRange(options.ExtraStore);
                if (chain.Build(certificate))
                {
                    return VerificationStatus.Success;
                }
                bool rootMissing = chain.ChainStatus.Any(s => s.Status == X509ChainStatusFlags.UntrustedRoot || s.Status == X509ChainStatusFlags.PartialChain);
                return rootMissing ? VerificationStatus.SignCertRootNotFound : VerificationStatus.Failure;
            }
        }
    }
}
