// Stand-in for the repository client SDK: entry look-ups that give null for a missing entry.
namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        public static EntryInfo TryGetEntryInfo(int entryId, ISession session)
        {
            EntryInfo entry;
            return TryGetEntryInfo(entryId, session, out entry) ? entry : null;
        }

        public static EntryInfo TryGetEntryInfo(string path, ISession session)
        {
            try
            {
                return GetEntryInfo(path, session);
            }
            catch (ObjectNotFoundException)
            {
                return null;
            }
        }
    }
}
