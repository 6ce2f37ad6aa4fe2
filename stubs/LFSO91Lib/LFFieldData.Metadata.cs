// Stand-in for the repository's older COM API (LFSO91Lib): the field values of a kept version of a document, on the document's template.
namespace LFSO91Lib
{
    public partial class LFFieldData
    {
        internal LFFieldData(LFEntry entry, Obnevio.RepositoryAccess.FieldValueCollection values)
        {
            m_entry = entry;
            m_values = values;
            Obnevio.RepositoryAccess.EntryInfo info = entry.Info;
            m_template = info.TemplateId == 0 ? null : entry.Database.GetTemplateByID(info.TemplateId);
        }
    }
}
