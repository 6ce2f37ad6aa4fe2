// Stand-in for the repository client SDK: how deep folder statistics go.
namespace Obnevio.RepositoryAccess
{
    public enum EntryDepth
    {
        EntryOnly = 0,
        Immediate = 1,
        Children = Immediate,
        Direct = Immediate,
        AllDescendents = 2,
        Recursive = AllDescendents,
    }
}
