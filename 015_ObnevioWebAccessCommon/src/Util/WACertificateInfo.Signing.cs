using System;
using System.Security.Cryptography.X509Certificates;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>The signing certificate and status of a briefcase's signature (the briefcase signature dialog).</summary>
    public partial class WACertificateInfo
    {
        /// <summary>The signer's certificate, the signature's first; without one every field stays at its default and IsLoaded stays false.</summary>
        public WACertificateInfo(WABriefcaseSignature sig)
        {
            if (sig.Certificates == null || sig.Certificates.Count == 0)
            {
                return;
            }
            X509Certificate2 certificate = sig.Certificates[0];
            this.IssuedOn = certificate.NotBefore;
            this.ExpiresOn = certificate.NotAfter;
            this.Thumbprint = certificate.Thumbprint;
            this.IssuedToName = GetCN(certificate.Subject);
            this.IssuedByName = GetCN(certificate.Issuer);
            this.KeySize = certificate.PublicKey.Key.KeySize;
            this.ProtocolName = certificate.SignatureAlgorithm.FriendlyName;
            this.FriendyName = certificate.FriendlyName;
            this.IssuedToSubject = certificate.Subject;
            this.IssuedByOrganization = certificate.Issuer;
            this.IsLoaded = true;
        }

        /// <summary>
        /// The status of a briefcase's signature from the checks made when it was read: valid with
        /// its certificate's chain (DigestCertificateValidation), else its value alone (NoFlags):
        /// when that fails too the briefcase changed since it was signed, else the chain does not
        /// reach a trusted root.
        /// </summary>
        public static SignatureStatus GetBriefcaseSignatureStatus(WABriefcaseSignature sig, WARepository repo)
        {
            SignatureStatus status = new SignatureStatus();
            VerificationStatus vStatus;
            try
            {
                vStatus = sig.GetVerificationResult(SignatureVerificationFlags.DigestCertificateValidation);
            }
            catch (Exception ex)
            {
                status.ValidationMessage = ex.Message;
                return status;
            }
            status.Status = (int)vStatus;
            switch (vStatus)
            {
                case VerificationStatus.Success:
                    status.IsSignatureValid = true;
                    status.IsCertificateVerified = true;
                    break;
                case VerificationStatus.Failure:
                    VerificationStatus sStatus = sig.GetVerificationResult(SignatureVerificationFlags.NoFlags);
                    status.StatusNonRecursive = (int)sStatus;
                    status.ValidationMessage = StringTable.GetString(sStatus == VerificationStatus.Failure ? "DOCUMENT_MODIFIED_MSG" : "UNKNOWN_ERROR_MSG");
                    break;
                default:
                    status.IsSignatureValid = true;
                    status.ValidationMessage = StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG");
                    if (sig.Certificates[0].NotAfter < DateTime.Now)
                    {
                        status.ValidationMessage += string.Format(" [{0}]", StringTable.GetString("CERTIFICATE_EXPIRED"));
                    }
                    break;
            }
            return status;
        }
    }
}
