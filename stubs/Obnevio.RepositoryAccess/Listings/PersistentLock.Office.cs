// Stand-in for the repository client SDK: when a persistent lock was taken, in local time.
namespace Obnevio.RepositoryAccess
{
    public partial class PersistentLock
    {
        public System.DateTime CreationTimestamp { get { return CreationTimestampUtc.ToLocalTime(); } }
    }
}
