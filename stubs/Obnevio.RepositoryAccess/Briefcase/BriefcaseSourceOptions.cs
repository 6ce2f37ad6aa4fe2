// Stand-in for the repository client SDK: whether a folder or search added to a briefcase brings the folders' contents below it.
namespace Obnevio.RepositoryAccess
{
    public enum BriefcaseSourceOptions
    {
        DoNotRecurse = 0,
        Recurse = 1,
    }
}
