// Stand-in for the repository client SDK: a document created on the default volume.
namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>Creates this document in the folder, on the default volume.</summary>
        public void Create(FolderInfo parent, string name, EntryNameOption option)
        {
            Create(parent, name, null, option);
        }
    }
}
