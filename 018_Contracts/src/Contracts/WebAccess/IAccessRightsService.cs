/*
 * Declares the internal contract for reading and editing access rights on repository entries. It
 * covers adding and removing trustee scopes, querying effective rights and access control tables,
 * searching trustees, and applying batches of access control entry changes. Every call except
 * UpdateLFDSAccountCache starts with a repository name. Several calls take a skipDiscussions flag,
 * but AddScope does not; discussion scopes are added through a separate call that returns an
 * untyped object.
 */
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    interface IAccessRightsService
    {
        bool DeleteScope(string repoName, int id, object[] trustees, bool skipDiscussions);
        bool AddScope(string repoName, int id, object[] trustees);
        object AddDiscussionsScope(string repoName, int id, object[] trustees);
        List<RightsGranted> GetEffectiveRightsTable(string repoName, int entryId, string trusteeName, string SID, bool skipDiscussions);
        EffectiveRightsDetails[] GetEffectiveRightDetails(string repoName, int entryId, string SID, bool skipDiscussions);
        TrusteeListResult ExecuteNewSearch(string repoName, string searchString, string domain, int count, TrusteeSearchParam param);
        EntryARInfo GetEntryAccessRightInfo(string repoName, int entryId);
        List<AccessControlEntryInfo> GetAccessControlTable(string repoName, int entryId, bool showInherited);
        AccessControlEntryControlStringResult GetAccessControlEntryTable(string repoName, int entryId, int scopeKey, string trustee, string sid, string inheritedFrom, bool skipDiscussions, bool isNew);
        /// <summary>
        /// Takes every change for one entry in a single array, along with the inheritParents
        /// setting for that entry.
        /// </summary>
        object ACEChanges(string repoName, AccessControlEntryChange[] changes, int entryId, bool inheritParents, bool skipDiscussions);
        void UpdateLFDSAccountCache();
    }
}
