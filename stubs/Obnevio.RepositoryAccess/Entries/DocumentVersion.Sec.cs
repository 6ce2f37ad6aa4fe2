// Stand-in for the repository client SDK: the manifest a signature of a kept version signs.
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        public byte[] GetManifest()
        {
            return GetManifest(null);
        }

        /// <summary>The manifest of the version, with the signatures to countersign (null: none).</summary>
        public byte[] GetManifest(System.Collections.Generic.IEnumerable<DocumentSignatureInfo> targets)
        {
            byte[] edoc = m_version.Edoc == null ? null
                : File.ReadAllBytes(Path.Combine(m_document.Session.Store.ContentFolder(m_document.Id), "v" + m_version.Version, "edoc.bin"));
            return DocumentSignature.Manifest(m_document.Id, GetPageInfos(), m_version.Edoc == null ? null : m_version.Edoc.MimeType, edoc, targets);
        }
    }
}
