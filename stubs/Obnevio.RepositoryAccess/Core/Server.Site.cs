// Stand-in for the repository client SDK: the name of the repository server, which is this machine (the store is on its disk).
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public string Name
        {
            get { return Environment.MachineName; }
        }
    }
}
