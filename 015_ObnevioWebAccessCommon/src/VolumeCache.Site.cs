using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class VolumeCache
    {
        private List<VolumeInfo> m_allVolumes;

        /// <summary>The repository's volumes that the user may read, read once until the cache is reset.</summary>
        public List<VolumeInfo> GetAllVolumes(WARepository repo)
        {
            if (m_allVolumes == null)
            {
                m_allVolumes = Volume.EnumAll(repo.Session).Where(v => (v.GetEffectiveRights() & VolumeRights.Read) != 0).ToList();
            }
            return m_allVolumes;
        }
    }
}
