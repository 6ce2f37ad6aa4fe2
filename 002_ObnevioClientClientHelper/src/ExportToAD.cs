using System.DirectoryServices;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Active Directory list entry
    /// </summary>
    public class ActiveDirectoryListEntry
    {
        /// <summary>
        /// Fields of one Active Directory account shown in a list.
        /// </summary>
        public string Path, DN, DisplayName, LoginName, TrusteeID, Name, SID;
        public bool isUser;
        public string key;
        public bool isDisabled;
    }

    /// <summary>
    /// LDAP directory list entry
    /// </summary>
    public class LFLDAPListEntry
    {
        /// <summary>
        /// Fields of one LDAP directory account shown in a list.
        /// </summary>
        public string DistinguishedName;
        public string Name;
        public string SID;
        public bool IsUser;
    }
}
