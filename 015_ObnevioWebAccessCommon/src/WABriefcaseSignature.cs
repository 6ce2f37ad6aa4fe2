/*
 * Turns a repository briefcase signature into a serializable snapshot: the constructor copies
 * comments, image, signer text, timestamp and certificates, then runs verification once with no
 * flags and once with digest-certificate validation. Each outcome, or the exception it threw, is
 * stored per flag set. GetVerificationResult later replays the stored outcome for the requested
 * flags, rethrows a captured exception, and records a successful result in Status.
 */
using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
namespace Obnevio.WebAccess.Common
{
    [Serializable]
    public class WABriefcaseSignature
    {
        /// <summary>
        /// Leaves every property at its default and the result list empty, so GetVerificationResult
        /// throws ArgumentException for any flags on an object built this way.
        /// </summary>
        internal WABriefcaseSignature()
        {
        }

        public WABriefcaseSignature(BriefcaseSignature sig)
        {
            this.Comments = sig.Comments;
            this.Image = sig.Image;
            this.ImageMimeType = sig.ImageMimeType;
            // A null signer becomes an empty string rather than null.
            this.Signer = sig.Signer == null ? "" : sig.Signer.ToString();
            Certificates = sig.Certificates.Cast<X509Certificate2>().ToList();

            // Verification runs up front for exactly these two flag sets; any other flag value
            // passed to GetVerificationResult later finds no entry.
            foreach (SignatureVerificationFlags flag in new SignatureVerificationFlags[] { SignatureVerificationFlags.NoFlags,
                SignatureVerificationFlags.DigestCertificateValidation})
            {
                SignatureValidationResult res = new SignatureValidationResult();
                res.Flags = flag;
                try
                {
                    VerificationStatus status = sig.Verify(flag);
                    res.Status = status;
                }
                catch (Exception ex)
                {
                    res.Exception = ex;
                }
                // One entry per flag set, which keeps the SingleOrDefault lookup below from
                // finding duplicates.
                Statuses.Add(res);
            }

            this.Timestamp = sig.Timestamp;
        }

        private List<SignatureValidationResult> Statuses = new List<SignatureValidationResult>();
        public VerificationStatus GetVerificationResult(SignatureVerificationFlags flags)
        {
            SignatureValidationResult res = Statuses.Where(v => v.Flags == flags)
                .SingleOrDefault();
            if (res == null)
                throw new ArgumentException("flags");
            if (res.Exception != null)
                throw res.Exception;

            // Status is not set by the constructor; it holds the last result successfully fetched
            // here.
            Status = res.Status;
            return res.Status;
        }

        public VerificationStatus Status
        {
            get;
            set;
        }
        /// <summary>
        /// The certificate of the signer
        /// </summary>
        public List<X509Certificate2> Certificates
        {
            get;
            set;
        }
        /// <summary>
        /// Any comments that the signer made
        /// </summary>
        public string Comments
        {
            get;
            set;
        }
        /// <summary>
        /// A image that represents the signer or the signature itself
        /// </summary>
        public byte[] Image
        {
            get;
            set;
        }
        /// <summary>
        /// The mime type of the image that was retrieved
        /// </summary>
        public string ImageMimeType
        {
            get;
            set;
        }
        /// <summary>
        /// The name of the signer
        /// </summary>
        public string Signer
        {
            get;
            set;
        }
        /// <summary>
        /// The time that the document was signed
        /// </summary>
        public DateTime Timestamp
        {
            get;
            set;
        }
    }

    [Serializable]
    class WABriefcaseSignatureCollection
    {
        /// <summary>
        /// Plain fields pairing a set of converted signatures with one timestamp.
        /// </summary>
        public DateTime timestamp;
        public WABriefcaseSignature[] signatures;
    }

    /// <summary>
    /// One verification attempt: the flags used and either the status returned or the exception
    /// thrown.
    /// </summary>
    [Serializable]
    public class SignatureValidationResult
    {
        public SignatureVerificationFlags Flags
        {
            get; set;
        }

        public VerificationStatus Status
        {
            get; set;
        }

        public Exception Exception
        {
            get; set;
        }
    }
}
