// Stand-in for the repository client SDK: an entry of a directory (LDAP) server, by profile and distinguished name.
namespace Obnevio.RepositoryAccess
{
    public class LfDirectoryEntry
    {
        public LfDirectoryEntry(int profileId, string distinguishedName)
        {
            ProfileId = profileId;
            DistinguishedName = distinguishedName;
        }

        public int ProfileId { get; private set; }
        public string DistinguishedName { get; private set; }
        public DirectoryEntryType DirectoryEntryType { get; internal set; }
    }
}
