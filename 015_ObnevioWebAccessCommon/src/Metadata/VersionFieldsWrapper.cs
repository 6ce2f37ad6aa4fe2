/*
 * Summarizes the template and fields of one document version: SummarizeMetadata runs an
 * EntryFieldWrapper over the stored version and copies its template details and fields into a new
 * MetadataInfo.
 */
using LFSO91Lib;
using System.Web;

namespace Obnevio.WebAccess.Common.Metadata
{
    public class VersionFieldsWrapper
    {
        private LFSO91Lib.ILFDocumentVersion m_version;
        public VersionFieldsWrapper(LFSO91Lib.ILFDocumentVersion version)
        {
            m_version = version;
        }
        public MetadataInfo SummarizeMetadata()
        {
            // HttpContext.Current must be set here, so this only works on a request thread.
            EntryFieldWrapper fw = new EntryFieldWrapper(m_version.Database, null, HttpContext.Current.Session);
            fw.ProcessFields(m_version);
            return new MetadataInfo() { templateId = fw.TemplateId, templateName = fw.TemplateName, isTemplateConflicted = fw.IsTemplateConflicted, AllowTemplateChange = fw.AllowTemplateChange, templateFields = fw.TemplateFields, supplementalFields = fw.SupplementalFields };
        }

    }

}
