// Stand-in for the repository client SDK: the extended properties of one object (its address in Href).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class PropResponse
    {
        public string Href { get; set; }
        public List<PropStat> PropStat { get; set; }
    }
}
