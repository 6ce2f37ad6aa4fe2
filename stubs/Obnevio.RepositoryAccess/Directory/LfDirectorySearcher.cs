// Stand-in for the repository client SDK's directory (LDAP) search through the repository server: no directory server is reachable here, so a search finds no entries.
using System.Collections.Specialized;
using System.DirectoryServices;

namespace Obnevio.RepositoryAccess
{
    public class LfDirectorySearcher
    {
        private readonly LdapServerProfileInfo m_profile;

        internal LfDirectorySearcher(LdapServerProfileInfo profile)
        {
            m_profile = profile;
        }

        public LfDirectoryEntry SearchRoot { get; set; }
        public SearchScope SearchScope { get; set; }
        public LfDirectorySearchFlags Flags { get; set; }
        public bool LoadProperties { get; set; }
        public StringCollection PropertiesToLoad { get; set; }

        /// <summary>The entries under the search root on the profile's directory server; none, as no directory server is reachable.</summary>
        public LfSearchResultCollection FindChildren()
        {
            return new LfSearchResultCollection();
        }
    }
}
