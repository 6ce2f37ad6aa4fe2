using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Searching
{
    /// <summary>
    /// The custom quick searches on the repository API (the older pages' copy on the older API is
    /// Searches.CustomQuickSearch): each owner (the user, Everyone or a group) keeps its searches
    /// in its "[Search]CustomQuickSearchXml" attribute as
    /// &lt;QuickSearches&gt;&lt;QuickSearch name query guid/&gt;…; the user's selection is
    /// "[Search]SelectedQuickSearches" and the user's order "[Search]CustomQuickSearchOrder" (guids,
    /// comma separated).
    /// </summary>
    public static class CustomQuickSearch
    {
        private const string XmlAttribute = "[Search]CustomQuickSearchXml";
        private const string SelectedAttribute = "[Search]SelectedQuickSearches";
        private const string OrderAttribute = "[Search]CustomQuickSearchOrder";

        /// <summary>The user's, Everyone's and the user's groups' quick searches, in the user's order.</summary>
        public static CustomQuickSearchData[] GetCustomQuickSearchItems(WebAccessSession waSession, string repoName)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(waSession, repoName);
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            HashSet<string> selected = new HashSet<string>((settings.GetUserAttribute(SelectedAttribute, true) ?? "").Split(','), StringComparer.OrdinalIgnoreCase);
            List<CustomQuickSearchData> items = new List<CustomQuickSearchData>();
            Add(items, Read(settings.GetUserAttribute(XmlAttribute, true)), ObjectOwnerType.CURRENT_USER, null, null, selected);
            Add(items, Read(settings.GetEveryoneAttribute(XmlAttribute)), ObjectOwnerType.EVERYONE, null, null, selected);
            foreach (SecurityIdentifier group in Obnevio.RepositoryAccess.Trustee.GetEffectiveAccessTokenInfo(repo.SessionAdapter.UserIdentity, repo.Session).Groups)
            {
                if (group.Value != WAUserSettings.EVERYONE_SID)
                {
                    Add(items, Read(settings.GetGroupAttribute(XmlAttribute, group.Value)), ObjectOwnerType.GROUP, group.Value, Account.GetInfo(group, repo.Session).Name, selected);
                }
            }
            List<string> order = (settings.GetUserAttribute(OrderAttribute, true) ?? "").Split(',').ToList();
            return items.OrderBy(i => order.IndexOf(i.Guid) < 0 ? int.MaxValue : order.IndexOf(i.Guid)).ToArray();
        }

        /// <summary>Adds a quick search to its owner (the group of its first group sid, for a group search).</summary>
        public static void SaveCustomQuickSearches(WebAccessSession waSession, string repoName, CustomQuickSearchData data)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(waSession, repoName);
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            string groupSid = data.QSGroupSids == null ? null : data.QSGroupSids.FirstOrDefault();
            List<CustomQuickSearchData> items = Read(ReadOwner(settings, data.Type, groupSid)).Where(i => i.Guid != data.Guid).ToList();
            items.Add(data);
            WriteOwner(settings, data.Type, groupSid, items);
        }

        public static void SaveCustomQuickSearchOrder(WARepository repo, string repoName, CustomQuickSearchOrder[] orders)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings.SetUserAttribute(OrderAttribute, string.Join(",", (orders ?? new CustomQuickSearchOrder[0]).Select(o => o.Guid)));
            settings.Update();
        }

        public static void RemoveCustomQuickSearch(WebAccessSession waSession, string repoName, string guid, ObjectOwnerType type, string groupSid)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(waSession, repoName);
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            WriteOwner(settings, type, groupSid, Read(ReadOwner(settings, type, groupSid)).Where(i => !string.Equals(i.Guid, guid, StringComparison.OrdinalIgnoreCase)).ToList());
        }

        /// <summary>Removes the quick search from every owner it had, then saves it anew (same guid) for its new owners.</summary>
        public static void EditCustomQuickSearch(WebAccessSession waSession, string repoName, string guid, ObjectOwnerType type, string[] groupSids,
            string newSearchName, string newSearchQuery, ObjectOwnerType newType, string[] newGroupSids)
        {
            foreach (string groupSid in groupSids.Distinct())
            {
                RemoveCustomQuickSearch(waSession, repoName, guid, type, groupSid);
            }
            foreach (string groupSid in newGroupSids.Distinct())
            {
                SaveCustomQuickSearches(waSession, repoName, new CustomQuickSearchData(newSearchName, newSearchQuery, guid, newType, groupSid, null, true, false));
            }
        }

        private static void Add(List<CustomQuickSearchData> items, IEnumerable<CustomQuickSearchData> owned, ObjectOwnerType type, string groupSid, string groupName, HashSet<string> selected)
        {
            foreach (CustomQuickSearchData item in owned)
            {
                items.Add(new CustomQuickSearchData(item.Name, item.Data, item.Guid, type, groupSid, groupName, true, selected.Contains(item.Guid)));
            }
        }

        private static string ReadOwner(WAUserSettings settings, ObjectOwnerType type, string groupSid)
        {
            if (type == ObjectOwnerType.EVERYONE)
            {
                return settings.GetEveryoneAttribute(XmlAttribute);
            }
            if (type == ObjectOwnerType.GROUP)
            {
                return settings.GetGroupAttribute(XmlAttribute, groupSid);
            }
            return settings.GetUserAttribute(XmlAttribute, true);
        }

        private static List<CustomQuickSearchData> Read(string xml)
        {
            List<CustomQuickSearchData> items = new List<CustomQuickSearchData>();
            if (string.IsNullOrEmpty(xml))
            {
                return items;
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            foreach (XmlElement node in doc.SelectNodes("/QuickSearches/QuickSearch"))
            {
                items.Add(new CustomQuickSearchData(node.GetAttribute("name"), node.GetAttribute("query"), node.GetAttribute("guid"), ObjectOwnerType.CURRENT_USER, null, null, true, false));
            }
            return items;
        }

        private static void WriteOwner(WAUserSettings settings, ObjectOwnerType type, string groupSid, List<CustomQuickSearchData> items)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("QuickSearches");
            doc.AppendChild(root);
            foreach (CustomQuickSearchData item in items)
            {
                XmlElement node = doc.CreateElement("QuickSearch");
                node.SetAttribute("name", item.Name);
                node.SetAttribute("query", item.Data);
                node.SetAttribute("guid", item.Guid);
                root.AppendChild(node);
            }
            if (type == ObjectOwnerType.EVERYONE)
            {
                settings.SetEveryoneAttribute(XmlAttribute, doc.OuterXml);
            }
            else if (type == ObjectOwnerType.GROUP)
            {
                settings.SetGroupAttribute(XmlAttribute, doc.OuterXml, groupSid);
            }
            else
            {
                settings.SetUserAttribute(XmlAttribute, doc.OuterXml);
                settings.Update();
            }
        }
    }
}
