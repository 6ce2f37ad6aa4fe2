using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// What the Options page's Outlook settings need: the templates with their fields, every field,
    /// and the user's message import template and field mapping.
    /// </summary>
    public class OutlookSettingsMetadata
    {
        /// <summary>Templates by id (as text).</summary>
        public Dictionary<string, OutlookSettingsTemplateMap> TemplateMap;
        /// <summary>Fields by id (as text).</summary>
        public Dictionary<string, OutlookSettingsField> FieldMap;
        public OutlookInitialValue InitialValues;
        public bool UseParentFolderTemplate;
    }
}
