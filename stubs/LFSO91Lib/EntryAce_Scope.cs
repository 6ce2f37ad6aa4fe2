// Stand-in for the repository's older COM API (LFSO91Lib): the EntryAce_Scope constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum EntryAce_Scope
    {
        AssignedRights = 0,
        FolderContents = 1,
        WithinMyColumn = 2,
        WithinMyColumnIncludingChildren = 3,
        WithinMyColumnIncludingChildrenAndDescendants = 4,
        WithinMyColumnIncludingDescendants = 5,
        WithinMyRow = 6,
        WithinMyRowIncludingChildren = 7,
        WithinMyRowIncludingChildrenAndDescendants = 8,
        WithinNearestMinimumSecurityBoundary = 9,
    }
}
