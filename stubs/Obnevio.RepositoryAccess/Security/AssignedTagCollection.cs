// Stand-in for the repository client SDK: the tags assigned to a trustee.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class AssignedTagCollection : List<AssignedTag>
    {
    }
}
