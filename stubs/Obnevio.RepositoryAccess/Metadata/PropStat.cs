// Stand-in for the repository client SDK: the properties of an object that share one status.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class PropStat
    {
        public string Status { get; set; }
        public List<PropValue> Props { get; set; }
    }
}
