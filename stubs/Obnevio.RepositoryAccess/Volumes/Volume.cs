// Stand-in for the repository client SDK: volume look-ups. The store keeps every document in its one volume, DEFAULT (id 1).
namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        public static VolumeInfo GetInfo(string name, ISession session)
        {
            if (!string.Equals(name, VolumeInfo.DefaultName, System.StringComparison.OrdinalIgnoreCase))
                throw new ObjectNotFoundException("Volume " + name + " not found.");
            return new VolumeInfo(Store.Entries.Of(session));
        }

        public static VolumeInfo GetInfo(int id, ISession session)
        {
            if (id != VolumeInfo.DefaultId)
                throw new ObjectNotFoundException("Volume " + id + " not found.");
            return new VolumeInfo(Store.Entries.Of(session));
        }
    }
}
