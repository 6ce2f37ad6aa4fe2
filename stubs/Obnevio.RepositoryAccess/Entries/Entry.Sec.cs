// Stand-in for the repository client SDK: deleting an entry with the option of what else goes (the store keeps no volume files apart).
namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        public static void Delete(int entryId, EntryNameOption option, ISession session)
        {
            Delete(entryId, session);
        }
    }
}
