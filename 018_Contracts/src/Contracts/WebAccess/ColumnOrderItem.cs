using Obnevio.WebAccess.Common.UserSettings;

namespace Contracts.WebAccess
{
    /// <summary>One column profile in the order the user gave the profile list.</summary>
    public class ColumnOrderItem
    {
        public string Name;
        public ObjectOwnerType Type;
        public string ColumnProfileGuid;

        public ColumnOrderItem()
        {
        }

        public ColumnOrderItem(string name, ObjectOwnerType type, string columnProfileGuid)
        {
            Name = name;
            Type = type;
            ColumnProfileGuid = columnProfileGuid;
        }
    }
}
