namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    
    
    /// <summary>
    /// Despite the "ldap attribute" wording, every value here is a claim type URI, not a directory
    /// attribute name. Standard claims use the xmlsoap ws/2005/05 namespace and product claims use
    /// obnevio.com.
    /// </summary>
    public class ObnevioDirectoryAttributes {
        
        /// <summary>
        /// Fail and success audit classes travel as two separate claims.
        /// </summary>
        public const string AuditClassesFail = "http://obnevio.com/identity/claims/auditclasses/fail";
        
        public const string AuditClassesSuccess = "http://obnevio.com/identity/claims/auditclasses/success";
        
        public const string AuthenticatedSubmitter = "http://obnevio.com/identity/claims/authenticatedsubmitter";
        
        public const string Department = "http://obnevio.com/identity/claims/department";
        
        public const string Device = "http://obnevio.com/identity/claims/device";
        
        public const string DeviceRestrictions = "http://obnevio.com/identity/claims/devicerestrictions";
        
        /// <summary>
        /// Display name ldap attribute
        /// </summary>
        public const string DisplayName = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";

        /// <summary>
        /// E-mail name ldap attribute
        /// </summary>
        public const string Email = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";

        /// <summary>
        /// UPN ldap attribute
        /// </summary>
        public const string UPN = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn";

        /// <summary>
        /// Product claim, kept apart from the standard identity claims above it.
        /// </summary>
        public const string FeatureRights = "http://obnevio.com/identity/claims/featurerights";

        /// <summary>
        /// First name ldap attribute
        /// </summary>
        public const string FirstName = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname";

        /// <summary>
        /// Groups ldap attribute
        /// </summary>
        public const string Groups = "http://obnevio.com/identity/claims/groups";

        /// <summary>
        /// Last name ldap attribute
        /// </summary>
        public const string LastName = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname";

        /// <summary>
        /// Manager ldap attribute
        /// </summary>
        public const string Manager = "http://obnevio.com/identity/claims/manager";

        /// <summary>
        /// Product claim named "namespace", not an XML namespace declaration.
        /// </summary>
        public const string Namespace = "http://obnevio.com/identity/claims/namespace";

        public const string PasswordTTL = "http://obnevio.com/identity/claims/passwordttl";

        public const string Privileges = "http://obnevio.com/identity/claims/privileges";

        public const string Restrictions = "http://obnevio.com/identity/claims/restrictions";

        public const string SigningKeySignature = "http://obnevio.com/identity/claims/signingkeysignature";

        /// <summary>
        /// SPN uses the standard xmlsoap claim namespace, like DisplayName, Email and UPN.
        /// </summary>
        public const string SPN = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/spn";
    }
}
