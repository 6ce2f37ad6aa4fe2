using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The discussions security of one account on one entry for one scope: 1 allows a right, 0
    /// denies it, -1 leaves it unset.
    /// </summary>
    public class WAIntegrationSecurity
    {
        public int EntryId { get; set; }
        public string LFAccountSID { get; set; }
        public DiscussionsScopeFlags ScopeFlag { get; set; }
        [JsonIgnore]
        public DiscussionsScopeFlags Scope { get { return ScopeFlag; } }
        public int Read { get; set; } = -1;
        public int Create { get; set; } = -1;
        public int Edit { get; set; } = -1;
    }

    /// <summary>The discussions security an account holds on an entry, one value a scope.</summary>
    public class WAIntegrationSecurityList
    {
        public List<WAIntegrationSecurity> SecurityValues { get; set; } = new List<WAIntegrationSecurity>();
    }

    /// <summary>
    /// Reads and changes the discussions security of entries through the discussions service's
    /// JSON interface ("&lt;BaseUrl&gt;/api/security", keyed by the repository's service ID and
    /// API key). Changes are collected (Push...) and sent together by SetDiscussionsSecurity.
    /// </summary>
    public class SocialBPMAPIHelper
    {
        private readonly ISocialBPMID m_id;
        private readonly string m_baseUrl;
        private WAIntegrationSecurity m_current = new WAIntegrationSecurity();

        /// <summary>The changes waiting for SetDiscussionsSecurity.</summary>
        public List<WAIntegrationSecurity> Securities { get; private set; } = new List<WAIntegrationSecurity>();

        /// <summary>Whether the current entry keeps the discussions security of its folders.</summary>
        public bool EnableInheritance { get; set; } = true;

        public SocialBPMAPIHelper(ISocialBPMID id)
        {
            m_id = id ?? throw new ArgumentNullException(nameof(id));
            m_baseUrl = WAConfigHelper.GetConfiguration().SocialBPMSettings.BaseUrl.TrimEnd('/');
        }

        /// <summary>The repository's discussions registration; null when the discussions service is off or the repository is not registered.</summary>
        public static ISocialBPMID GetSocialBpmId(string repoName)
        {
            WAConfiguration config = WAConfigHelper.GetConfiguration();
            if (!config.SocialBPMSettings.Enabled || string.IsNullOrEmpty(config.SocialBPMSettings.BaseUrl))
            {
                return null;
            }
            return config.GetSocialBPMIDByName(repoName);
        }

        public static DiscussionsScopeFlags ScopeFromEntryAccessScope(EntryAccessScope scope)
        {
            switch (scope)
            {
                case EntryAccessScope.ThisEntryOnly: return DiscussionsScopeFlags.ThisEntry;
                case EntryAccessScope.ThisEntryAndSubFolders: return DiscussionsScopeFlags.ThisEntry | DiscussionsScopeFlags.SubFolders;
                case EntryAccessScope.ThisEntryAndSubfiles: return DiscussionsScopeFlags.ThisEntry | DiscussionsScopeFlags.SubDocuments;
                case EntryAccessScope.SubEntriesOnly: return DiscussionsScopeFlags.SubFolders | DiscussionsScopeFlags.SubDocuments;
                case EntryAccessScope.SubFoldersOnly: return DiscussionsScopeFlags.SubFolders;
                case EntryAccessScope.SubFilesOnly: return DiscussionsScopeFlags.SubDocuments;
                case EntryAccessScope.SubFoldersAndSubfiles: return DiscussionsScopeFlags.ImmediateChildren;
                default: return DiscussionsScopeFlags.ThisEntry | DiscussionsScopeFlags.SubFolders | DiscussionsScopeFlags.SubDocuments;
            }
        }

        /// <summary>A single account's security with no right set.</summary>
        public static WAIntegrationSecurity GetDefaultWAIntegrationSecuritySingleUser()
        {
            return new WAIntegrationSecurity();
        }

        public WAIntegrationSecurityList GetDiscussionsSecurity(int entryId, string sid)
        {
            return JsonConvert.DeserializeObject<WAIntegrationSecurityList>(Call("GET", "api/security?entryId=" + entryId + "&sid=" + Uri.EscapeDataString(sid), null));
        }

        public void DeleteDiscussionsSecurity(int entryId, string sid, EntryAccessScope scope)
        {
            Call("DELETE", "api/security?entryId=" + entryId + "&sid=" + Uri.EscapeDataString(sid) + "&scope=" + (int)ScopeFromEntryAccessScope(scope), null);
        }

        public void SetCurrentEntryId(int entryId)
        {
            m_current = new WAIntegrationSecurity { EntryId = entryId, LFAccountSID = m_current.LFAccountSID, ScopeFlag = m_current.ScopeFlag };
        }

        public void SetCurrentSecurityScope(EntryAccessScope scope)
        {
            m_current = new WAIntegrationSecurity { EntryId = m_current.EntryId, LFAccountSID = m_current.LFAccountSID, ScopeFlag = ScopeFromEntryAccessScope(scope) };
        }

        public void SetCurrentLfAccountSid(string sid)
        {
            m_current = new WAIntegrationSecurity { EntryId = m_current.EntryId, LFAccountSID = sid, ScopeFlag = m_current.ScopeFlag };
        }

        /// <summary>Allows (or, with allow false, denies) a discussions right in the current security.</summary>
        public void EditCurrentSecurity(DiscussionsRights right, bool allow)
        {
            int value = allow ? 1 : 0;
            switch (right)
            {
                case DiscussionsRights.Read: m_current.Read = value; break;
                case DiscussionsRights.Create: m_current.Create = value; break;
                case DiscussionsRights.Edit: m_current.Edit = value; break;
            }
        }

        public bool HasDiscussionsSecuritySet()
        {
            return m_current.Read != -1 || m_current.Create != -1 || m_current.Edit != -1;
        }

        /// <summary>Queues the current security (replacing a queued one of the same entry, account and scope).</summary>
        public void PushCurrentIntegrationSecurity()
        {
            Securities.RemoveAll(s => s.EntryId == m_current.EntryId && s.LFAccountSID == m_current.LFAccountSID && s.ScopeFlag == m_current.ScopeFlag);
            Securities.Add(m_current);
            SetCurrentEntryId(m_current.EntryId);
        }

        public void SetDiscussionsSecurity()
        {
            Call("POST", "api/security", JsonConvert.SerializeObject(Securities));
            Securities.Clear();
        }

        public void SetDiscussionsEntryInherit()
        {
            Call("POST", "api/security/inherit", JsonConvert.SerializeObject(new { EntryId = m_current.EntryId, EnableInheritance }));
        }

        private string Call(string method, string path, string body)
        {
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers["ApiKey"] = m_id.ApiKey;
                client.Headers["RepositoryId"] = m_id.ID;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                string url = m_baseUrl + "/" + path;
                return method == "GET" ? client.DownloadString(url) : client.UploadString(url, method, body ?? "");
            }
        }
    }
}
