using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Request statistics of the web app: per kind of handler and request, how many ran and how
    /// long they took, and which operations are running now. Gathered only once Initialize has
    /// turned them on.
    /// </summary>
    public static class WebStats
    {
        public enum RequestHandlerType
        {
            WebService,
            HttpHandler,
            Parser,
            BackgroundWorker,
            RepositoryAccessHttpRequest,
            DynamoDBOperation,
            S3,
        }

        private class RequestStats
        {
            public long Count;
            public long TotalMilliseconds;
            public long MaxMilliseconds;
        }

        private static volatile bool s_gather;
        private static ConcurrentDictionary<string, RequestStats> s_requests = new ConcurrentDictionary<string, RequestStats>();
        private static readonly ConcurrentDictionary<Guid, WebStatsOperationInfo> s_running = new ConcurrentDictionary<Guid, WebStatsOperationInfo>();

        /// <summary>An operation that is running, as listed by GetCurrentlyRunningOperations.</summary>
        public class WebStatsOperationInfo
        {
            public RequestHandlerType HandlerType;
            public string Repository;
            public string Request;
            public DateTime Started;
        }

        public static void Initialize()
        {
            s_gather = true;
        }

        public static bool GatherStats()
        {
            return s_gather;
        }

        public static void BeginEvent(Guid operation, RequestHandlerType handlerType, string repoName, string requestName)
        {
            if (s_gather)
            {
                s_running[operation] = new WebStatsOperationInfo { HandlerType = handlerType, Repository = repoName, Request = requestName, Started = DateTime.UtcNow };
            }
        }

        public static void EndEvent(Guid operation)
        {
            WebStatsOperationInfo unused;
            s_running.TryRemove(operation, out unused);
        }

        public static void LogRequest(RequestHandlerType handlerType, string repoName, string requestName, long elapsedMilliseconds)
        {
            if (!s_gather)
            {
                return;
            }
            RequestStats stats = s_requests.GetOrAdd(handlerType + "/" + requestName, unused => new RequestStats());
            lock (stats)
            {
                stats.Count++;
                stats.TotalMilliseconds += elapsedMilliseconds;
                stats.MaxMilliseconds = Math.Max(stats.MaxMilliseconds, elapsedMilliseconds);
            }
        }

        /// <summary>
        /// The statistics gathered since the last call, by "handler kind/request": count, total
        /// and longest time in milliseconds; gathering starts afresh.
        /// </summary>
        public static Dictionary<string, object> GetAndClearRequestStats()
        {
            ConcurrentDictionary<string, RequestStats> taken = System.Threading.Interlocked.Exchange(ref s_requests, new ConcurrentDictionary<string, RequestStats>());
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (KeyValuePair<string, RequestStats> entry in taken)
            {
                lock (entry.Value)
                {
                    result[entry.Key] = new Dictionary<string, object>
                    {
                        { "Count", entry.Value.Count },
                        { "TotalMilliseconds", entry.Value.TotalMilliseconds },
                        { "MaxMilliseconds", entry.Value.MaxMilliseconds },
                    };
                }
            }
            return result;
        }

        /// <summary>The operations running now, oldest first.</summary>
        public static List<WebStatsOperationInfo> GetCurrentlyRunningOperations()
        {
            return s_running.Values.OrderBy(op => op.Started).ToList();
        }
    }
}
