/*
 * Times named calls and reports them as one line. A CallTimer wraps a call in a using block. Its
 * constructor gets a PerformanceMonitor wrapper tagged with the repository's session and name,
 * then starts its own stopwatch. Dispose records the elapsed milliseconds into the shared
 * PerformanceLogger and writes a debug trace. The logger's stopwatch starts when the logger is
 * constructed, so Total in GetSummary is the time since construction, not the sum of the recorded
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Obnevio.WebAccess.Common.Util
{
    public class PerformanceLogger
    {
        /// <summary>
        /// Keyed by call name, so a second timing under the same name replaces the first rather
        /// than adding to it.
        /// </summary>
        private Dictionary<string, long> m_callTimes = new Dictionary<string, long>();
        private Stopwatch m_stopwatch = Stopwatch.StartNew();

        public PerformanceLogger(WARepository repo)
        {
            Repository = repo;
        }

        public WARepository Repository { get; private set; }

        public void AddCallTime(string name, long milliseconds)
        {
            m_callTimes[name] = milliseconds;
        }

        public string GetSummary()
        {
            // Distinct durations are sorted descending, and each name is emitted under its
            // duration. Example: {A:5, B:9, C:5} gives "B: 9, A: 5, C: 5, Total: n", with A and C
            // in dictionary enumeration order.
            List<long> orderedTimes = new List<long>();
            foreach (string name in m_callTimes.Keys)
            {
                if (!orderedTimes.Contains(m_callTimes[name]))
                    orderedTimes.Add(m_callTimes[name]);
            }
            orderedTimes.Sort();
            orderedTimes.Reverse();

            string summary = "";
            foreach (long time in orderedTimes)
            {
                foreach (string name in m_callTimes.Keys)
                {
                    if (m_callTimes[name] == time)
                    {
                        if (summary != "")
                            summary += ", ";
                        summary += string.Format("{0}: {1}", name, m_callTimes[name]);
                    }
                }
            }
            // With no recorded calls the result is just "Total: n".
            if (summary != "")
                summary += ", ";
            summary += string.Format("{0}: {1}", "Total", m_stopwatch.ElapsedMilliseconds);
            return summary;
        }
    }

    public class CallTimer: IDisposable
    {
        private string m_name;
        private PerformanceLogger m_perfLogger;
        private Stopwatch m_stopwatch;
        private PerformanceWrapper m_perfWrapper;

        public CallTimer(string name, PerformanceLogger perfLogger, [CallerFilePath] string callerPath = "", [CallerMemberName] string callerName = "")
        {
            OperationContext context = new OperationContext();
            // Reading session details may throw, and the timer is still created with whatever
            // context was filled in.
            try
            {
                if (perfLogger.Repository != null)
                {
                    context.SessionID = perfLogger.Repository.SafeSessionID;
                    context.RepositoryName = perfLogger.Repository.Name;
                }
            }
            catch { }

            m_perfWrapper = PerformanceMonitor.GetPerformanceWrapper(PerformanceMonitor.GetCallerFriendlyName(callerPath, callerName), name, context);
            m_name = name;
            m_perfLogger = perfLogger;
            m_stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            // Elapsed time is read before the wrapper is disposed, so the wrapper's disposal is
            // not counted in the recorded time.
            long l = m_stopwatch.ElapsedMilliseconds;
            if (m_perfWrapper != null)
                m_perfWrapper.Dispose();
            m_perfLogger.AddCallTime(m_name, l);

            if (Logger.AnyTracingEnabled(Logger.LogLevel.Debug))
                Logger.LogMessage(Logger.LogLevel.Debug, "[CallTimer] {0} ({1} ms)", m_name, l);
        }
    }
}
