// Stand-in for the repository client SDK: what to do when a new entry's name is taken.
namespace Obnevio.RepositoryAccess
{
    public enum EntryNameOption
    {
        None = 0,
        Fail = None,
        AutoRename = 1,
        UniqueRename = 2,
        Default = 0,
        DeleteEmptyVolumeFiles = 4,
        /// <summary>Deleting: the entry and its volume files both.</summary>
        Both = 8,
        /// <summary>Creating: a free name is made from the name when it is taken.</summary>
        CreateUniqueName = 16,
    }
}
