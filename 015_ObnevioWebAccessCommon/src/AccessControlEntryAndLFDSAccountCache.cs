/*
 * Keeps two things: access control entries on repository entries, and a process-wide cache of
 * directory-server users, groups and group memberships. GetAssignedAceList groups the rules of an
 * EntrySecurity so that each AccessControlEntry holds at most one allow and one deny rule, and its
 * setters write changes straight back into that shared EntrySecurity. CheckCacheExpiration queues
 * a background refresh once the expiry time has passed and connection details are known. The
 * refresh logs in, reads all users and groups, maps each group's members to cached trustees, and
 * swaps the static collections under g_LFDSCacheLock. The search and member-lookup methods read
 * those collections under the same lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;

using Obnevio.LicenseManager.LMO;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;

using Web.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Carries one page of trustee search results; count and searchId start at zero and the item
    /// array is null until a caller fills it.
    /// </summary>
    public class TrusteeListResult
    {
        public int start;
        public int total;
        public int count = 0;
        public int searchId = 0;
        public TrusteeListItem[] trusteeListItems = null;
        // A list is truncated if not all trustees were returned in the result set
        public bool truncated = false;
    }

    /// <summary>
    /// Pairs a raw integer with the enum Type it is meant to be read as; nothing here checks that
    /// the value is defined in that type.
    /// </summary>
    public class IntegrationAccessRight
    {
        public int EnumVal;
        public Type EnumType;
        public IntegrationAccessRight(int val, Type type)
        {
            EnumVal = val;
            EnumType = type;
        }
    }

    /// <summary>
    /// Being marked serializable only helps if the objects in entrySecurity and entryInfo can also
    /// be serialized, since the serializer walks them too.
    /// </summary>
    [Serializable]
    public class EntryARInfo
    {
        public int entryId;
        public string entryFullPath;
        public string entryName;

        public bool thisEntryOnly;
        public bool inheritParents;
        public bool canReadSecurity;
        public bool canWriteSecurity;

        public EntrySecurityObject entrySecurity;
        public System.Collections.IDictionary entryInfo;
    }

    /// <summary>
    /// One trustee at one scope, with at most one Allow and one Deny rule, both stored in the
    /// AccessRights object shared with every entry built from it. Edits made through this class
    /// change that object directly.
    /// </summary>
    public class AccessControlEntry
    {
        public AccessControlEntry(EntrySecurity accessRights, AccountReference accountReference, EntryAccessScope entryAccessScope)
        {
            this.AccessRights = accessRights;
            this.Trustee = accountReference;
            this.EntryAccessScope = entryAccessScope;
            // Defaults to true, so setting EntryRights.None deletes an existing rule unless the
            // caller turns this off first.
            this.RemoveRuleIfUnset = true;
        }

        /// <summary>
        /// These are fields, not properties, because SetRightsImpl passes them by ref and replaces
        /// them in place.
        /// </summary>
        public EntryAccessRule Allow;
        public EntryAccessRule Deny;
        public AccountReference Trustee;
        public EntryAccessScope EntryAccessScope { get; set; }
        public EntrySecurity AccessRights;
        public bool RemoveRuleIfUnset { get; set; }

        // Creates a list of AccessControlEntry from a table of EntryAccessRules.
        public static IEnumerable<AccessControlEntry> GetAssignedAceList(EntrySecurity accessRights, bool includeInherited)
        {
            // Groups rules by trustee SID, scope and inheritance source. An Allow and a Deny for
            // the same triple share a key and end up in one entry. A second rule of the same type
            // under that key overwrites the first.
            Dictionary<string, EntryAccessRuleInfo> arList = new Dictionary<string, EntryAccessRuleInfo>();
            foreach (EntryAccessRule rule in accessRights.GetAccessRules(true, includeInherited))
            {
                string key = rule.AccountReference.ToSecurityIdentifier().ToString() + "_" + rule.EntryAccessScope.ToString() + "_" + rule.InheritedFrom;
                EntryAccessRuleInfo arInfo;

                if (!arList.TryGetValue(key, out arInfo))
                {
                    arList[key] = arInfo = new EntryAccessRuleInfo(rule.AccountReference, rule.EntryAccessScope);
                }

                // Any type other than Allow is stored as the deny rule.
                if (rule.AccessControlType == LfPortable.Security.AccessControl.AccessControlType.Allow)
                    arInfo.allow = rule;
                else
                    arInfo.deny = rule;
            }

            List<AccessControlEntry> aces = new List<AccessControlEntry>();
            foreach (var i in arList)
            {
                // Every entry gets the same accessRights instance, so a later SetAllowedRights on
                // any of them changes that one security object.
                aces.Add(new AccessControlEntry(accessRights, i.Value.account, i.Value.scope) { Allow = i.Value.allow, Deny = i.Value.deny });
            }

            return aces;
        }

        /// <summary>
        /// Only rules created after this call use the new scope. SetRightsImpl keeps the flags of a
        /// rule that already exists.
        /// </summary>
        public void SetEntryAccessScope(EntryAccessScope eas)
        {
            this.EntryAccessScope = eas;
        }

        public void SetAllowedRights(EntryRights rights)
        {
            SetRightsImpl(rights, ref Allow, AccessControlType.Allow);
        }

        public void SetDeniedRights(EntryRights rights)
        {
            SetRightsImpl(rights, ref Deny, AccessControlType.Deny);
        }

        /// <summary>
        /// Handles three cases. None removes the existing rule. A missing rule is created with
        /// flags derived from the current scope. An existing rule is rebuilt with the new rights
        /// mask but keeps its inheritance and propagation flags. Because rule is passed by ref, the
        /// Allow or Deny field always points at the rule last written.
        /// </summary>
        private void SetRightsImpl(EntryRights rights, ref EntryAccessRule rule, AccessControlType aceType)
        {
            if (rights == EntryRights.None)
            {
                // no rights should be set, so remove the rule
                if (rule != null && this.RemoveRuleIfUnset)
                {
                    AccessRights.RemoveAccessRule(rule);
                    // Clearing the field means a later non-None call goes down the add path and
                    // takes its flags from the scope again.
                    rule = null;
                }
            }
            else
            {
                if (rule == null)
                {
                    //add rule
                    InheritanceFlags inheritanceFlags = EntryAccessRule.GetInheritanceFlags(this.EntryAccessScope);
                    PropagationFlags propagationFlags = EntryAccessRule.GetPropagationFlags(this.EntryAccessScope);
                    rule = (EntryAccessRule)AccessRights.AccessRuleFactory(Trustee, (int)rights, false, inheritanceFlags, propagationFlags, aceType);
                    AccessRights.AddAccessRule(rule);
                }
                else
                {
                    //set rule
                    rule = (EntryAccessRule)AccessRights.AccessRuleFactory(Trustee, (int)rights, false, rule.InheritanceFlags, rule.PropagationFlags, aceType);
                    AccessRights.SetAccessRule(rule);
                }
            }
        }

        /// <summary>
        /// HasFlag needs every bit of accessRight to be set, so a combined value is true only when
        /// the Allow rule grants all of those rights.
        /// </summary>
        public bool get_Allow(EntryRights accessRight)
        {
            return this.Allow != null && this.Allow.EntryRights.HasFlag(accessRight);
        }

        public bool get_Deny(EntryRights accessRight)
        {
            return this.Deny != null && this.Deny.EntryRights.HasFlag(accessRight);
        }

        /// <summary>
        /// Reads Allow, or Deny if there is no Allow. For entries built by GetAssignedAceList, both
        /// rules share an inheritance source, because it is part of their grouping key.
        /// </summary>
        public bool IsInherited
        {
            get
            {
                EntryAccessRule accessControlEntry = this.Allow ?? this.Deny;
                return accessControlEntry != null && accessControlEntry.IsInherited;
            }
        }

        public string InheritedFrom
        {
            get
            {
                EntryAccessRule accessControlEntry = this.Allow ?? this.Deny;
                if (accessControlEntry == null) { return null; }

                string inheritedFrom = accessControlEntry.InheritedFrom;
                // An empty inheritance source is returned as null, so callers only need to check
                // for null.
                if (!string.IsNullOrEmpty(inheritedFrom))
                {
                    return inheritedFrom;
                }
                return null;
            }
        }

        public Obnevio.RepositoryAccess.TrusteeType TrusteeType { get { return Trustee.TrusteeType; } }

        public bool IsUser { get { return Trustee.IsUser; } }

        /// <summary>
        /// Scratch holder used only while GetAssignedAceList groups rules before building the
        /// public entries.
        /// </summary>
        internal class EntryAccessRuleInfo
        {
            public EntryAccessRuleInfo(AccountReference _account, EntryAccessScope _scope)
            {
                account = _account;
                scope = _scope;
            }

            public EntryAccessRule allow = null;
            public EntryAccessRule deny = null;
            public AccountReference account;
            public EntryAccessScope scope;
        }
    }

    public class LFDSAccountCache
    {
        static List<User> g_allLFDSUsers = new List<User>();
        static List<Group> g_allLFDSGroups = new List<Group>();
        /// <summary>
        /// Keyed by group SID string. Member lists can contain null for SIDs that are not among the
        /// cached users or groups.
        /// </summary>
        static Dictionary<string, List<ITrustee>> g_allLFDSGroupMemberships = new Dictionary<string, List<ITrustee>>();
        static object g_LFDSCacheLock = new object();
        /// <summary>
        /// MinValue makes the first CacheNeedsUpdate call pass its time check, so the first request
        /// triggers a load.
        /// </summary>
        static DateTime g_nextCacheUpdate = DateTime.MinValue;
        /// <summary>
        /// Set only after a full load. When the organization is empty the method returns early and
        /// leaves this false, so the license is read again on the next check.
        /// </summary>
        static bool g_bLoadedLFDSConnectionInfo = false;
        static string g_LFDSUsername = null;
        static string g_LFDSPassword = null;
        static string g_LFDSOrganization = null;
        static string g_LFDSServer = null;
        static string g_LFDSDatabase = null;

        /// <summary>
        /// A 0/1 flag changed only with Interlocked, so that only one refresh runs at a time.
        /// </summary>
        private static int lfdsCacheUpdateRunning = 0;

        /// <summary>
        /// Does only the cheap expiry check on the caller's thread and hands the refresh to the
        /// pool. Several callers can queue workers before the expiry moves forward; the running
        /// flag and the second check inside the worker turn the extra ones into no-ops.
        /// </summary>
        public static void CheckCacheExpiration(string sessionId)
        {
            if(!CacheNeedsUpdate()) { return; }

            Token token = Token.NewToken();
            ThreadPoolWrapper threadPoolWrapper = new ThreadPoolWrapper((object unused) => { CacheLFDSAccounts(); }, "CacheLFDSAccounts", token, sessionId);
            threadPoolWrapper.Start();
        }

        private static void LoadLFDSConnectionInfo()
        {
            if(g_bLoadedLFDSConnectionInfo) { return; }

            License license = License.GetLicense();
            g_LFDSOrganization = license.LFDSOrganization;
            if (string.IsNullOrEmpty(g_LFDSOrganization))
            {
                //There's no need to import domain users when logging in locally
                return;
            }

            g_LFDSServer = license.LicenseServer;

            // The app setting overrides the realm from the license when it is present.
            g_LFDSDatabase = ConfigurationManager.AppSettings["LFDSLicenseDatabase"];
            if(string.IsNullOrEmpty(g_LFDSDatabase))
            {
                g_LFDSDatabase = license.LFDSRealm;
            }

            // Values that are already set are kept, so the license is read for these only while
            // they are null.
            if (null == g_LFDSUsername)
            {
                g_LFDSUsername = license.LFDSServiceUserName;
            }

            if(null == g_LFDSPassword)
            {
                g_LFDSPassword = license.LFDSServiceUserPassword;
            }
            g_bLoadedLFDSConnectionInfo = true;
        }

        private static bool CacheNeedsUpdate()
        {
            // The lock covers only the time comparison; loading connection info runs outside it.
            using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
            {
                if (DateTime.Now < g_nextCacheUpdate) { return false; }
            }

            //make sure we have the service account info
            try
            {
                LoadLFDSConnectionInfo();
                // If any connection value is missing, no refresh is queued and the expiry stays
                // where it was, so the check is repeated on every call.
                if (string.IsNullOrEmpty(g_LFDSOrganization) || string.IsNullOrEmpty(g_LFDSServer) || string.IsNullOrEmpty(g_LFDSDatabase))
                {
                    return false;
                }

            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
                return false;
            }

            return true;
        }

        private static void CacheLFDSAccounts()
        {
            // If caching is already in progress, do not pile up
            if (Interlocked.Exchange(ref lfdsCacheUpdateRunning, 1) != 0)
                return;

            try
            {
                CacheLFDSAccountsInternal();
            }
            finally
            {
                Interlocked.Exchange(ref lfdsCacheUpdateRunning, 0);
            }
        }

        private static void CacheLFDSAccountsInternal()
        {
            // Checked again because a refresh that finished after this work was queued may already
            // have pushed the expiry forward.
            if (!CacheNeedsUpdate()) { return; }

            Obnevio.LicenseManager.LMO.Server server = null;

            //do the work and then cache it
            try
            {
                bool alternativeLicenseManager = WAConfigHelper.GetConfiguration().LicenseManagerSettings.UseAlternativeLicenseManagerService;
                server = Obnevio.LicenseManager.LMO.Server.Connect(g_LFDSServer, false, alternativeLicenseManager);
                Database c_Database = server.GetDatabaseByRealmName(g_LFDSDatabase);
                c_Database.LoginObnevio(g_LFDSOrganization, g_LFDSUsername, g_LFDSPassword);

                List<User> allLFDSUsers = c_Database.GetAllUsersEx(0, 256);
                List<Group> allLFDSGroups = c_Database.GetAllGroups();

                Dictionary<string, ITrustee> sidMap = new Dictionary<string, ITrustee>();
                // Add throws on a duplicate SID. That sends the whole refresh to the catch block,
                // which empties the cache until the next attempt.
                allLFDSUsers.ForEach(u => sidMap.Add(u.SIDString, u));
                allLFDSGroups.ForEach(g => sidMap.Add(g.SIDString, g));

                Dictionary<string, List<ITrustee>> newGroupMemberships = new Dictionary<string, List<ITrustee>>();
                foreach (Group group in allLFDSGroups)
                {
                    // Members whose SID matches no cached user or group are kept as null entries,
                    // not dropped; GetLFDSGroupMembers skips them later.
                    newGroupMemberships.Add(group.SIDString, group.GetMembers().Select(kvp =>
                    {
                        if (!sidMap.ContainsKey(kvp.Key)) { return null; }

                        return sidMap[kvp.Key];
                    }).ToList());
                }

                // All lists are built outside the lock and swapped together, so readers never see
                // users from one refresh mixed with groups from another.
                using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
                {
                    g_allLFDSUsers = allLFDSUsers;
                    g_allLFDSGroups = allLFDSGroups;
                    g_allLFDSGroupMemberships = newGroupMemberships;
                    g_nextCacheUpdate = DateTime.Now.AddMinutes(1); //update once per minute
                }
            }
            catch (Exception e)
            {
                //clear the cache and try again in one minute
                using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
                {
                    g_allLFDSGroups = new List<Group>();
                    g_allLFDSUsers = new List<User>();
                    g_allLFDSGroupMemberships = new Dictionary<string, List<ITrustee>>();
                    g_nextCacheUpdate = DateTime.Now.AddMinutes(1); //update once per minute
                }
                Logger.LogImportantException(e);
            }
            finally
            {
                if (g_nextCacheUpdate == DateTime.MinValue)
                {
                    g_nextCacheUpdate = DateTime.MaxValue;
                }

                // The server connection is released whether or not the load succeeded.
                if (server != null) { server.Dispose(); }
            }
        }

        public static List<TrusteeListItem> SearchLFDSTrusteeByString(bool searchUsers, bool searchGroups, string searchString, bool startsWith)
        {
            CallTracer.GetCallTracer().TraceMethod();

            List<TrusteeListItem> results = new List<TrusteeListItem>();

            // searchString must not be null, because ToLower runs before the try block. An empty
            // string skips all filtering and returns every eligible trustee.
            string searchStringLower = searchString.ToLower();

            try
            {
                if (searchUsers)
                {
                    using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
                    {
                        foreach (var lfdsU in g_allLFDSUsers)
                        {
                            string tname = lfdsU.Name.ToLower();
                            string displayName = "";
                            if (null != lfdsU.DisplayName && !string.IsNullOrEmpty(lfdsU.DisplayName))
                            {
                                displayName = lfdsU.DisplayName.ToLower();
                            }
                            // Only users with IsObnevioUser or IsSamlUser are listed. Other
                            // cached users never appear in results.
                            if (lfdsU.IsObnevioUser || lfdsU.IsSamlUser)
                            {
                                bool removeFromResults = false;
                                if(!string.IsNullOrEmpty(searchString))
                                {
                                    if(startsWith)
                                    {
                                        // A user matches if either the login name or the display
                                        // name matches. For example, search "ad" with startsWith
                                        // keeps a user named "admin" whose display name does not
                                        // start with "ad".
                                        if (!tname.StartsWith(searchStringLower) && !displayName.StartsWith(searchStringLower))
                                        {
                                            removeFromResults = true;
                                        }
                                    }
                                    else
                                    {
                                        if(tname.IndexOf(searchStringLower) == -1 && 
                                           displayName.IndexOf(searchStringLower) == -1)
                                        {
                                            removeFromResults = true;
                                        }
                                    }
                                }

                                // The name is used for both of the first two arguments. The last
                                // argument is true for users here and false for groups below.
                                if (!removeFromResults) { results.Add(new TrusteeListItem(lfdsU.Name, lfdsU.Name, lfdsU.SIDString, Obnevio.RepositoryAccess.TrusteeType.ObnevioAccount, true)); }
                            }
                        }
                    }
                }

                if (searchGroups)
                {
                    using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
                    {
                        // Groups are matched on name only, with no account-type filter like the
                        // one applied to users.
                        foreach (var lfdsG in g_allLFDSGroups)
                        {
                            bool removeFromResults = false;
                            string tname = lfdsG.Name.ToLower();
                            if (!string.IsNullOrEmpty(searchString))
                            {
                                if (startsWith)
                                {
                                    if (!tname.StartsWith(searchStringLower))
                                    {
                                        removeFromResults = true;
                                    }
                                }
                                else
                                {
                                    if (tname.IndexOf(searchStringLower) == -1)
                                    {
                                        removeFromResults = true;
                                    }
                                }
                            }

                            if (!removeFromResults) { results.Add(new TrusteeListItem(lfdsG.Name, lfdsG.Name, lfdsG.SIDString, Obnevio.RepositoryAccess.TrusteeType.ObnevioAccount, false)); }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
                // Whatever was collected before the exception is returned, so callers can get a
                // partial list with no sign of the error.
                return results;
            }

            return results;
        }

        /// <summary>
        /// Returns an empty list for an unknown SID. Null members are left out, because each one
        /// maps to an empty list before flattening. The list is built inside the lock, so it is a
        /// snapshot that later refreshes do not change.
        /// </summary>
        public static List<TrusteeListItem> GetLFDSGroupMembers(string sidString)
        {
            using (LockWrapper lw = new LockWrapper(g_LFDSCacheLock))
            {
                if (g_allLFDSGroupMemberships.ContainsKey(sidString))
                {
                    return g_allLFDSGroupMemberships[sidString].SelectMany(tr =>
                    {
                        if (tr == null) { return new List<TrusteeListItem>(); }
                        return new List<TrusteeListItem>() { new TrusteeListItem(tr) };
                    }).ToList();
                }
            }

            return new List<TrusteeListItem>();
        }
    }
}
