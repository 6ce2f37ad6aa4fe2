using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Searching;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// The saved column profiles: each owner (the user, Everyone or a group) keeps its profiles in
    /// its attribute "[XmlColumnProfiles]Profiles" as
    /// &lt;ColumnProfiles&gt;&lt;Profile name="…" id="…"&gt;&lt;Column type code width …/&gt;…
    /// </summary>
    public partial class NewXmlColumnDisplayManager
    {
        public const string PROFILES_ATTRIBUTE = "[XmlColumnProfiles]Profiles";

        public IEnumerable<ColumnProfileNameInfo> ReadColumnProfileNames(WARepository repo, ObjectOwnerType type, string groupSid)
        {
            return ReadColumnProfiles(repo, type, groupSid).Keys.ToList();
        }

        /// <summary>The profiles of one owner (groupSid names the group of a group profile), in their stored order.</summary>
        public Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> ReadColumnProfiles(WARepository repo, ObjectOwnerType type, string groupSid)
        {
            Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles = new Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>>();
            string xml = ReadOwnerAttribute(repo, type, groupSid);
            if (string.IsNullOrEmpty(xml))
            {
                return profiles;
            }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            foreach (XmlElement profile in doc.SelectNodes("/ColumnProfiles/Profile"))
            {
                ColumnProfileNameInfo info = new ColumnProfileNameInfo { Name = profile.GetAttribute("name"), Id = profile.GetAttribute("id"), RawValue = profile.InnerXml };
                profiles[info] = ReadColumns(profile);
            }
            return profiles;
        }

        /// <summary>Stores the profiles of one owner, replacing what it had.</summary>
        public void SaveColumnProfilesXML(Dictionary<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profiles, WARepository repo, ObjectOwnerType type, string groupSid)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ColumnProfiles");
            doc.AppendChild(root);
            foreach (KeyValuePair<ColumnProfileNameInfo, List<NewXmlColumnInstance>> profile in profiles)
            {
                XmlElement element = doc.CreateElement("Profile");
                element.SetAttribute("name", profile.Key.Name);
                element.SetAttribute("id", profile.Key.Id ?? "");
                WriteColumns(element, profile.Value);
                root.AppendChild(element);
            }
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            if (type == ObjectOwnerType.EVERYONE)
            {
                settings.SetEveryoneAttribute(PROFILES_ATTRIBUTE, doc.OuterXml);
            }
            else if (type == ObjectOwnerType.GROUP)
            {
                settings.SetGroupAttribute(PROFILES_ATTRIBUTE, doc.OuterXml, groupSid);
            }
            else
            {
                settings.SetUserAttribute(PROFILES_ATTRIBUTE, doc.OuterXml);
                settings.Update();
            }
        }

        /// <summary>
        /// Everyone's profiles and the groups' profiles: of the user's groups, or with includeAll of
        /// every group of the repository (those of groups the user is not in do not apply to the user).
        /// </summary>
        public IEnumerable<ProfileNameInfo> ReadColumnProfileFromGroup(WARepository repo, WAUserSettings settings, bool includeAll)
        {
            List<ProfileNameInfo> result = new List<ProfileNameInfo>();
            foreach (ColumnProfileNameInfo info in ReadColumnProfileNames(repo, ObjectOwnerType.EVERYONE, null))
            {
                result.Add(new ProfileNameInfo(info.Name, ObjectOwnerType.EVERYONE, null, null, true, info.RawValue, info.Id));
            }
            HashSet<string> memberOf = new HashSet<string>(repo.SessionAdapter.GetGroupIdentities().Select(sid => sid.Value), StringComparer.OrdinalIgnoreCase);
            IEnumerable<string> groups = memberOf;
            if (includeAll)
            {
                using (var reader = Account.EnumGroups(repo.Session))
                {
                    groups = reader.Cast<AccountInfo>().Select(g => g.Sid.Value).ToList();
                }
            }
            foreach (string group in groups.Where(g => g != WAUserSettings.EVERYONE_SID).Distinct())
            {
                string groupName = null;
                foreach (ColumnProfileNameInfo info in ReadColumnProfileNames(repo, ObjectOwnerType.GROUP, group))
                {
                    groupName = groupName ?? Account.GetInfo(new SecurityIdentifier(group), repo.Session).Name;
                    result.Add(new ProfileNameInfo(info.Name, ObjectOwnerType.GROUP, group, groupName, memberOf.Contains(group), info.RawValue, info.Id));
                }
            }
            return result;
        }

        /// <summary>The saved searches shown with that column profile are shown with the search columns again.</summary>
        public void RemoveSavedSearchBind(string profileName, WARepository repo)
        {
            SavedSearches.RemoveProfileBinding(repo, profileName);
        }

        private static string ReadOwnerAttribute(WARepository repo, ObjectOwnerType type, string groupSid)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            if (type == ObjectOwnerType.EVERYONE)
            {
                return settings.GetEveryoneAttribute(PROFILES_ATTRIBUTE);
            }
            if (type == ObjectOwnerType.GROUP)
            {
                return settings.GetGroupAttribute(PROFILES_ATTRIBUTE, groupSid);
            }
            return settings.GetUserAttribute(PROFILES_ATTRIBUTE, true);
        }

        private static List<NewXmlColumnInstance> ReadColumns(XmlElement parent)
        {
            List<NewXmlColumnInstance> columns = new List<NewXmlColumnInstance>();
            foreach (XmlElement column in parent.SelectNodes("Column"))
            {
                NewXmlColumnType type;
                Enum.TryParse(column.GetAttribute("type"), out type);
                NewXmlColumnInstance instance = new NewXmlColumnInstance(type, column.GetAttribute("code"), StringUtil.GetIntValue(column.GetAttribute("width"), 0));
                instance.m_nSortPriority = StringUtil.GetIntValue(column.GetAttribute("sortPriority"), 0);
                instance.m_bSortAscending = StringUtil.GetBooleanValue(column.GetAttribute("sortAscending"), true);
                columns.Add(instance);
            }
            return columns;
        }

        private static void WriteColumns(XmlElement parent, List<NewXmlColumnInstance> columns)
        {
            foreach (NewXmlColumnInstance column in columns)
            {
                XmlElement element = parent.OwnerDocument.CreateElement("Column");
                element.SetAttribute("type", column.m_nColumnType.ToString());
                element.SetAttribute("code", column.m_strColCode ?? "");
                element.SetAttribute("width", column.m_nWidth.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("sortPriority", column.m_nSortPriority.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("sortAscending", column.m_bSortAscending ? "true" : "false");
                parent.AppendChild(element);
            }
        }
    }
}
