using System.Collections.Generic;
using System.Collections.Specialized;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The pool of threads for background work that must not crowd out requests; its size comes
    /// from the appSettings key LowPriorityThreadPoolMaxThreads (2 by default).
    /// </summary>
    public static class LowPriorityThreadPool
    {
        private static int s_maxThreads = 2;

        public static void ReadConfiguration(NameValueCollection appSettings)
        {
            int maxThreads;
            if (int.TryParse(appSettings["LowPriorityThreadPoolMaxThreads"], out maxThreads) && maxThreads > 0)
            {
                s_maxThreads = maxThreads;
            }
        }

        /// <summary>The pool's size as the web statistics report it.</summary>
        public static Dictionary<string, object> CurrentStats
        {
            get { return new Dictionary<string, object> { { "MaxThreads", s_maxThreads } }; }
        }
    }
}
