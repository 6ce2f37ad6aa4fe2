// Stand-in for the repository client SDK: reads the volumes one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class VolumeInfoReader : ObnevioObjectReader<VolumeInfo>
    {
        internal VolumeInfoReader(IEnumerable<VolumeInfo> volumes) : base(volumes)
        {
        }
    }
}
