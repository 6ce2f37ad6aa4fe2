/*
 * Holds one extension's discovered app name and action URL templates; Clone copies the URL map, so
 * changing a copy leaves the shared entry untouched.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.Integration.Wopi
{
    public class WopiInfo
    {
        public string AppName;
        public Dictionary<WopiAction, string> Urls = new Dictionary<WopiAction, string>();

        public WopiInfo Clone()
        {
            return new WopiInfo
            {
                AppName = AppName,
                Urls = Urls.ToDictionary(p => p.Key, p => p.Value),
            };
        }
    }
}
