namespace Contracts.WebAccess
{
    /// <summary>
    /// A field of the Outlook settings: its name, display name, field type (as a number) and length.
    /// </summary>
    public class OutlookSettingsField
    {
        public string name;
        public string displayName;
        public int type;
        public int length;
    }
}
