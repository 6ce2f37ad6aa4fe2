// Stand-in for the repository client SDK: the repository's full-text search catalog (here the store's own text index, on this machine).
namespace Obnevio.RepositoryAccess
{
    public class Catalog
    {
        public Catalog(ISession session)
        {
            Store.Entries.Of(session);
            Id = "1";
            Server = "http://127.0.0.1/";
        }

        public string Id { get; private set; }
        public string Server { get; private set; }
        public int Port { get; private set; }
        public bool IsUsingSSL { get { return false; } }
    }
}
