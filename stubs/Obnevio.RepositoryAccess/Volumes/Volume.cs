// Stand-in for the repository client SDK: volume look-ups, listing and deletion. The store keeps every document in its first volume, DEFAULT (id 1).
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        public static VolumeInfo GetInfo(string name, ISession session)
        {
            Session s = Store.Entries.Of(session);
            return s.Store.Read(data => new VolumeInfo(RecordRules.Find(data.AllVolumes(), v => string.Equals(v.Name, name, System.StringComparison.OrdinalIgnoreCase), "Volume " + name).Copy(), s));
        }

        public static VolumeInfo GetInfo(int id, ISession session)
        {
            Session s = Store.Entries.Of(session);
            return s.Store.Read(data => new VolumeInfo(RecordRules.Find(data.AllVolumes(), v => v.Id == id, "Volume " + id).Copy(), s));
        }

        public static VolumeInfoReader EnumAll(ISession session)
        {
            Session s = Store.Entries.Of(session);
            return new VolumeInfoReader(s.Store.Read(data => data.AllVolumes().Select(v => new VolumeInfo(v.Copy(), s)).ToList()));
        }

        /// <summary>Deletes an empty volume; DEFAULT holds the documents and cannot be deleted.</summary>
        public static void Delete(int id, ISession session)
        {
            Session s = Store.Entries.Of(session);
            VolumeInfo.CheckManage(s);
            if (id == VolumeInfo.DefaultId)
                throw new AccessDeniedException("The volume " + VolumeInfo.DefaultName + " holds documents and cannot be deleted.");
            s.Store.Write(data => data.AllVolumes().Remove(RecordRules.Find(data.AllVolumes(), v => v.Id == id, "Volume " + id)));
        }
    }
}
