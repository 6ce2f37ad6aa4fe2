// Stand-in for the repository client SDK: rights on a volume (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum VolumeRights
    {
        None = 0,
        Read = 1,
        Write = 2,
        Add = 4,
        AddDocuments = Add,
        CreateElectronicDocuments = 8,
        EdrsContent = 16,
        PermViewFolder = Read,
        PermEdit = Write,
        PermListing = Read,
        PermVolume = Add,
        DeleteDocuments = Write,
        // the volume picker's name: searches may look in the volume
        CreateQueriesInVolume = Read,
    }
}
