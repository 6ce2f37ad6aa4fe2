namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository's volumes as read for the session's user.
    /// </summary>
    public partial class VolumeCache
    {
        /// <summary>
        /// The volumes on which the session's user may add documents.
        /// </summary>
        public System.Collections.Generic.List<Util.WAVolumeInfo> GetWritableVolumeList(WARepository repo)
        {
            var list = new System.Collections.Generic.List<Util.WAVolumeInfo>();
            foreach (Obnevio.RepositoryAccess.VolumeInfo volume in Obnevio.RepositoryAccess.Volume.EnumAll(repo.Session))
            {
                if ((volume.GetEffectiveRights() & Obnevio.RepositoryAccess.VolumeRights.Add) != 0)
                    list.Add(new Util.WAVolumeInfo { name = volume.Name, id = volume.Id });
            }
            return list;
        }

        public Obnevio.RepositoryAccess.VolumeInfo GetVolumeInfo(string name, WARepository repo)
        {
            return Obnevio.RepositoryAccess.Volume.GetInfo(name, repo.Session);
        }

        public Obnevio.RepositoryAccess.VolumeInfo GetVolumeInfo(int id, WARepository repo)
        {
            return Obnevio.RepositoryAccess.Volume.GetInfo(id, repo.Session);
        }

        /// <summary>The volumes on which the session's user may write.</summary>
        public System.Collections.Generic.List<Obnevio.RepositoryAccess.VolumeInfo> GetWritableVolumes(WARepository repo)
        {
            var list = new System.Collections.Generic.List<Obnevio.RepositoryAccess.VolumeInfo>();
            foreach (Obnevio.RepositoryAccess.VolumeInfo volume in Obnevio.RepositoryAccess.Volume.EnumAll(repo.Session))
            {
                if ((volume.GetEffectiveRights() & Obnevio.RepositoryAccess.VolumeRights.Write) != 0)
                    list.Add(volume);
            }
            return list;
        }
    }
}
