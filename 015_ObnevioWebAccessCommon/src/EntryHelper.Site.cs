using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>The address of the site (scheme, host and application path) that links to entries begin with, kept from the first session's request.</summary>
        public static string ServerPath { get; private set; }

        public static void CacheServerPath(System.Web.HttpContext context)
        {
            ServerPath = context.Request.Url.GetLeftPart(System.UriPartial.Authority) + context.Request.ApplicationPath;
        }

        /// <summary>The entry a shortcut points to (read with the shortcut's session); any other entry itself.</summary>
        public static EntryInfo GetRealEntry(EntryInfo entry)
        {
            ShortcutInfo shortcut = entry as ShortcutInfo;
            return shortcut == null ? entry : Entry.GetEntryInfo(shortcut.TargetId, entry.Session);
        }
    }
}
