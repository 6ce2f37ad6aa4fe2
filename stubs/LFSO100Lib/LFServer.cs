// Stand-in for the repository server's COM client (LFSO100Lib): the server object.
namespace LFSO100Lib
{
    public class LFServer : ILFServer
    {
        public LFServer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
