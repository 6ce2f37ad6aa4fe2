using System;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Serializable signature properties that makes up a SignatureDto.
    /// </summary>
    public class ScanningSignatureProperties
    {
        /// <summary>
        /// Holds certificate data.
        /// </summary>
        private byte[] certificateData;
        /// <summary>
        /// Holds signature data.
        /// </summary>
        private byte[] signatureData;
        /// <summary>
        /// Holds image data.
        /// </summary>
        private byte[] signatureImage;
        /// <summary>
        /// Holds image MIME type.
        /// </summary>
        private string imageMimeType;
        /// <summary>
        /// Holds thumbprint information.
        /// </summary>
        private string thumbprint;
        /// <summary>
        /// Holds a comment describing the signature.
        /// </summary>
        private string signatureComment;
        /// <summary>
        /// Tells if the previous signatures should be removed.
        /// </summary>
        private bool removePreviousSignatures;

        #region public properties

        public byte[] CertificateData
        {
            get
            {
                return certificateData;
            }
            set
            {
                certificateData = value;
            }
        }

        public byte[] SignatureData
        {
            get
            {
                return signatureData;
            }
            set
            {
                signatureData = value;
            }
        }

        public byte[] SignatureImage
        {
            get
            {
                return signatureImage;
            }
            set
            {
                signatureImage = value;
            }
        }

        public string ImageMIMEType
        {
            get
            {
                return imageMimeType;
            }
            set
            {
                imageMimeType = value;
            }
        }

        public string Thumbprint
        {
            get
            {
                return thumbprint;
            }
            set
            {
                thumbprint = value;
            }
        }

        public string Comment
        {
            get
            {
                return signatureComment;
            }
            set
            {
                signatureComment = value;
            }
        }

        public bool RemovePreviousSignatures
        {
            get
            {
                return removePreviousSignatures;
            }
            set
            {
                removePreviousSignatures = value;
            }
        }
        #endregion

        #region overrides

        /// <summary>
        /// Only the comment, flag and thumbprint appear, so the certificate, signature and image
        /// bytes never end up in log output.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Comment: {0}; Remove Previous: {1}; Thumbprint: {2}",Comment,RemovePreviousSignatures,Thumbprint);
        }
        #endregion
    }
}
