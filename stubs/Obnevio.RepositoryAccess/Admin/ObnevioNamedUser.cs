// Stand-in for the repository client SDK: a repository user registered as a named user on the server.
using System.Security.Principal;

namespace Obnevio.RepositoryAccess.Admin
{
    public class ObnevioNamedUser
    {
        internal ObnevioNamedUser(string name, string repositoryName, SecurityIdentifier sid, NamedUserStatus status)
        {
            Name = name;
            RepositoryName = repositoryName;
            Sid = sid;
            Status = status;
        }

        public string Name { get; private set; }
        public string RepositoryName { get; private set; }
        public SecurityIdentifier Sid { get; private set; }
        public NamedUserStatus Status { get; private set; }
    }
}
