// Stand-in for the repository client SDK: the volumes that hold entries' content (by name).
namespace Obnevio.RepositoryAccess
{
    public static partial class Volume
    {
        /// <summary>The volume of this name; the store keeps every entry's content in its own folder, whatever the volume.</summary>
        public static VolumeInfo GetInfo(string name, ISession session)
        {
            return new VolumeInfo(name, Store.Entries.Of(session));
        }
    }
}
