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

        /// <summary>The icon path of an entry of the repository (see the older API's form, which it uses).</summary>
        public static string GetIconPathFromEntry(WARepository repo, int entryId, bool large, bool enforced)
        {
            return GetIconPathFromEntry(entryId, repo.Database, System.Web.HttpContext.Current.Server, null, large, enforced, false, null);
        }

        /// <summary>The icon path of the entry that the single-entry listing reads; the icon is worked out from the entry itself.</summary>
        public static string GetIconPathFromEntry(WARepository repo, int entryId, bool large, bool enforced, bool useLFIcon, SingleEntryListing listing)
        {
            return GetIconPathFromEntry(entryId, repo.Database, System.Web.HttpContext.Current.Server, null, large, enforced, useLFIcon, null);
        }
    }
}
