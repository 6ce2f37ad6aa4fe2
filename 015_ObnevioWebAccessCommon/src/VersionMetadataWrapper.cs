using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Metadata;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The metadata of one kept version of a document: its template and field values as the
    /// version holds them (the fields section, in the form of the entry's fields section).
    /// </summary>
    public class VersionMetadataWrapper : SummarizedMetadataWrapper
    {
        private readonly WARepository m_repo;
        private readonly int m_documentId;
        private readonly int m_versionNum;

        public VersionMetadataWrapper(WARepository repo, EntryInfo document, int versionNum)
        {
            m_repo = repo;
            m_documentId = document.Id;
            m_versionNum = versionNum;
        }

        public override PartialMetadataInfo SummarizeMetadata(int metadataFlags, WARepository repo, ISessionLocale locale)
        {
            PartialMetadataInfo result = new PartialMetadataInfo(RequestSession);
            if (Has(metadataFlags, MetadataSummary.MetadataInfoFlags.Fields))
            {
                LFSO91Lib.LFDocument document = (LFSO91Lib.LFDocument)m_repo.Database.GetEntryByID(m_documentId);
                MetadataInfo version = new VersionFieldsWrapper(document.VersionControlInfo.VersionHistory.get_VersionByNumber(m_versionNum)).SummarizeMetadata();
                Dictionary<string, object> fields = new Dictionary<string, object>();
                fields.Add("templateId", version.templateId);
                fields.Add("templateName", version.templateName);
                fields.Add("templateFields", version.templateFields);
                fields.Add("supplementalFields", version.supplementalFields);
                fields.Add("AllowTemplateChange", version.AllowTemplateChange);
                fields.Add("isTemplateConflicted", version.isTemplateConflicted);
                result.Set(MetadataSectionFlags.Fields, fields);
            }
            return result;
        }
    }
}
