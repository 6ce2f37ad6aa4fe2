using System.Xml;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// A setting that a group shares with its members: an XML document kept in one attribute of the
    /// group's trustee record, "[category]attributeName" (category SETTINGS unless given). The
    /// document's root is at SidNodePath and holds one SettingNodeName element a setting.
    /// </summary>
    public class GroupSettings
    {
        public GroupSettings(string attributeName, string sidNodePath, string settingNodeName, string category)
        {
            AttributeName = attributeName;
            SidNodePath = sidNodePath;
            SettingNodeName = settingNodeName;
            Category = category ?? "SETTINGS";
        }

        public string AttributeName { get; private set; }
        public string SidNodePath { get; private set; }
        public string SettingNodeName { get; private set; }
        public string Category { get; private set; }

        private string Key
        {
            get { return "[" + Category + "]" + AttributeName; }
        }

        /// <summary>The group's XML ("" or null when the group has none).</summary>
        public string ReadFromGroupAttribute(WARepository repo, WAUserSettings userSettings, string groupSid)
        {
            return userSettings.GetGroupAttribute(Key, groupSid);
        }

        public void WriteToGroupAttribute(WARepository repo, WAUserSettings userSettings, string groupSid, XmlDocument document)
        {
            WriteToGroupAttribute(repo, userSettings, groupSid, document.OuterXml);
        }

        public void WriteToGroupAttribute(WARepository repo, WAUserSettings userSettings, string groupSid, string content)
        {
            userSettings.SetGroupAttribute(Key, content, groupSid);
        }
    }
}
