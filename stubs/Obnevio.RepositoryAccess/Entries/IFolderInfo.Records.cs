// Stand-in for the repository client SDK: what records management callers use of a folder through its interface.
using Obnevio.RepositoryAccess.Records;

namespace Obnevio.RepositoryAccess
{
    public partial interface IFolderInfo
    {
        EntryRights GetEffectiveRights();
        RecordFolderProperties GetRFProperties();
    }
}
