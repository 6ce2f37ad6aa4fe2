using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Xml;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Searching
{
    /// <summary>A saved search as the saved search lists show it.</summary>
    public class SavedSearchItem
    {
        public string Name;
        public string Guid;
        public ObjectOwnerType Type;
        public string GroupSid;
        public string GroupName;
        public string ProfileName;
    }

    /// <summary>A saved search with its query (the search XML) and the column profile it is shown with.</summary>
    public class SavedSearchContent : SavedSearchItem
    {
        public string SearchXml;
        public ObjectOwnerType ProfileType;
        public string ProfileGroupSid;
    }

    /// <summary>One saved search in the order the user gave the list.</summary>
    public class SearchOrderItem
    {
        public string Name;
        public string Guid;
        public ObjectOwnerType Type;
    }

    /// <summary>
    /// The saved searches of a repository: each kept as the trustee attribute "[SAVEDSEARCH]&lt;guid&gt;"
    /// of its owner (the user, Everyone or a group), holding
    /// &lt;SavedSearch Name ProfileName ProfileType ProfileGroupSid&gt;search XML&lt;/SavedSearch&gt;; the
    /// user's order of the list is "[WEBACCESS]SavedSearches" (&lt;SearchOrder&gt;&lt;Search Guid/&gt;…).
    /// </summary>
    public static class SavedSearches
    {
        private const string Section = "SAVEDSEARCH";
        private const string Prefix = "[" + Section + "]";
        private const string OrderAttribute = "[WEBACCESS]SavedSearches";

        /// <summary>The saved searches the user sees: the user's, Everyone's and those of the user's groups, in the user's order.</summary>
        public static SavedSearchItem[] GetSavedSearches(HttpContext context, string repoName)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            List<SavedSearchContent> searches = ReadAll(repo, settings);
            List<string> order = ReadOrder(settings);
            return searches.OrderBy(s => order.IndexOf(s.Guid) < 0 ? int.MaxValue : order.IndexOf(s.Guid))
                .ThenBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase)
                .Select(s => new SavedSearchItem { Name = s.Name, Guid = s.Guid, Type = s.Type, GroupSid = s.GroupSid, GroupName = s.GroupName, ProfileName = s.ProfileName })
                .ToArray();
        }

        /// <summary>The saved search of that owner with that guid, else the one with that name; null when there is none.</summary>
        public static SavedSearchContent GetSavedSearch(WARepository repo, WebAccessSession waSession, string repoName, string searchName, Guid searchGuid, ObjectOwnerType type, string groupSid)
        {
            return Find(repo, repo.SettingsCache.GetUserSettings(repo, true), searchName, searchGuid, type, groupSid);
        }

        /// <summary>
        /// Saves a search for its owner (the user, Everyone, or each group). A search of that name
        /// already there is replaced when overwrite is set, else the save is refused.
        /// </summary>
        public static bool SaveSearchXML(WARepository repo, WebAccessSession waSession, string searchName, string searchXml, Guid searchGuid, bool overwrite,
            ObjectOwnerType type, string[] groupSids, string profileName, ObjectOwnerType profileType, string[] profileGroupSids)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            foreach (string sid in Owners(type, groupSids))
            {
                SavedSearchContent existing = ReadOwner(repo, settings, type, sid).FirstOrDefault(s => string.Equals(s.Name, searchName, StringComparison.CurrentCultureIgnoreCase));
                if (existing != null && !overwrite)
                {
                    throw new InvalidOperationException(string.Format(StringTable.GetString("SEARCH_NAME_ALREADY_EXISTS"), searchName));
                }
                string guid = existing != null ? existing.Guid : searchGuid.ToString();
                string profileSid = profileGroupSids == null ? null : profileGroupSids.FirstOrDefault(s => !string.IsNullOrEmpty(s));
                Write(settings, type, sid, Prefix + guid, Serialize(searchName, searchXml, profileName, profileType, profileSid));
            }
            return true;
        }

        /// <summary>Changes a saved search's name, query and column profile; false when there is no such search.</summary>
        public static bool EditSearch(WARepository repo, WebAccessSession waSession, string searchName, Guid searchGuid, ObjectOwnerType type, string[] groupSids,
            string newSearchName, string newSearchXml, string newProfileName, ObjectOwnerType newProfileType, string newProfileGroupSid)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            bool found = false;
            foreach (string sid in Owners(type, groupSids))
            {
                SavedSearchContent search = Find(repo, settings, searchName, searchGuid, type, sid);
                if (search == null)
                {
                    continue;
                }
                if (!string.Equals(searchName, newSearchName, StringComparison.CurrentCultureIgnoreCase)
                    && ReadOwner(repo, settings, type, sid).Any(s => string.Equals(s.Name, newSearchName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    throw new InvalidOperationException(string.Format(StringTable.GetString("SEARCH_NAME_ALREADY_EXISTS"), newSearchName));
                }
                Write(settings, type, sid, Prefix + search.Guid, Serialize(newSearchName, newSearchXml ?? search.SearchXml, newProfileName, newProfileType, newProfileGroupSid));
                found = true;
            }
            return found;
        }

        /// <summary>Removes a saved search from its owner (each group of groupSids for group searches).</summary>
        public static void RemoveSearch(WARepository repo, WebAccessSession waSession, string searchName, Guid searchGuid, ObjectOwnerType type, string[] groupSids)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            foreach (string sid in Owners(type, groupSids))
            {
                SavedSearchContent search = Find(repo, settings, searchName, searchGuid, type, sid);
                if (search != null)
                {
                    Write(settings, type, sid, Prefix + search.Guid, null);
                }
            }
        }

        /// <summary>Keeps the user's order of the saved search list.</summary>
        public static bool SaveSearchOrder(WARepository repo, string repoName, SearchOrderItem[] searchOrders)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SearchOrder");
            doc.AppendChild(root);
            foreach (SearchOrderItem item in searchOrders ?? new SearchOrderItem[0])
            {
                XmlElement search = doc.CreateElement("Search");
                search.SetAttribute("Guid", item.Guid);
                search.SetAttribute("Name", item.Name ?? "");
                root.AppendChild(search);
            }
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings.SetUserAttribute(OrderAttribute, doc.OuterXml);
            settings.Update();
            return true;
        }

        /// <summary>The saved searches shown with a column profile no longer show with it (the profile is gone).</summary>
        public static void RemoveProfileBinding(WARepository repo, string profileName)
        {
            WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);
            foreach (SavedSearchContent search in ReadOwner(repo, settings, ObjectOwnerType.CURRENT_USER, null).Where(s => s.ProfileName == profileName))
            {
                Write(settings, ObjectOwnerType.CURRENT_USER, null, Prefix + search.Guid, Serialize(search.Name, search.SearchXml, null, ObjectOwnerType.CURRENT_USER, null));
            }
        }

        private static IEnumerable<string> Owners(ObjectOwnerType type, string[] groupSids)
        {
            if (type != ObjectOwnerType.GROUP)
            {
                return new string[] { null };
            }
            return (groupSids ?? new string[0]).Where(s => !string.IsNullOrEmpty(s)).Distinct();
        }

        private static SavedSearchContent Find(WARepository repo, WAUserSettings settings, string searchName, Guid searchGuid, ObjectOwnerType type, string groupSid)
        {
            List<SavedSearchContent> searches = ReadOwner(repo, settings, type, groupSid);
            return searches.FirstOrDefault(s => string.Equals(s.Guid, searchGuid.ToString(), StringComparison.OrdinalIgnoreCase))
                ?? searches.FirstOrDefault(s => string.Equals(s.Name, searchName, StringComparison.CurrentCultureIgnoreCase));
        }

        private static List<SavedSearchContent> ReadAll(WARepository repo, WAUserSettings settings)
        {
            List<SavedSearchContent> searches = ReadOwner(repo, settings, ObjectOwnerType.CURRENT_USER, null);
            searches.AddRange(ReadOwner(repo, settings, ObjectOwnerType.EVERYONE, null));
            foreach (SecurityIdentifier group in Obnevio.RepositoryAccess.Trustee.GetEffectiveAccessTokenInfo(repo.SessionAdapter.UserIdentity, repo.Session).Groups)
            {
                if (group.Value != WAUserSettings.EVERYONE_SID)
                {
                    searches.AddRange(ReadOwner(repo, settings, ObjectOwnerType.GROUP, group.Value));
                }
            }
            return searches;
        }

        private static List<SavedSearchContent> ReadOwner(WARepository repo, WAUserSettings settings, ObjectOwnerType type, string groupSid)
        {
            IEnumerable<KeyValuePair<string, string>> attributes;
            if (type == ObjectOwnerType.EVERYONE)
            {
                attributes = settings.GetEveryoneAttributes(Section);
            }
            else if (type == ObjectOwnerType.GROUP)
            {
                attributes = Obnevio.RepositoryAccess.Trustee.GetAttributes(new AccountReference(new SecurityIdentifier(groupSid), repo.Session), repo.Session)
                    .Where(a => a.Key.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            else
            {
                attributes = settings.GetKeysByPrefix(Section, false).Select(k => new KeyValuePair<string, string>(k, settings.GetUserAttribute(k, true))).ToList();
            }
            List<SavedSearchContent> searches = new List<SavedSearchContent>();
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                if (string.IsNullOrEmpty(attribute.Value))
                {
                    continue;
                }
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(attribute.Value);
                XmlElement root = doc.DocumentElement;
                searches.Add(new SavedSearchContent
                {
                    Name = root.GetAttribute("Name"),
                    Guid = attribute.Key.Substring(Prefix.Length),
                    Type = type,
                    GroupSid = groupSid,
                    GroupName = groupSid == null ? null : AccountNameOf(repo, groupSid),
                    ProfileName = NullIfEmpty(root.GetAttribute("ProfileName")),
                    ProfileType = (ObjectOwnerType)StringUtil.GetIntValue(root.GetAttribute("ProfileType"), (int)ObjectOwnerType.CURRENT_USER),
                    ProfileGroupSid = NullIfEmpty(root.GetAttribute("ProfileGroupSid")),
                    SearchXml = root.InnerText,
                });
            }
            return searches;
        }

        private static string AccountNameOf(WARepository repo, string sid)
        {
            try
            {
                return Account.GetInfo(new SecurityIdentifier(sid), repo.Session).Name;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return sid;
            }
        }

        private static List<string> ReadOrder(WAUserSettings settings)
        {
            List<string> order = new List<string>();
            string xml = settings.GetUserAttribute(OrderAttribute, true);
            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(xml);
                foreach (XmlElement search in doc.SelectNodes("/SearchOrder/Search"))
                {
                    order.Add(search.GetAttribute("Guid"));
                }
            }
            return order;
        }

        private static string Serialize(string name, string searchXml, string profileName, ObjectOwnerType profileType, string profileGroupSid)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SavedSearch");
            doc.AppendChild(root);
            root.SetAttribute("Name", name);
            if (!string.IsNullOrEmpty(profileName))
            {
                root.SetAttribute("ProfileName", profileName);
                root.SetAttribute("ProfileType", ((int)profileType).ToString());
                root.SetAttribute("ProfileGroupSid", profileGroupSid ?? "");
            }
            root.InnerText = searchXml ?? "";
            return doc.OuterXml;
        }

        private static void Write(WAUserSettings settings, ObjectOwnerType type, string groupSid, string attribute, string value)
        {
            if (type == ObjectOwnerType.EVERYONE)
            {
                settings.SetEveryoneAttribute(attribute, value);
            }
            else if (type == ObjectOwnerType.GROUP)
            {
                settings.SetGroupAttribute(attribute, value, groupSid);
            }
            else
            {
                settings.SetUserAttribute(attribute, value);
                settings.Update();
            }
        }

        private static string NullIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
