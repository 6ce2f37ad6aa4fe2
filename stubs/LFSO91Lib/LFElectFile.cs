// Stand-in for the repository's older COM API (LFSO91Lib): a document's electronic file, as the store keeps it
namespace LFSO91Lib
{
    public class LFElectFile : ILFElectFile
    {
        private readonly Obnevio.RepositoryAccess.DocumentInfo m_document;

        internal LFElectFile(Obnevio.RepositoryAccess.DocumentInfo document)
        {
            m_document = document;
        }

        public string Extension { get { return m_document.Extension; } }
        public string MimeType { get { return m_document.MimeType; } }
        public bool IsEmpty { get { return !m_document.IsElectronicDocument; } }
        public LFElectFileReadStream ReadStream { get { return new LFElectFileReadStream { DataLength = m_document.ElecDocumentSize }; } }
        public LFFileInfo FileInfo { get { return new LFFileInfo { Size = (int)m_document.ElecDocumentSize }; } }
    }
}
