using System.Collections.Concurrent;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The operations (requests, by the operation id of their call context) that have entries
    /// open; started empty when the web app starts.
    /// </summary>
    public static class OpenEntriesOperationContextManager
    {
        private static ConcurrentDictionary<string, OpenEntries> s_operations;

        public static void Init()
        {
            s_operations = new ConcurrentDictionary<string, OpenEntries>();
        }
    }
}
