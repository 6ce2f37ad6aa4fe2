// Stand-in for the repository client SDK: the folder part of a path (the check-in dialog shows it).
namespace Obnevio.RepositoryAccess
{
    public partial class EntryPath
    {
        /// <summary>The path of the folder that holds the entry, "\" for an entry in the root.</summary>
        public string BasePath
        {
            get
            {
                string parent, name;
                Split(FullPath, out parent, out name);
                return parent;
            }
        }
    }
}
