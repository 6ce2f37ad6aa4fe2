using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class VolumeCache
    {
        /// <summary>The volumes on which the session's user may create documents (the import dialog's volume choice).</summary>
        public List<VolumeInfo> GetCreatableVolumes(WARepository repo)
        {
            return Volume.EnumAll(repo.Session).Where(v => (v.GetEffectiveRights() & VolumeRights.Add) != 0).ToList();
        }
    }
}
