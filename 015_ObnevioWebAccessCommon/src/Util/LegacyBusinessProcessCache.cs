using System;
using System.Collections.Generic;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Workflow.BusinessProcess;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Holds the business processes of one repository, read once when built: the full list, and a
    /// lookup by id of name and icon class for processes that are not retired.
    /// </summary>
    public class LegacyBusinessProcessCache
    {
        /// <summary>
        /// NOTE: store this week reference in the application cache.
        /// The session cache will invalidate itself if too much time passes.
        /// This allows the session cache to eventually get destroyed when no longer needed.
        /// </summary>
        public static LegacyBusinessProcessCache GetCache(HttpApplicationState app, WARepository repo)
        {
            // The cached value lives two minutes, after which the next call rebuilds the cache
            // from the repository.
            const int lifetimeMS = 120000; // 2 minutes
            // The key combines the repository name with a per-process random suffix, so each
            // repository gets its own entry and no other application-state key can clash with it.
            var key = repo.Name + Key;
            var cv = (Web.Util.Cache.CachedValue<LegacyBusinessProcessCache>)app[key];
            if (cv == null)
                app[key] = cv = new Web.Util.Cache.CachedValue<LegacyBusinessProcessCache>(lifetimeMS);
            // A null value means the cached value expired or was never filled; either way a fresh
            // cache is built and stored.
            var result = cv.Value;
            if (result == null)
                cv.Value = result = new LegacyBusinessProcessCache(repo);
            return result;
        }

        /// <summary>
        /// Instance data.
        /// </summary>
        private static readonly string Key = "_BusinessProcessCache_" + Guid.NewGuid().ToString();
        private Dictionary<int, CacheEntry> m_dict = new Dictionary<int, CacheEntry>();
        private List<BusinessProcessInfo> m_bpList = new List<BusinessProcessInfo>();

        private LegacyBusinessProcessCache(WARepository repo)
        {
            var bpEnum = BusinessProcess.EnumAll(repo.Session);
            foreach (BusinessProcessInfo bp in bpEnum)
            {
                m_bpList.Add(bp);
                // Retired processes still appear in the full list but get no lookup entry, so
                // GetInfo reports them as unknown.
                if (BpHelper.IsRetired((BpFlags)bp.Flags))
                    continue;
                var inst = new StartingInstructionsDocument();
                inst.LoadXml(bp.StartInstructions);
                m_dict[bp.Id] = new CacheEntry
                {
                    IconClass = inst.IconIndex == -1 ? "StartBPIcon" : "StartBPIcon StartBPIcon" + inst.IconIndex,
                    Name = bp.Name
                };
            }
        }

        public List<BusinessProcessInfo> GetAllBusinessProcesses() => m_bpList;

        /// <summary>
        /// Retrieves information about a BP from the cache, if available.
        /// </summary>
        public bool GetInfo(int bpid, out string name, out string iconClass)
        {
            if (m_dict.TryGetValue(bpid, out CacheEntry data))
            {
                name = data.Name;
                iconClass = data.IconClass;
                return true;
            }
            // On a miss the outputs still hold usable defaults, an empty name and the base icon
            // class, so callers can render without checking the result.
            name = "";
            iconClass = "StartBPIcon";
            return false;
        }

        private class CacheEntry
        {
            /// <summary>
            /// The name of the BP.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The CSS class of the <c>&lt;i&gt;</c> tag that surrounds a FontAwesome icon.
            /// </summary>
            public string IconClass { get; set; }
        }
    }
}
