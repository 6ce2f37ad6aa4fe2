/*
 * Caches, per session and repository, whether the user may view or start each business process.
 * GetRights looks a process up and evaluates its security policy for the given SID into a view
 * token and, unless the process is disabled or retired, a start token. It stores them by process
 * ID, and the HasViewRights and HasStartRights overloads read those tokens. Two parallel sets
 * exist, one over the LFSO business process database and one over the newer repository API,
 * sharing the same five-minute dictionary.
 */
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Security;

using Obnevio.WebAccess.Common;
using LFSO91Lib;
using System;
using System.Collections.Generic;
using Obnevio.Workflow.BusinessProcess;
using Obnevio.Workflow.BusinessProcess.Security;
using Web.Util.Cache;

namespace Obnevio.WebAccess.Common.Util
{
    public class BusinessProcessPermissionCache
    {
        /// <summary>
        /// Combined with the repository name to form the session key; the Guid is new on each
        /// application start.
        /// </summary>
        private static readonly string sessionKey = @"_BusinessProcessPermissionCache_" + Guid.NewGuid();

        #region Cache Information
        /// <summary>
        /// The whole dictionary expires after five minutes; the next GetRights then starts a new
        /// one, so every process is evaluated again.
        /// </summary>
        private CachedValue<Dictionary<int, CacheEntry>> m_perms = new CachedValue<Dictionary<int, CacheEntry>>(1000 * 60 * 5 /* 5 minutes */);
        /// <summary>
        /// Guards reads and writes of the dictionary. The process lookup and policy evaluation run
        /// outside it, so two threads may evaluate the same ID, and the later write wins.
        /// </summary>
        private Object _lock = new object();

        private class CacheEntry
        {
            public SecurityPolicyToken ViewToken { get; set; }
            public SecurityPolicyToken StartToken { get; set; }
            public BpFlags Flags { get; set; }
        }
        #endregion

        /// <summary>
        /// One cache per session and repository, created empty on the first request.
        /// </summary>
        public static BusinessProcessPermissionCache GetPermissionCache(HttpSessionState session, string repoName, SecurityPolicyEvaluator eval, string sid, LFBusinessProcessDatabase bpdb)
        {
            string key = repoName + sessionKey;
            var permCache = session[key] as BusinessProcessPermissionCache;
            if (permCache == null)
            {
                session[key] = permCache = new BusinessProcessPermissionCache();
            }

            return permCache;
        }

        /// <summary>An empty cache beside a connection's business process cache; rights are read as they are asked for.</summary>
        public BusinessProcessPermissionCache(BusinessProcessCache processes)
            : this()
        {
        }

        private BusinessProcessPermissionCache()
        {
        }

        /// <summary>
        /// Returns the cached entry for bpid if present. A process that cannot be looked up is
        /// cached as retired with no tokens, so both rights read false until the dictionary
        /// expires. Otherwise the view token is always evaluated, and the start token only for a
        /// process that is neither disabled nor retired. An exception while parsing or evaluating
        /// the policy propagates and leaves nothing cached.
        /// </summary>
        private CacheEntry GetRights(int bpid, SecurityPolicyEvaluator eval, string sid, LFBusinessProcessDatabase bpdb)
        {
            var dict = m_perms.Value;
            if (dict == null)
            {
                m_perms.Value = dict = new Dictionary<int, CacheEntry>();
            }

            CacheEntry entry;
            lock (_lock)
            {
                if (dict.TryGetValue(bpid, out entry))
                {
                    return entry;
                }
            }
            
            LFBusinessProcess bp;
            try
            {
                bp = bpdb.LookupProcessByID(bpid);
            }
            catch (Exception)
            {
                lock (_lock)
                {
                    entry = new CacheEntry() { Flags = BpFlags.Retired };
                    dict[bpid] = entry;
                }
                return entry;
            }

            entry = new CacheEntry();

            entry.Flags = (BpFlags)(bp.Flags);

            var policyDoc = new SecurityPolicyDocument();
            policyDoc.LoadXml(bp.SecurityPolicy);

            entry.ViewToken = eval.GetSecurityPolicyToken(policyDoc, sid, SecurityPolicyAccessType.View);

            if (entry.Flags.IsDisabled() || entry.Flags.IsRetired())
            {
                entry.StartToken = null;
            }
            else
            {
                entry.StartToken = eval.GetSecurityPolicyToken(policyDoc, sid, SecurityPolicyAccessType.Start);
            }

            lock (_lock)
            {
                dict[bpid] = entry;
            }

            return entry;
        }

        /// <summary>
        /// False when no view token was set, including for a process that could not be found.
        /// </summary>
        public bool HasViewRights(int bpid, SecurityPolicyEvaluator eval, string sid, LFBusinessProcessDatabase bpdb)
        {   
            CacheEntry entry = GetRights(bpid, eval, sid, bpdb);
            return entry != null && entry.ViewToken != null && entry.ViewToken.IsAuthorized;
        }

        public bool HasStartRights(int bpid, SecurityPolicyEvaluator eval, string sid, LFBusinessProcessDatabase bpdb)
        {   
            CacheEntry entry = GetRights(bpid, eval, sid, bpdb);
            return entry != null && entry.StartToken != null && entry.StartToken.IsAuthorized;
        }

        /// <summary>
        /// Like the overload above, but also hands back the start token; token is null and the
        /// result false when the process is disabled, retired or missing.
        /// </summary>
        public bool HasStartRights(int bpid, SecurityPolicyEvaluator eval, string sid, LFBusinessProcessDatabase bpdb, out SecurityPolicyToken token)
        {
            token = null;
            CacheEntry entry = GetRights(bpid, eval, sid, bpdb);
            if (entry != null)
            {
                token = entry.StartToken;
                if (token != null)
                {
                    return entry.StartToken.IsAuthorized;
                }
            }

            return false;
        }

        /// <summary>The view and start rights of a business process of the newer API's repository connection.</summary>
        private CacheEntry GetRights(int bpid, SecurityPolicyEvaluator eval, string sid, WARepository repo)
        {
            var dict = m_perms.Value;
            if (dict == null)
            {
                m_perms.Value = dict = new Dictionary<int, CacheEntry>();
            }

            CacheEntry entry;
            lock (_lock)
            {
                if (dict.TryGetValue(bpid, out entry))
                {
                    return entry;
                }
            }

            // entry stays null unless the lookup failed, so the null test below decides whether
            // the policy is evaluated; the result matches the LFSO overload.
            Obnevio.RepositoryAccess.BusinessProcessInfo bp = null;
            try
            {
                bp = Obnevio.RepositoryAccess.BusinessProcess.GetInfo(bpid, repo.Session);
            }
            catch (Exception)
            {
                entry = new CacheEntry() { Flags = BpFlags.Retired };
            }
            if (entry == null)
            {
                entry = new CacheEntry() { Flags = (BpFlags)bp.Flags };
                var policyDoc = new SecurityPolicyDocument();
                policyDoc.LoadXml(bp.SecurityPolicy);
                entry.ViewToken = eval.GetSecurityPolicyToken(policyDoc, sid, SecurityPolicyAccessType.View);
                entry.StartToken = entry.Flags.IsDisabled() || entry.Flags.IsRetired() ? null : eval.GetSecurityPolicyToken(policyDoc, sid, SecurityPolicyAccessType.Start);
            }

            lock (_lock)
            {
                dict[bpid] = entry;
            }
            return entry;
        }

        public bool HasViewRights(int bpid, SecurityPolicyEvaluator eval, string sid, WARepository repo)
        {
            CacheEntry entry = GetRights(bpid, eval, sid, repo);
            // GetRights never returns null here, so only the token is tested.
            return entry.ViewToken != null && entry.ViewToken.IsAuthorized;
        }

        public bool HasStartRights(int bpid, SecurityPolicyEvaluator eval, string sid, WARepository repo, out SecurityPolicyToken token)
        {
            token = GetRights(bpid, eval, sid, repo).StartToken;
            return token != null && token.IsAuthorized;
        }
    }

    /// <summary>
    /// Flag tests for BpFlags: each is true when its bit is set, whatever the other bits are, so
    /// Disabled|Retired counts as both.
    /// </summary>
    public static class BpHelper
    {
        public static bool IsDisabled(this BpFlags flag)
        {
            return (flag & BpFlags.Disabled) == BpFlags.Disabled;
        }

        public static bool IsRetired(this BpFlags flag)
        {
            return (flag & BpFlags.Retired) == BpFlags.Retired;
        }
    }
}
