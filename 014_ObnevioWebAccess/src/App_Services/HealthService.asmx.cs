/*
 * Builds a JSON health report for callers on the local machine. It takes the latest values from
 * HealthMonitor, adds the count and text of critical log messages, and serializes the combined
 * dictionary. A static table holding one entry per request handler type is prepared once, when the
 * type loads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Web.Services;
using Obnevio.WebAccess.Common;
using static Obnevio.WebAccess.Common.WebStats;

namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// WebAccess health service
    /// </summary>
    [WebService(Namespace = "http://www.vendor.example/webservices/webaccess8/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class HealthService : WebService
    {
        /// <summary>
        /// Maps each handler type to its own string-keyed table of long counts.
        /// </summary>
        private static ConcurrentDictionary<RequestHandlerType, Dictionary<string, long>> m_lastRequestCounts;

        /// <summary>
        /// Static constructor
        /// </summary>
        static HealthService()
        {
            m_lastRequestCounts = new ConcurrentDictionary<RequestHandlerType, Dictionary<string, long>>();
            // Enum.GetValues yields every declared value, so each handler type has an entry before
            // any request arrives.
            foreach (RequestHandlerType t in Enum.GetValues(typeof(RequestHandlerType)))
            {
                m_lastRequestCounts[t] = new Dictionary<string, long>();
            }
        }

        /// <summary>
        /// Checks the health of the WebAccess service
        /// </summary>
        /// <returns>Serialized dictionary indicating current health</returns>
        [WebMethod]
        public string CheckHealth()
        {
            CallTracer.GetCallTracer().TraceMethod();

            Dictionary<string, object> results = HealthMonitor.GetLatestValues();

            // Is the request local?
            if (!Context.Request.IsLocal)
            {
                // Remote callers get an exception instead of health data.
                throw new Exception("This request can only be made from the local machine.");
            }

            // Retrieve log messages that are critical errors.
            List<Logger.LogMessageDetails> messages = null;
            // The list starts as null and is filled through the ref argument before the loop reads
            // it.
            Logger.GetHealthServiceErrors(ref messages);
            List<String> criticalErrorDetails = new List<string>();
            foreach (Logger.LogMessageDetails message in messages)
            {
                // Messages at any other log level are dropped.
                if (message.LogLevel == Logger.LogLevel.Critical)
                {
                    criticalErrorDetails.Add(message.TextEventLogMessage);
                }
            }
            // Plain indexer assignment adds these keys or overwrites same-named ones from the
            // monitor.
            results["CriticalErrors"] = criticalErrorDetails.Count;
            results["CriticalErrorDetails"] = criticalErrorDetails.ToArray();

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            // 100 × 1024 × 1024 = 104,857,600 characters, well above the serializer's default, so
            // a long error list stays within the limit.
            serializer.MaxJsonLength = 100 * 1024 * 1024;
            return serializer.Serialize(results);
        }
    }
}
