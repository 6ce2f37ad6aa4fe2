// Stand-in for the repository client SDK: the document a version belongs to, and its template.
namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        public int EntryId { get { return m_document.Id; } }

        /// <summary>The store keeps no template per version: the document's.</summary>
        public string TemplateName { get { return m_document.TemplateName; } }
    }
}
