// Stand-in for the repository client SDK: the field values a kept version holds.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        /// <summary>The version's field values, in the order of the document's template fields.</summary>
        public FieldValueCollection GetFieldValues()
        {
            int id = m_document.Id;
            VersionRecord version = m_version;
            return m_document.Session.Store.Read(data => FieldValueCollection.FromRecord(data, new EntryRecord { TemplateId = Entries.Get(data, id).TemplateId, Fields = version.Fields }));
        }
    }
}
