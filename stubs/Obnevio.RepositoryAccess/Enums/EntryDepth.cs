// Stand-in for the repository client SDK: how deep folder statistics go.
namespace Obnevio.RepositoryAccess
{
    public enum EntryDepth
    {
        EntryOnly = 0,
        Immediate = 1,
        Children = Immediate,
        Direct = Immediate,
        ENTRY_DEPTH_CHILD_FOLDERS = Immediate,
        AllDescendents = 2,
        Recursive = AllDescendents,
    }
}
