using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Collection of settings that may be stored with the database credentials
    /// <br></br>
    /// Used to store arbitrary, optional, and non-critical data.
    /// <br></br>
    /// For example, the database name for the software right can be stored as an optional
    /// value.
    /// </summary>
    public class DatabaseSettings
    {
        /// <summary>
        /// Whether or not the Active Directory Group Sync service is enabled
        /// </summary>
        public const string ADGSEnabled = "ADGSEnabled";

        /// <summary>
        /// The last time the service demand Active Directory Group Sync service
        /// performed a group synchronization sweep
        /// </summary>
        public const string ADGSLastPollTime = "ADGSLastPollTime";

        /// <summary>
        /// The amount of time (in seconds) the service demand Active Directory Group Sync service
        /// will wait before it performs the next group synchronization sweep
        /// </summary>
        public const string ADGSPollInterval = "ADGSPollInterval";

        /// <summary>
        /// Boolean value that determines whether the new password should be checked
        /// to make sure it doesn't include the username as a substring. Disabled by
        /// default.
        /// </summary>
        public const string CheckUsernameInPassword = "checkUsernameInPassword";

        /// <summary>
        /// The password policy value for the minimum number of characters required to
        /// be a valid password.
        /// </summary>
        public const string MinimumPasswordLength = "minimumPasswordLength";

        /// <summary>
        /// The password policy value for the number of different character types that
        /// must be in the new password string. 
        /// </summary>
        public const string MinimumPasswordCharTypes = "minimumPasswordCharTypes";

        /// <summary>
        /// The password policy value for how long a password should be good for in DAYS.
        /// The expiration time is calculatd by adding the number of seconds in this many
        /// days to the <b><i>password changed</i></b> on the specified username's password
        /// state.
        /// </summary>
        public const string PasswordExpiration = "passwordExpiration";

        /// <summary>
        /// The password policy value for how many DAYS prior to the password expiration
        /// LM will generate a mail notification warning the user that their password is
        /// about to expire.
        /// </summary>
        public const string PasswordExpirationWarning = "passwordExpirationWarning";

        /// <summary>
        /// The password policy value for checking for password reuse for a specific
        /// length of time (in DAYS.)
        /// </summary>
        public const string PasswordHistoryDuration = "passwordHistoryDuration";

        /// <summary>
        /// The password policy value for retaining a count of failed logins for the specified
        /// username until a successful login prior to generating a mail notification letting
        /// the server administrator know that this user is locked out.
        /// </summary>
        public const string PermanentLockoutThreshold = "permanentLockoutThreshold";

        /// <summary>
        /// The password policy value for the amount of time (in SECONDS) until LM resets
        /// the failed login count for a specific username.
        /// </summary>
        public const string TemporaryLockoutDuration = "temporaryLockoutDuration";

        /// <summary>
        /// The password policy value for the number of failed login attempts LM will allow
        /// for a given username until all further login requests for that username will be
        /// rejected for the length of time specified by the <i>temporaryLockoutDuration</i>
        /// setting.
        /// </summary>
        public const string TemporaryLockoutThreshold = "temporaryLockoutThreshold";

        /// <summary>
        /// The timestamp when LM was activated for Windows Network Federation.
        /// NOTE: this setting may be empty.
        /// </summary>
        public const string LegacyName = "legacyName";

        /// <summary>
        /// The LM database schema version
        /// </summary>
        public const string SchemaVersion = "SchemaVersion";

        /// <summary>
        /// The signing key used to sign generated ST2 tokens believed to be stored in
        /// a BASE64-encoded format.
        /// </summary>
        public const string TokenSigningKey = "tokenSigningKey";

        /// <summary>
        /// the UUID of this master license registration
        /// </summary>
        public const string UUID = "uuid";

        /// <summary>
        /// A GZIP-compressed list of <a href="#Namespace">Namespace</a> strings.
        /// <br />Note that even LMOd does not provide direct access to this, it is one
        /// of the database settings. Published application namespaces is internal to
        /// the workings of LM.
        /// </summary>
        public const string PublishNamespaces = "publishNamespaces";

        /// <summary>
        /// ID that identifies the cluster
        /// </summary>
        public const string ClusterID = "clusterId";

        /// <summary>
        /// Host that is sharing the database
        /// </summary>
        public const string ClusterHost = "clusterHost";

        /// <summary>
        /// Host fingerprint
        /// </summary>
        public const string ClusterFingerprint = "clusterFingerprint";

        /// <summary>
        /// default landing url for applications
        /// </summary>
        public const string DefaultLandingUrl = "defaultLandingUrl";

        /// <summary>
        /// The SAML Entity URL
        /// </summary>
        public const string SamlEntityID = "samlEntityID";

        /// <summary>
        /// the STS token issuer string
        /// </summary>
        public const string TokenIssuer = "tokenIssuer";

        /// <summary>
        /// a flag (zero or non-zero) whether the periodic master license activate should
        /// be enabled (default) or disabled (zero).
        /// </summary>
        public const string MasterLicenseAutoRenewEnabled = "masterLicenseAutoRenewEnabled";
        /// <summary>
        /// a flag (zero or non-zero) whether the renew message should be sent to every
        /// person at the notification schedule period or hour, or if zero, when the 
        /// license arrives at a new threshold.
        /// </summary>
        public const string NotificationDeliveryMode = "notificationDeliveryMode";
        /// <summary>
        /// the day of the week (when notification delivery mode is zero) that LM will send
        /// all renew messages. The integer value is zero based (Sunday is zero) with a
        /// range from zero to six inclusive.
        /// </summary>
        public const string NotificationScheduleDayOfWeek = "notificationScheduleDayOfWeek";
        /// <summary>
        /// the hour of that day (when notification delivery mode is zero) that LM will 
        /// send all renew messages. The integer value is zero based (Midnight is zero)
        /// and ranges from zero to 23 inclusive.
        /// </summary>
        public const string NotificationScheduleHour = "notificationScheduleHour";
        /// <summary>
        /// the timestamp of the last notification sweep.
        /// </summary>
        public const string NotificationLastPollTime = "notificationLastPollTime";
        /// <summary>
        /// Server-wide setting for mfa requirement. Defaults do false for upgrades
        /// </summary>
        public const string MfaRequiredNoException = "RequireMfa";
        /// <summary>
        /// Server-wide setting for mfa requirement excepting local admin. Defaults to true for a new database.
        /// </summary>
        public const string MfaRequiredDefault = "DefaultMfaRequired";
    }

    /// <summary>
    /// A set of constants for updating the user
    /// </summary>
    public class UserUpdateParameters
    {
        /// <summary>
        /// A boolean indicating whether to decrement the passwords uses left
        /// </summary>
        public const string DecrementPasswordUsesLeft = "DecrementPasswordUsesLeft";

        /// <summary>
        /// A boolean indicating whether the derived password is used
        /// </summary>
        public const string DerivedPassword = "DerivedPassword";

        /// <summary>
        /// A uint value that specifies how to update the user
        /// </summary>
        public const string Flags = "Flags";

        /// <summary>
        /// A string indicating the password hash
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// A string indicating the old password, it's required when calls UpdatePassword
        /// </summary>
        public const string OldPassword = "OldPassword";

        /// <summary>
        /// An int value indicating the maximum number of times the password can
        /// be used before expireing.
        /// </summary>
        public const string PasswordUsesLeft = "PasswordUsesLeft";

        /// <summary>
        /// A boolean indicating whether to Remove Forms Style Password
        /// </summary>
        public const string RemoveFormsStylePasswordFlag = "RemoveFormsStylePasswordFlag";

        /// <summary>
        /// A byte array indicating the password salt
        /// </summary>
        public const string Salt = "Salt";

        /// <summary>
        /// A boolean indicating whether to increment the failed login count
        /// </summary>
        public const string IncrementFailedLoginCount = "IncrementFailedLoginCount";

        /// <summary>
        /// A boolean indicating whether to reset the failed login count
        /// </summary>
        public const string ResetFailedLoginCount = "ResetFailedLoginCount";

        /// <summary>
        /// Name value when updating the user
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// Comments value when updating the user
        /// </summary>
        public const string Comments = "Comments";

        /// <summary>
        /// Container ID value when updating the user
        /// </summary>
        public const string ContainerID = "ContainerID";

        /// <summary>
        /// Licenses value when updating the user
        /// </summary>
        public const string Licenses = "Licenses";

        /// <summary>
        /// ProviderID value when updating the user
        /// </summary>
        public const string ProviderID = "ProviderID";
    }

    /// <summary>
    /// A set of additional parameters for retrieving a user's unsigned token.
    /// </summary>
    public class GetUnsignedTokenParameters
    {
        /// <summary>
        /// A dictionary of claims (typename, list of claim values) to be added to the
        /// token. This dictionary is case-insensitive and vital LF claims are
        /// not affected.
        /// </summary>
        public Dictionary<string, string[]> Claims { get; set; }

        /// <summary>
        /// The SID string to be included in the ST2 token. This must be the local domain
        /// SID string. Set to null/empty string if not used, in which case the SID in the
        /// database is used.
        /// </summary>
        public string SidString { get; set; }

        /// <summary>
        /// The host ID string that will be used to populate the localhost and localhost/targethost
        /// values of the LF_HOSTID claim. Set to null/empty string if not used, in which
        /// case no extra values are created.
        /// </summary>
        public string HostIDs { get; set; }

        /// <summary>
        /// The name of the identity provider (principal URL). This argument is ignored when
        /// <i>local</i> is true.
        /// </summary>
        public string IdentityProviderName { get; set; }

        /// <summary>
        /// A boolean value indicating whether the identity provider is the local machine.
        /// Set to false by default.
        /// </summary>
        public bool IsLocalPrincipal { get; set; }
    }

    /// <summary>
    /// Database specification. Contains information about a database.
    /// </summary>
    public class DatabaseSpec
    {
       /// <summary>
        /// The LM server_inst to use <b>OR</b> null to mean default instance in local
        /// machine.
        /// </summary>
        public Server Server { get; set; }

        /// <summary>
        /// The database name
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// The realm name
        /// </summary>
        public string RealmName { get; set; }

        /// <summary>
        /// The server name
        /// </summary>
        public string SQLServerName { get; set; }

        /// <summary>
        /// The DBMS credentials
        /// </summary>
        public DBMSCredential DBMSCredential { get; set; }

        /// <summary>
        /// The DBMS type
        /// </summary>
        public DBMSType DBMSType { get; set; }
    }

    /// <summary>
    /// The DBMS credentials
    /// </summary>
    public class DBMSCredential
    {
        /// <summary>
        /// The user name. Can pass null as username parameter if you want to use integrated security
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// The password. This parameter will be ignored if username is null
        /// </summary>
        public string Password { get; set; }
    }

    /// <summary>
    /// The AD Group Sync state
    /// </summary>
    public class ADGSState
    {
        /// <summary>
        /// The nullable LastAttempted date
        /// </summary>
        public DateTime? LastAttempted { get; set; }

        /// <summary>
        /// The async result
        /// </summary>
        public ADGSResult Result { get; set; }
    }


    /// <summary>
    /// Arguments for creating a license database
    /// </summary>
    public class CreateLicenseDatabaseArgs
    {
        /// <summary>
        /// The license database
        /// </summary>
        public LicenseManagerService.LicenseDatabase LicenseDB { get; set; }

        /// <summary>
        /// The negotiation token
        /// </summary>
        public string NegoToken { get; set; }

        /// <summary>
        /// The encoded username
        /// </summary>
        public string EncodedUsername { get; set; }

        /// <summary>
        /// The encoded password
        /// </summary>
        public string EncodedPassword { get; set; }
    }

    /// <summary>
    /// Arguments for attaching new license database
    /// </summary>
    public class AttachLicenseDatabaseArgs
    {
        /// <summary>
        /// The license database
        /// </summary>
        public LicenseManagerService.LicenseDatabase LicenseDB { get; set; }

        /// <summary>
        /// The negotiation token
        /// </summary>
        public string NegoToken { get; set; }

        /// <summary>
        /// The encoded username
        /// </summary>
        public string EncodedUsername { get; set; }

        /// <summary>
        /// The encoded password
        /// </summary>
        public string EncodedPassword { get; set; }

        /// <summary>
        /// The user specified LMC extra paths
        /// </summary>
        public string[] Paths { get; set; }
    }


    /// <summary>
    /// Arguments to detach license database
    /// </summary>
    public class DetachLicenseDatabaseArgs
    {
        /// <summary>
        /// SessionToken
        /// </summary>
        public LicenseManagerService.SessionToken SessionToken { get; set; }

        /// <summary>
        /// The license database
        /// </summary>
        public LicenseManagerService.LicenseDatabase LicenseDB { get; set; }

        /// <summary>
        /// The negotiation token
        /// </summary>
        public string NegoToken { get; set; }

        /// <summary>
        /// The flags
        /// </summary>
        public int Flags { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for activating the master license
    /// </summary>
    public class ActivateMasterLicenseArgs
    {
        /// <summary>
        /// Key and Flags carry no validation. An unset Key is null and an unset Flags is 0.
        /// </summary>
        public string Key { get; set; }
        public int Flags { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for activating the master license with a feature mask
    /// </summary>
    public class ActivateMasterLicenseWithFeatureMaskArgs : ActivateMasterLicenseArgs
    {
        /// <summary>
        /// Adds a mask to the inherited Key and Flags. An unset mask is 0, with every bit clear.
        /// </summary>
        public int FeatureMask { get; set; }
    }
    /// <summary>
    /// Object to wrap the parameters for importing the master license
    /// </summary>
    public class ImportMasterLicenseArgs
    {
        /// <summary>
        /// LicenseData holds a reference to the caller's byte array and is null until set.
        /// </summary>
        public byte[] LicenseData { get; set; }
        public int Flags { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for importing the master license with the feature map
    /// </summary>
    public class ImportMasterLicenseWithMapArgs : FeatureMapArgs
    {
        /// <summary>
        /// This type derives from FeatureMapArgs, not ImportMasterLicenseArgs, so it has no Flags.
        /// Its map fields come from the base class.
        /// </summary>
        public byte[] LicenseData { get; set; }
    }
    /// <summary>
    /// Object to wrap the parameters for getting the license
    /// </summary>
    public class GetLicenseArgs
    {
        /// <summary>
        /// Instances and NonInstances map a Guid to a System.Version. Both start out null, not
        /// empty, so callers build the dictionaries themselves.
        /// </summary>
        public Dictionary<Guid, Version> Instances { get; set; }
        public Dictionary<Guid, Version> NonInstances { get; set; }
        /// <summary>
        /// LicenseType is a plain int and is 0 when unset.
        /// </summary>
        public int LicenseType { get; set; }
    }

    /// <summary>
    /// Mfa Secret to message
    /// </summary>
    public class MfaSecretPacket
    {
        /// <summary>
        /// The user to whom the secret belongs.
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// The secret.
        /// </summary>
        public string MfaSecret { get; set; }
    }

    /// <summary>
    /// Information about an STS host
    /// </summary>
    public class StsHost
    {
        /// <summary>
        /// The STS host name
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Whether show self service link
        /// </summary>
        public bool ShowSelfServiceLink { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for reactivating the master license
    /// </summary>
    public class ReactivateMasterLicenseArgs
    {
        /// <summary>
        /// Unlike the map variant below, this type carries Flags; Flags and FeatureMask both
        /// default to 0.
        /// </summary>
        public int Flags { get; set; }
        public int FeatureMask { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for reactivating the master license with the map
    /// </summary>
    public class ReactivateMasterWithMapArgs : FeatureMapArgs
    {
        /// <summary>
        /// Derives from FeatureMapArgs and adds only FeatureMask, so unlike
        /// ReactivateMasterLicenseArgs it has no Flags.
        /// </summary>
        public int FeatureMask { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for use an activation key with a map
    /// </summary>
    public class UseActicationKeyWithMapArgs : FeatureMapArgs
    {
        /// <summary>
        /// The activation key is a plain string, null until set, alongside the map fields inherited
        /// from FeatureMapArgs.
        /// </summary>
        public string ActivationKey { get; set; }
        public int FeatureMask { get; set; }
    }

    /// <summary>
    /// Object to wrap the parameters for a feature map
    /// </summary>
    public class FeatureMapArgs
    {
        /// <summary>
        /// Base of the three map argument types. FeatureMap maps a Guid to a list of strings, and
        /// it and AffectAppLimitUuids start out null rather than empty.
        /// </summary>
        public Dictionary<Guid, List<string>> FeatureMap { get; set; }
        public List<Guid> AffectAppLimitUuids { get; set; }
        /// <summary>
        /// An unset TargetAppLimit is Guid.Empty, so it cannot be told apart from one explicitly
        /// set to Guid.Empty.
        /// </summary>
        public Guid TargetAppLimit { get; set; }
        /// <summary>
        /// ForceApp and ForceOrg default to false.
        /// </summary>
        public bool ForceApp { get; set; }
        public bool ForceOrg { get; set; }
    }

}
