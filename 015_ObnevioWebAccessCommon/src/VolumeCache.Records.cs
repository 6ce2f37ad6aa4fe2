using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class VolumeCache
    {
        /// <summary>The logical volumes among those the user may read: the volumes searches name (the volume picker's "only logical volumes").</summary>
        public List<VolumeInfo> GetSourceVolumes(WARepository repo)
        {
            return GetAllVolumes(repo).Where(v => v.VolumeType == VolumeType.LogicalVolume).ToList();
        }
    }
}
