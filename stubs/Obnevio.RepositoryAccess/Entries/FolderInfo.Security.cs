// Stand-in for the repository client SDK: a name a new entry of the folder can take.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo
    {
        /// <summary>The name itself when no entry of the folder has it, else "name (2)", "name (3)" and so on.</summary>
        public string GetNameSuggestionForChild(string name)
        {
            int id = Id;
            return Session.Store.Read(data => Entries.FreeName(data, id, name, EntryNameOption.AutoRename, 0));
        }
    }
}
