using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common
{
    public partial class MetadataUtility
    {
        /// <summary>
        /// Gives an imported document the template the user's import settings name, or its parent
        /// folder's template for "&lt;Use parent folder's template&gt;"; none when the setting is empty.
        /// </summary>
        public static bool AssignDefaultTemplate(DocumentInfo document, WAUserSettings settings, WARepository repo)
        {
            string templateName = settings["[SETTINGS]ImportTemplateName"];
            if (templateName == "<Use parent folder's template>")
            {
                templateName = document.GetParentFolder().TemplateName;
            }
            if (!string.IsNullOrEmpty(templateName))
            {
                document.SetTemplate(templateName);
                document.Save();
            }
            return true;
        }
    }
}
