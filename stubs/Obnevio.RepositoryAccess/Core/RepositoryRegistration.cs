// Stand-in for the repository client SDK: names the server and repository a session connects to.
using System;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class RepositoryRegistration
    {
        public RepositoryRegistration(string serverName, string repositoryName)
        {
            ServerName = serverName;
            Name = repositoryName;
        }

        public string ServerName { get; private set; }

        public string Name { get; private set; }
    }
}
