// Stand-in for the repository client SDK: a subscription to the changes under an entry.
namespace Obnevio.RepositoryAccess.Activity
{
    public class NotificationSubscription
    {
        internal NotificationSubscription(int id, int entryId)
        {
            Id = id;
            EntryId = entryId;
        }

        public int Id { get; private set; }
        public int EntryId { get; private set; }
    }
}
