using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// One digital signature of a document as the metadata summary shows it. The signature image
    /// travels beside it (Get_/Set_SignatureImage) to the session's image cache, not to the client.
    /// </summary>
    [Serializable]
    public class DigitalSignatureInfo
    {
        public int signatureID;
        public string signerID;
        public string signerName;
        public string comments;
        public DateTime timestamp;
        public string timestampString;
        public int documentVersion;
        public string certThumb;
        public bool hasImage;
        public bool isLatestSig;
        public bool canDelete;
        public string counterSigNames;
        public string counterSigIds;
        public string counterSignedByNames;
        public string counterSignedByIds;

        [NonSerialized]
        private byte[] m_signatureImage;

        public byte[] Get_SignatureImage()
        {
            return m_signatureImage;
        }

        public void Set_SignatureImage(byte[] image)
        {
            m_signatureImage = image;
        }
    }
}
