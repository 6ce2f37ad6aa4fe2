using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using Amazon.DynamoDBv2;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// Chooses and hands out the web storage of sessions. The mode is the appSettings key
    /// "WebStorageMode" ("InProc", the default, or "DynamoDB"); in process mode every session's
    /// storage lives in this process.
    /// </summary>
    public static partial class WebStorageUtil
    {
        private static readonly ConcurrentDictionary<string, InProcessStateServer> s_inProcStorage =
            new ConcurrentDictionary<string, InProcessStateServer>(StringComparer.Ordinal);
        private static readonly ConcurrentDictionary<string, DateTime> s_sessionPings = new ConcurrentDictionary<string, DateTime>();
        private static string s_applicationName;

        public static WebStorageMode GetWebStorageMode()
        {
            WebStorageMode mode;
            string setting = ConfigurationManager.AppSettings["WebStorageMode"];
            if (!string.IsNullOrEmpty(setting) && Enum.TryParse(setting, true, out mode))
            {
                return mode;
            }
            return WebStorageMode.InProc;
        }

        /// <summary>True when session state outlives this process (kept in DynamoDB).</summary>
        public static bool PersistentStorageMode()
        {
            return GetWebStorageMode() == WebStorageMode.DynamoDB;
        }

        /// <summary>The legacy storage of one session.</summary>
        public static IStateServer GetWebStorage(string sessionId)
        {
            return s_inProcStorage.GetOrAdd(sessionId, id => new InProcessStateServer(id));
        }

        /// <summary>Notes that a session is still in use; persistent storage renews its expiry from these.</summary>
        public static void PingSession(string sessionId)
        {
            if (!string.IsNullOrEmpty(sessionId))
            {
                s_sessionPings[sessionId] = DateTime.UtcNow;
            }
        }

        /// <summary>Takes the session pings noted since the last call.</summary>
        public static List<KeyValuePair<string, DateTime>> PopSessionPingRequests()
        {
            List<KeyValuePair<string, DateTime>> pings = new List<KeyValuePair<string, DateTime>>();
            foreach (string sessionId in s_sessionPings.Keys)
            {
                DateTime time;
                if (s_sessionPings.TryRemove(sessionId, out time))
                {
                    pings.Add(new KeyValuePair<string, DateTime>(sessionId, time));
                }
            }
            return pings;
        }

        /// <summary>Drops the in-process storage of a session that has ended.</summary>
        public static void ClearSessionInProcStorage(string sessionId)
        {
            InProcessStateServer unused;
            s_inProcStorage.TryRemove(sessionId, out unused);
            StorageCenterStateServer.RemoveSession(sessionId);
        }

        public static void SetApplicationName(string applicationName)
        {
            s_applicationName = applicationName;
        }

        public static DynamoDBConfigOptions GetDynamoDBConfigSettings()
        {
            DynamoDBConfigOptions options = new DynamoDBConfigOptions();
            options.RegionName = ConfigurationManager.AppSettings["AWSRegion"];
            options._application = s_applicationName ?? ConfigurationManager.AppSettings["WebStorageApplicationName"];
            return options;
        }

        public static IAmazonDynamoDB GetDynamoDBClient(DynamoDBConfigOptions options)
        {
            return Web.Util.Cloud.AWS.Dynamo.GetDynamoClient(options);
        }

        /// <summary>The DynamoDB settings of persistent web storage.</summary>
        public class DynamoDBConfigOptions : Web.Util.Cloud.AWS.DynamoDBConfigOptions
        {
            public string _application;

            public string AccessKey { get; set; }
            public string SecretKey { get; set; }
            public string ProfileName { get; set; }
            public string ProfilesLocation { get; set; }
            public string RegionName { get; set; }
            public string ServiceURL { get; set; }
            public string Application { get { return _application; } set { _application = value; } }
            public int InitialReadUnits { get; set; }
            public int InitialWriteUnits { get; set; }
            public bool CreateIfNotExist { get; set; }
            public string LocalUrl { get; set; }
        }
    }
}
