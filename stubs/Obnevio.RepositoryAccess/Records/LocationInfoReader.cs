// Stand-in for the repository client SDK: reads the Location objects of the repository one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class LocationInfoReader : RecordsInfoReader<ILocationInfo>
    {
        internal LocationInfoReader(IEnumerable<ILocationInfo> items) : base(items)
        {
        }
    }
}
