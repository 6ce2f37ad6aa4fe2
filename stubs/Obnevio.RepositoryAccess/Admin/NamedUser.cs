// Stand-in for the repository client SDK: a user that holds a named licence on the repository.
using System.Security.Principal;

namespace Obnevio.RepositoryAccess.Admin
{
    public partial class NamedUser
    {
        internal NamedUser(string name, SecurityIdentifier sid)
        {
            Name = name;
            Sid = sid;
        }

        public string Name { get; private set; }
        public SecurityIdentifier Sid { get; private set; }
    }
}
