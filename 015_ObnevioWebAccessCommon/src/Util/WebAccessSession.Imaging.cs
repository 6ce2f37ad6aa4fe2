using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>What the document viewer's image handlers keep per web app session: the signature images shown.</summary>
    public partial class WebAccessSession
    {
        private readonly SignatureImageCache m_signatureImages = new SignatureImageCache();

        /// <summary>Guards the signature images; held around each check-then-get or check-then-add.</summary>
        public object SignatureImageLock
        {
            get { return m_signatureImages.SignatureImageLock; }
        }

        public bool HasCachedSignatureImage(int sigID)
        {
            return m_signatureImages.HasCachedSignatureImage(sigID);
        }

        public byte[] GetCachedSignatureImage(int sigID)
        {
            return m_signatureImages.GetCachedSignatureImage(sigID);
        }

        public bool AddCachedSignatureImage(int sigID, byte[] data)
        {
            return m_signatureImages.AddCachedSignatureImage(sigID, data);
        }

        /// <summary>The current pages of a document of a signed-in repository.</summary>
        public LFDocumentPages GetPages(string repositoryName, int documentId)
        {
            return GetPages(repositoryName, documentId, 0);
        }
    }
}
