// Stand-in for the repository client SDK: the entries a directory (LDAP) search found.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class LfSearchResultCollection : List<LfDirectoryEntry>
    {
        public void Close()
        {
        }
    }
}
