using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>
        /// The entries with those ids of a repository connection (a shortcut is followed to its
        /// target), in their order; entries that cannot be opened are logged and skipped.
        /// </summary>
        public static List<EntryInfo> GetEntries(WARepository repo, int[] entryIds, OpenOption option)
        {
            List<EntryInfo> retval = new List<EntryInfo>(entryIds.Length);
            foreach (int entryId in entryIds)
            {
                try
                {
                    retval.Add(repo.OpenEntries.GetEntry(entryId, option, ShortcutOption.FollowShortcut));
                }
                catch (ObjectNotFoundException ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            return retval;
        }
    }
}
