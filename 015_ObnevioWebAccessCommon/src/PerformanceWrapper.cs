using System;
using System.Diagnostics;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Times one operation from its creation until it is disposed, and hands the time to the
    /// performance monitor.
    /// </summary>
    public class PerformanceWrapper : IDisposable
    {
        private readonly string m_category;
        private readonly string m_operation;
        private readonly OperationContext m_context;
        private readonly Stopwatch m_stopwatch = Stopwatch.StartNew();
        private bool m_disposed;

        public PerformanceWrapper(string category, string operation, OperationContext context)
        {
            m_category = category;
            m_operation = operation;
            m_context = context;
        }

        /// <summary>Who the timed operation runs for; a caller may fill it in while it runs.</summary>
        public OperationContext context
        {
            get { return m_context; }
        }

        public void Dispose()
        {
            if (m_disposed)
                return;
            m_disposed = true;
            m_stopwatch.Stop();
            PerformanceMonitor.LogOperation(m_category, m_operation, m_context, m_stopwatch.ElapsedMilliseconds);
        }
    }

    /// <summary>
    /// Sends one operation's start and end, with its time, as trace events of the performance
    /// monitor's event source.
    /// </summary>
    public class PerformanceTraceWrapper : IDisposable
    {
        private readonly string m_category;
        private readonly string m_operation;
        private readonly OperationContext m_context;
        private readonly Stopwatch m_stopwatch = Stopwatch.StartNew();

        public PerformanceTraceWrapper(string category, string operation, OperationContext context)
        {
            m_category = category;
            m_operation = operation;
            m_context = context;
            PerformanceMonitor.PerformanceMonitorEventSource.Log.PerformanceTraceEvent(category, "Begin", "", "", context?.SessionID, context?.RepositoryName, "", 0, 0, operation, 0, "");
        }

        public void Dispose()
        {
            PerformanceMonitor.PerformanceMonitorEventSource.Log.PerformanceTraceEvent(m_category, "End", "", "", m_context?.SessionID, m_context?.RepositoryName, "", 0, 0, m_operation, m_stopwatch.ElapsedMilliseconds, "");
        }
    }
}
