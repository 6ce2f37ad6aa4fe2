// Stand-in for the repository client SDK: entry operations that run as long operations of the server.
namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>Moves the entry with its subtree to the recycle bin (the option only decides about empty volume files, which the store has none of).</summary>
        public static LongOperation DeleteAsync(int entryId, EntryNameOption option, ISession session)
        {
            return new LongOperation(() => Delete(entryId, session));
        }
    }
}
