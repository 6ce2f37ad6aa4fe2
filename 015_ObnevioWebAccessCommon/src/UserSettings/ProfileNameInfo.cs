namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// A saved column profile as the profile lists show it: its owner (the user, Everyone or a
    /// group), whether it applies to the signed-in user (a group profile applies to the group's
    /// members), its stored columns and its guid.
    /// </summary>
    public class ProfileNameInfo
    {
        public string name;
        public ObjectOwnerType type;
        public string groupSid;
        public string groupName;
        public bool applicable;
        public string rawValue;
        public string columnProfileGuid;

        public ProfileNameInfo()
        {
        }

        public ProfileNameInfo(string name, ObjectOwnerType type, string groupSid, string groupName, bool applicable, string rawValue, string columnProfileGuid)
        {
            this.name = name;
            this.type = type;
            this.groupSid = groupSid;
            this.groupName = groupName;
            this.applicable = applicable;
            this.rawValue = rawValue;
            this.columnProfileGuid = columnProfileGuid;
        }
    }
}
