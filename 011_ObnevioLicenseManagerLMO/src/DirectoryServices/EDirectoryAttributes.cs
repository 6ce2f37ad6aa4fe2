namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    
    
    /// <summary>
    /// Username attribute for this directory type, used where Active Directory uses sAMAccountName.
    /// </summary>
    public class EDirectoryAttributes {
        
        /// <summary>
        /// Username ldap attribute
        /// </summary>
        public const string UniqueName = "uid";
    }
}
