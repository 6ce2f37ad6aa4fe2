// Stand-in for the repository server's database: the volumes (DEFAULT, id 1, a logical volume, holds every document and is always there).
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public List<VolumeRecord> Volumes = new List<VolumeRecord>();

        public List<VolumeRecord> AllVolumes()
        {
            if (!Volumes.Any(v => v.Id == VolumeInfo.DefaultId))
                Volumes.Insert(0, new VolumeRecord { Id = VolumeInfo.DefaultId, Name = VolumeInfo.DefaultName, VolumeType = (int)VolumeType.LogicalVolume });
            return Volumes;
        }
    }
}
