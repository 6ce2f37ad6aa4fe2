namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    
    
    /// <summary>
    /// LDAP attribute names for Active Directory. UniqueName here pairs with
    /// EDirectoryAttributes.UniqueName for the other directory type.
    /// </summary>
    public class ActiveDirectoryAttributes {
        
        /// <summary>
        /// Department ldap attribute
        /// </summary>
        public const string Department = "department";

        /// <summary>
        /// DisplayName ldap attribute
        /// </summary>
        public const string DisplayName = "displayName";

        /// <summary>
        /// E-mail address ldap attribute
        /// </summary>
        public const string Email = "mail";

        /// <summary>
        /// First name ldap attribute
        /// </summary>
        public const string FirstName = "givenName";

        /// <summary>
        /// Last name ldap attribute
        /// </summary>
        public const string LastName = "sn";

        /// <summary>
        /// Manager ldap attribute
        /// </summary>
        public const string Manager = "manager";

        /// <summary>
        /// SID ldap attribute
        /// </summary>
        public const string SID = "objectSID";
        
        /// <summary>
        /// Thumbnail photo ldap attribute
        /// </summary>
        public const string Thumbnail = "thumbnailPhoto";

        /// <summary>
        /// Username ldap attribute
        /// </summary>
        public const string UniqueName = "sAMAccountName";
    }
}
