/*
 * Caches, per repository, the display name and start icon CSS class of each business process that
 * is not retired. GetCache keeps one instance in application state inside a two-minute
 * CachedValue, and builds a new one from the LFSO database when the CachedValue yields none. The
 * public constructor builds one from the newer repository API instead. Processes whose start
 * instructions fail to parse are logged and left out, so GetInfo reports them as unknown.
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
    public class BusinessProcessCache
    {
        /// <summary>
        /// The fresh Guid makes the key unique to this run of the application, and the database
        /// name put in front keeps repositories apart.
        /// </summary>
        private static readonly string Key = @"_BusinessProcessCache_" + Guid.NewGuid();

        #region Cache Information
        private Dictionary<int, CacheEntry> m_dict = new Dictionary<int, CacheEntry>();

        private class CacheEntry
        {
            public string Name { get; set; }
            public string IconClass { get; set; }
        }
        #endregion

        public static BusinessProcessCache GetCache(HttpApplicationState app, LFDatabase db)
        {
            string key = db.Name + Key;
            var cache = (CachedValue<BusinessProcessCache>)(app[key]);

            //outer check
            if (cache == null)
            {
                // The CachedValue holder is stored once and then reused; only its Value is
                // rebuilt.
                app[key] = cache = new CachedValue<BusinessProcessCache>(1000*60*2 /* 2 minutes */);
            }

            BusinessProcessCache bpCache = cache.Value;

            if (bpCache == null)
            {
                cache.Value = bpCache = new BusinessProcessCache(db);
            }

            return bpCache;
        }

        /// <summary>The cache of a repository connection: its business processes that are not retired.</summary>
        public BusinessProcessCache(WARepository repo)
        {
            m_repo = repo;
            foreach (Obnevio.RepositoryAccess.BusinessProcessInfo process in Obnevio.RepositoryAccess.BusinessProcess.EnumAll(repo.Session))
            {
                if (!((BpFlags)process.Flags).IsRetired())
                {
                    // A process whose start instructions cannot be parsed is left out.
                    var startInfo = new StartingInstructionsDocument();
                    try
                    {
                        startInfo.LoadXml(process.StartInstructions);
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                        continue;
                    }
                    // An icon index of -1 gives the plain class StartBPIcon; any other index is
                    // appended, so index 4 gives "StartBPIcon StartBPIcon4".
                    m_dict[process.Id] = new CacheEntry()
                    {
                        IconClass = startInfo.IconIndex == -1 ? "StartBPIcon" : "StartBPIcon StartBPIcon" + startInfo.IconIndex,
                        Name = process.Name
                    };
                }
            }
        }

        /// <summary>
        /// Same filtering as the public constructor, over the LFSO business process database;
        /// m_repo stays null for caches built here.
        /// </summary>
        private BusinessProcessCache(LFDatabase db)
        {
            var bpdb = db.GetBusinessProcessDatabase();

            var sid = db.CurrentConnection.SID;
            foreach (LFBusinessProcess process in bpdb.GetAllProcesses())
            {
                var bpFlags = (BpFlags)process.Flags;
                if (!bpFlags.IsRetired())
                {
                    var startInfo = new StartingInstructionsDocument();
                    try
                    {
                        startInfo.LoadXml(process.StartInstructions);
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                        continue;
                    }

                    m_dict[process.ID] = new CacheEntry()
                    {
                        IconClass = startInfo.IconIndex == -1 ? "StartBPIcon" : "StartBPIcon StartBPIcon" + startInfo.IconIndex,
                        Name = process.Name
                    };
                }
            }
        }

        /// <summary>
        /// An unknown ID, such as a retired or unparsable process, returns false with an empty name
        /// and the plain StartBPIcon class.
        /// </summary>
        public bool GetInfo(int bpid, out string name, out string iconClass)
        {
            CacheEntry entry;
            if (m_dict.TryGetValue(bpid, out entry))
            {
                name = entry.Name;
                iconClass = entry.IconClass;
                return true;
            }

            name = "";
            iconClass = "StartBPIcon";
            return false;
        }

        private readonly WARepository m_repo;

        /// <summary>Every business process of the repository, retired ones included.</summary>
        public IEnumerable<Obnevio.RepositoryAccess.BusinessProcessInfo> GetAllBusinessProcesses()
        {
            // Queries the repository on each call instead of reading the cached dictionary, which
            // is why retired processes appear; it needs m_repo, which only the public constructor
            // sets.
            return Obnevio.RepositoryAccess.BusinessProcess.EnumAll(m_repo.Session);
        }
    }

}
