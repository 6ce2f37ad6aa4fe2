// Stand-in for the repository client SDK: the token of an entry's lock (a document's check-out), null when it has none.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        public string LockToken
        {
            get { return Record.LockToken; }
        }
    }
}
