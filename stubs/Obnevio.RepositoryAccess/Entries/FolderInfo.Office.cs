// Stand-in for the repository client SDK: folder creation naming a volume, and a folder's volume.
namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo
    {
        /// <summary>Creates this folder; the store has one volume, so the volume name is not kept.</summary>
        public void Create(FolderInfo parent, string name, string volumeName, EntryNameOption option)
        {
            Create(parent, name, option);
        }

        public string VolumeName { get { return Record.VolumeName; } }
    }
}
