namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// What checking one digital signature found (WACertificateInfo.GetSignatureStatus): the
    /// repository's verification status codes, whether signature and certificate hold, and the
    /// message shown for it.
    /// </summary>
    public class SignatureStatus
    {
        public int Status;
        public int StatusNonRecursive;
        public bool IsSignatureValid;
        public bool IsCertificateVerified;
        public string ValidationMessage = "";
    }
}
