// Stand-in for the repository SDK's performance monitor: it reports the time of each request the SDK sends to the repository server; the store on disk sends none, so it reports nothing.
using System;

namespace Obnevio.RepositoryAccess
{
    public static class PerformanceMonitor
    {
        public delegate void PerformanceEventHandler(PerformanceEventArgs evt);

        /// <summary>Raised when a request to the repository server has finished.</summary>
        public static event PerformanceEventHandler PerformanceEvent;

        public static void InitializePerformanceMonitor()
        {
        }

        internal static void Report(PerformanceEventArgs evt)
        {
            PerformanceEventHandler handler = PerformanceEvent;
            if (handler != null)
                handler(evt);
        }

        public class PerformanceEventArgs : EventArgs
        {
            public string OperationType { get; set; }
            public string OperationName { get; set; }
            public string Repository { get; set; }
            public long ElapsedTime { get; set; }
        }
    }
}
