// Stand-in for the repository client SDK: renaming an entry at once (the folder-with-metadata page).
namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>Renames the entry in the repository at once.</summary>
        public void RenameTo(string name)
        {
            Name = name;
            Save();
        }
    }
}
