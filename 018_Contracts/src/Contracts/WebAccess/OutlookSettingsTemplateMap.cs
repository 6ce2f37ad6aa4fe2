namespace Contracts.WebAccess
{
    /// <summary>
    /// A template of the Outlook settings: its name, display name and the ids of its fields.
    /// </summary>
    public class OutlookSettingsTemplateMap
    {
        public string name;
        public string displayName;
        public int[] fields;
    }
}
