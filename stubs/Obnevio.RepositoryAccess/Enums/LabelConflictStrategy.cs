// Stand-in for the repository client SDK: what to do when a version label is already used by another version.
namespace Obnevio.RepositoryAccess
{
    public enum LabelConflictStrategy
    {
        AllowDuplicates = 0,
        MoveLabel = 1,
        Fail = 2,
        /// <summary>A label another version has is not added.</summary>
        SkipLabel = 3,
    }
}
