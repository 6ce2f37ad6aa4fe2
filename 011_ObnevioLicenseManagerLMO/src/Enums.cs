using System;

namespace Obnevio.LicenseManager.LMO
{
    // Client forms of the server's integer codes. Each property casts the service integer without
    // a range check, so only the values this library itself names are declared.

    /// <summary>Allow or Deny.</summary>
    public enum ACEType
    {
        Allow = 0,
        Deny = 1
    }

    public enum ADGSActionType
    {
    }

    [Flags]
    public enum ADGSRuleFlags
    {
        Enabled = 1
    }

    public enum ADGSResult
    {
        Unknown,
        Success,
        Fail,
        Running
    }

    public enum AccountType
    {
    }

    public enum ActivityType
    {
    }

    public enum AttributeValueType
    {
        String = 0,
        Binary = 1
    }

    public enum DBMSType
    {
    }

    public enum IdentityProviderType
    {
        ActiveDirectory = 0,
        ObnevioServer = 1,
        ObnevioDirectoryServer = 2,
        LDAP = 3,
        SAML = 4
    }

    public enum LicenseRenewalStatus
    {
    }

    public enum LicenseType
    {
    }

    [Flags]
    public enum MailServerFlags
    {
        kUseDefaultCredentials = 1,
        kUseSsl = 2
    }

    /// <summary>
    /// Account name formats of lookupAttributesEx: 1 with a SID, 4 with a user principal name.
    /// </summary>
    public enum NameFormatType
    {
        Sid = 1,
        UserPrincipalName = 4
    }

    public enum SamlContactType
    {
    }

    public enum SqlQueryOperator
    {
        Equal = 0
    }

    public enum SubscriptionProtocolType
    {
    }

    /// <summary>
    /// Sent to the server as its integer value (getTokenSigningKeyEx); tokens carry "1" for the
    /// realm-partition mode.
    /// </summary>
    public enum TokenSigningMode
    {
        OnlyUserPartition = 0,
        UserAndRealmPartition = 1
    }

    /// <summary>
    /// Bits of User.Flags (and Group.Flags). An account with none of the three account-type bits
    /// is an Active Directory account.
    /// </summary>
    [Flags]
    public enum UserFlags
    {
        ObnevioUser = 0x1,
        LdapUser = 0x2,
        SamlUser = 0x4,
        UseOwnAudit = 0x8,
        Protected = 0x10,
        IgnorePasswordExpiration = 0x20,
        LockPassword = 0x40,
        Disabled = 0x80,
        ApplicationAccount = 0x100,
        MfaRequired = 0x200,
        UseOwnMfaSetting = 0x400
    }

    /// <summary>
    /// Trustee kinds: the "type" of the listing routes, and bits of the listings' flag filters
    /// beside the UserFlags bits (ObnevioUser is the same bit).
    /// </summary>
    [Flags]
    public enum TrusteeType
    {
        ObnevioUser = 0x1,
        LocallyImportedUser = 0x1000,
        LocallyCreatedGroup = 0x2000
    }

    /// <summary>Object kinds of Trustee2 packets and update helpers.</summary>
    public enum ListablePrincipalObjType
    {
        User = 0,
        Group = 1
    }

    public enum SearchType
    {
        FindOne = 0,
        FindAll = 1
    }

    public enum DirectoryServicesType
    {
        Container = 0,
        Trustee = 1,
        Device = 2
    }

    public enum QueryDirectoryResultType
    {
        User = 0,
        Group = 1,
        Device = 2,
        Container = 3
    }

    public static class IdentityProviderConverter
    {
        [Flags]
        public enum TrusteeListingQuirks
        {
            ShowUsers = 0x1,
            SortByDisplayName = 0x2,
            ShowInheritedAppLimits = 0x4
        }
    }
}
