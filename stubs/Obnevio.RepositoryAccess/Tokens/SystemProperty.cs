// Stand-in for the repository client SDK: the properties a token context can give besides fields.
namespace Obnevio.RepositoryAccess
{
    public enum SystemProperty
    {
        DateCreatedUTC,
        DateModifiedUTC,
        EntryID,
        EntryName,
        PageCount,
        Path,
        ParentPath,
        SizeBytes,
        Volume,
        GlobalCounter,
        TimeUTC__HH_mm_ss,
        CurrentUserName,
        CurrentUserID,
    }
}
