using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public static partial class ImportServiceManager
    {
        /// <summary>
        /// The import dialog's fields tab for an uploaded mail: the template and field values the
        /// user's mail import settings give it (as the import applies them; several values of a
        /// multi-value field as an array). Null without a mail import template.
        /// </summary>
        public static MetadataInfo GetEmailMetadataInfo(WARepository repo, IEmail mail, FolderInfo parentFolder)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            string templateName = settings["[SETTINGS]MsgImp_Template"];
            if (string.IsNullOrEmpty(templateName))
            {
                return null;
            }
            MetadataChanges changes = EmailMetadataChanges(repo, settings, templateName, mail);
            Obnevio.RepositoryAccess.TemplateInfo template = Template.GetInfo(changes.newTemplateId, repo.Session);
            return new MetadataInfo
            {
                templateId = template.Id,
                templateName = template.Name,
                AllowTemplateChange = true,
                templateFields = template.Fields.Select(field =>
                {
                    object[] values = changes.fieldChanges.Where(c => c.fieldId == field.Id).Select(c => (object)c.value).ToArray();
                    return new EntryFieldValue
                    {
                        name = System.Net.WebUtility.HtmlEncode(field.Name),
                        id = field.Id,
                        allowWrite = true,
                        allowWriteOnNew = true,
                        value = field.IsMultiValue ? values : values.FirstOrDefault(),
                    };
                }).ToArray(),
                supplementalFields = new EntryFieldValue[0],
            };
        }
    }
}
