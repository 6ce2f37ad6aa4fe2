/*
 * Registers the running web server process in a shared global dictionary keyed by a random
 * per-process GUID, and keeps that registry current. Initialize builds the singleton, whose
 * constructor reads the ping period from configuration, picks a random start delay, and starts a
 * timer. Each tick refreshes this process's entry with a UTC expiry, removes other entries whose
 * expiry has passed, then cleans up expired worker tasks. RemoveInstance deletes this process's
 * entry. Timer and timing values are static and shared across all calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Common.Util;
using System.Threading;
namespace Obnevio.WebAccess.Common
{
      // WAInstanceManager
    //
    // Purpose: Keeps track of Web Access server instances.
    //
    // Usage: WAInstanceManager is a singleton and runs in the background continously keep alive the running wa instance and removes instancess that are expired.

    public class WAInstanceManager
    {
        public static Guid GetApplicationInstanceGuid()
        {
            return ApplicationInstanceGuid;
        }

        /// <summary>
        /// Created once when the type is first used, so a restarted process registers under a new
        /// key and its old entry is left for other instances to prune once it expires.
        /// </summary>
        private static Guid ApplicationInstanceGuid = Guid.NewGuid();

        [Serializable]
        internal class WebAccessInstanceInfo
        {
            public Guid InstanceGuid;
            public string Hostname;
            public DateTime PingTimeLocal;
            public DateTime ExpiresLocal;
            /// <summary>
            /// Only this UTC value is compared during cleanup; the local time fields and
            /// ApplicationInfo are not read or, for ApplicationInfo, set by this class.
            /// </summary>
            public DateTime Expires;
            public string ApplicationInfo;
        }

        private static TimeSpan beginPing;
        private static TimeSpan pingPeriod;

        private const int DEFAULT_APPINSTANCE_PING_PERIOD_MINUTES = 5;

        private static WAInstanceManager instance = null;

        private WAInstanceManager()
        {
            // Minimum 1, default 5 minutes; with the default the timer period becomes 300000 ms.
            int pingPeriodMinutes = WebServerUtil.GetWebConfigInt("InstanceManagerPingPeriodMinutes", DEFAULT_APPINSTANCE_PING_PERIOD_MINUTES, 1, int.MaxValue);
            Random rand = new Random();
            // rand.Next() % 30 yields 0 to 29, so the delay is 30 to 59 seconds; the spread keeps
            // servers started together from pinging in lockstep.
            beginPing = TimeSpan.FromSeconds(30 + (rand.Next() % 30)); // Begin somewhere between 30 and 60 seconds from now
            pingPeriod = TimeSpan.FromMinutes(pingPeriodMinutes);

            // StartInterval does nothing if a timer already exists, so calling Initialize twice
            // overwrites the static timing values but keeps the first timer with its original
            // schedule.
            WAInstanceManager.StartInterval();
        }

        public static void Initialize()
        {
            instance = new WAInstanceManager();
        }

        private const int DEFAULT_APPINSTANCE_EXPIRATION_MINUTES = 20;

        private static TimerCallback m_pingInstanceCallback = null;
        private static TimerWrapper m_pingInstanceTimer = null;

        public static void StartInterval()
        {
            if (m_pingInstanceTimer == null)
            {
                Logger.LogMessage(Logger.LogLevel.Informational, "WAInstanceManager starting timer. Begin: " + beginPing.TotalSeconds + "s, period: " + pingPeriod.TotalMinutes + "m");
                m_pingInstanceCallback = new TimerCallback(InstanceCleanupCallback);
                // The timer first fires after beginPing and then every pingPeriod, both given in
                // milliseconds.
                m_pingInstanceTimer = new TimerWrapper(m_pingInstanceCallback, null, Convert.ToInt32(beginPing.TotalMilliseconds), Convert.ToInt32(pingPeriod.TotalMilliseconds), "WAInstanceManager.InstanceCleanupCallback");
            }
        }

        public static void StopInterval()
        {
            if (m_pingInstanceTimer != null)
            {
                // Clearing the field after disposing lets a later StartInterval create a fresh
                // timer.
                m_pingInstanceTimer.Dispose();
                m_pingInstanceTimer = null;
            }
        }

        private static void PingInstance()
        {
            // Read on every ping, so a configuration change takes effect on the next tick; with
            // defaults of 20 minutes here and a 5 minute ping, an entry outlives about three
            // missed pings before others remove it.
            int expirationMinutes = WebServerUtil.GetWebConfigInt("InstanceManagerExpirationMinutes", DEFAULT_APPINSTANCE_EXPIRATION_MINUTES, 1, int.MaxValue);
            Logger.LogMessage(Logger.LogLevel.Informational, "WAInstanceManager pinging instance " + ApplicationInstanceGuid + " on " + Environment.MachineName + " with " + expirationMinutes + "m expiration");
            try
            {
                // Assigning through the indexer replaces this process's previous entry rather than
                // adding another.
                StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessInstanceInfo>("WebAccessInstances", true, WebStorageTech.CollabDocServer, WebStorageType.Global)[ApplicationInstanceGuid.ToString()] = new WebAccessInstanceInfo()
                {
                    InstanceGuid = ApplicationInstanceGuid,
                    Hostname = Environment.MachineName,
                    PingTimeLocal = DateTime.Now,
                    ExpiresLocal = DateTime.Now.Add(TimeSpan.FromMinutes(expirationMinutes)),
                    Expires = DateTime.UtcNow.Add(TimeSpan.FromMinutes(expirationMinutes))
                };
            }
            catch (Exception ex)
            {
                // A failed ping is only logged; the next tick tries again.
                Logger.LogCriticalException(ex);
            }
        }


        public static void RemoveInstance()
        {
            Logger.LogMessage(Logger.LogLevel.Informational, "WAInstanceManager removing instance " + ApplicationInstanceGuid + " on " + Environment.MachineName);
            try
            {
                IDictionary<string, WebAccessInstanceInfo> dictionary = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessInstanceInfo>("WebAccessInstances", true, WebStorageTech.CollabDocServer, WebStorageType.Global);
                dictionary.Remove(ApplicationInstanceGuid.ToString());
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }
        }
        
        private static void InstanceCleanupCallback(object state)
        {
            try
            {
                PingInstance();

                IDictionary<string, WebAccessInstanceInfo> dictionary = StorageCenterHelper.GetGlobalWebStorage().GetDictionary<WebAccessInstanceInfo>("WebAccessInstances", true, WebStorageTech.CollabDocServer, WebStorageType.Global);
                // ToArray snapshots the keys so entries can be removed while looping.
                foreach (var instanceGuid in dictionary.Keys.ToArray())
                {
                    // This process never prunes its own entry, even if it has expired.
                    if (instanceGuid == ApplicationInstanceGuid.ToString())
                    {
                        continue;
                    }
                    WebAccessInstanceInfo instanceInfo;
                    // TryGetValue covers a key removed after the snapshot was taken; the strict
                    // comparison keeps an entry until its UTC expiry has fully passed.
                    if (dictionary.TryGetValue(instanceGuid, out instanceInfo) && DateTime.UtcNow > instanceInfo.Expires)
                    {
                        Logger.LogMessage(Logger.LogLevel.Informational, "WAInstanceManager removing expired instance " + instanceGuid + " on " + instanceInfo.Hostname);
                        dictionary.Remove(instanceGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
            }

            // Outside the try block, so task cleanup still runs when pinging or pruning throws.
            WAWorkerTask.CleanupExpiredTasks();
        }
    }
}
