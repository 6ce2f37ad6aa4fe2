using System;
using System.Configuration;
using System.Linq;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The repository web services (RWS) handlers this web app can pass requests to, from the
    /// appSettings key RwsAvailableHandlers (comma separated), read at start-up.
    /// </summary>
    public static class RwsProxyHelper
    {
        private static string[] s_handlers = new string[0];

        public static void Initialize()
        {
            s_handlers = (ConfigurationManager.AppSettings["RwsAvailableHandlers"] ?? "")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => h.Trim()).ToArray();
        }

        public static string[] GetRwsAvailableHandlers()
        {
            return s_handlers;
        }
    }
}
