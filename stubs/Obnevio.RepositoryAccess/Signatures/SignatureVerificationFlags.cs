// Stand-in for the repository client SDK: what DocumentSignatureInfo.Verify checks.
namespace Obnevio.RepositoryAccess
{
    [System.Flags]
    public enum SignatureVerificationFlags
    {
        NoFlags = 0,
        VerifySignature = 1,
        VerifyCertificateChain = 2,
        DigestCertificateValidation = 4,
        VerifyVersion = 8,
        UseExtraStore = 16,
        NotLastVersion = 32,
        TrustChain = 64,
        NotTrusted = 128,
        // the SDK's other names; a signature of a version is checked against the document as it is now
        CompareToLatestVersion = NotLastVersion,
        CheckSignatureValue = VerifySignature,
        CheckCertValidity = VerifyCertificateChain,
    }
}
