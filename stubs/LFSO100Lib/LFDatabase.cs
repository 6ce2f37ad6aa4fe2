// Stand-in for the repository server's COM client (LFSO100Lib): the repository object.
namespace LFSO100Lib
{
    public class LFDatabase : ILFDatabase
    {
        public LFDatabase(string name, ILFServer server)
        {
            Name = name;
            Server = server;
        }

        public string Name { get; private set; }
        public object Server { get; private set; }
    }
}
