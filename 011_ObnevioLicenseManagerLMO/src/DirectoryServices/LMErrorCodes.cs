/*
 * Lists every error condition as a named code with a fixed int value, running from 0 to 128 with
 * no gaps and no repeated numbers, so each code converts to exactly one int and each int in that
 * range converts back to exactly one name.
 */
namespace Obnevio.LicenseManager.LMO.DirectoryServices
{
    /// <summary>
    /// The enum declares no base type, so its underlying type is int. Casting any int to it never
    /// throws, even outside 0 to 128. Code that turns a received number into a code should test it
    /// with Enum.IsDefined before relying on the name; an undefined value such as 200 prints as
    /// "200" from ToString.
    /// </summary>
    public enum LMErrorCodes
    {
        /// <summary>
        /// Zero is default(LMErrorCodes), so an unset field, a new array element or a zeroed value
        /// reads as ErrUnknown rather than as any real failure.
        /// </summary>
        ErrUnknown = 0,
        /// <summary>
        /// Every member carries an explicit number, so reordering or sorting these lines leaves
        /// each code's value unchanged. Renumbering an existing member changes the meaning of any
        /// int already stored or sent for it.
        /// </summary>
        ErrDbmsTypeUnknown = 1,
        ErrDatabaseNotFound = 2,
        ErrAlreadyExists = 3,
        ErrProductNotLicensed = 4,
        ErrLicenseFormatNotSupported = 5,
        ErrInvalidFingerprint = 6,
        ErrHostNotFound = 7,
        ErrInvalidLicense = 8,
        ErrApplicationNotFound = 9,
        ErrContainerNotFound = 10,
        ErrContainerNotLeaf = 11,
        ErrUserNotFound = 12,
        ErrGroupNotFound = 13,
        ErrOrganizationNotFound = 14,
        ErrIdentityProviderNotFound = 15,
        ErrInvalidUsernamePassword = 16,
        ErrInvalidSession = 17,
        ErrAccessDenied = 18,
        ErrDeviceNotFound = 19,
        ErrProtectedDataCorruption = 20,
        ErrADGSRuleNotFound = 21,
        ErrADGSAlreadyRunning = 22,
        ErrInvalidPassword = 23,
        ErrActivationFailed = 24,
        ErrDeactivationFailed = 25,
        ErrTokenNotRenewable = 26,
        ErrTrusteeNotFound = 27,
        ErrSql = 28,
        /// <summary>
        /// Codes 29 through 34 form an unbroken run of password-related conditions, ending just
        /// before ErrInvalidToken.
        /// </summary>
        ErrPasswordTooShort = 29,
        ErrPasswordTooWeak = 30,
        ErrPasswordContainsUsername = 31,
        ErrPasswordReuse = 32,
        ErrPasswordExpired = 33,
        ErrPasswordChangeNotAllowed = 34,
        ErrInvalidToken = 35,
        ErrUserNotEnabled = 36,
        ErrOrganizationalUnitBoundaryViolation = 37,
        ErrAttributeDefinitionNotFound = 38,
        ErrClaimDefinitionNotFound = 39,
        ErrInvalidName = 40,
        ErrInsufficientLicensesException = 41,
        ErrLicenseLimitTooSmall = 42,
        ErrPasswordResetTokenExpired = 43,
        ErrMailNotificationConfigurationNotFound = 44,
        ErrMailServerNotFound = 45,
        ErrMailNotificationTemplateNotFound = 46,
        ErrInvalidSearchFilter = 47,
        ErrInvalidActivationKey = 48,
        ErrInvalidSearchRoot = 49,
        ErrDatabaseInvalidated = 50,
        ErrMismatchedSiteGuid = 51,
        ErrLicenseInUse = 52,
        ErrDatabaseAlreadyAttached = 53,
        ErrRealmAlreadyExists = 54,
        ErrLegacyRealmAlreadyExists = 55,
        ErrDatabaseAlreadyExists = 56,
        ErrSqlConnection = 57,
        ErrLicenseNotFound = 58,
        ErrResourceNotLicensed = 59,
        ErrFeatureNotLicensed = 60,
        ErrObjectInUseByADGS = 61,
        ErrDatabaseStillMounting = 62,
        ErrIdentityProviderInUse = 63,
        ErrNegativeResourceRequest = 64,
        ErrInvalidClusterConfiguration = 65,
        ErrEmailNotSet = 66,
        ErrCannotDeleteDefaultMailServer = 67,
        ErrCannotDeleteDefaultMailTemplate = 68,
        ErrTemporaryPasswordExpired = 69,
        /// <summary>
        /// Codes 70 through 84 form an unbroken run whose names all end in a limit-exceeded
        /// wording, though two of them are spelled differently.
        /// </summary>
        ErrInstanceLimitExceeded = 70,
        ErrAgendaManagerProfileLimitExceeded = 71,
        ErrDatabaseLimitExceeded = 72,
        ErrFormsPortalLimitExceeded = 73,
        ErrFullConcurrentUserLimitExceeded = 74,
        ErrPublicPortalCpuLimitExceeded = 75,
        ErrPublicPortalDualCpuLimitExceeded = 76,
        ErrPublicPortalMultiCpuLimitExceeded = 77,
        ErrRetrievalConcurrentUserLimitExceeded = 78,
        ErrSecurityProfileLimitExceeded = 79,
        ErrSubmitterLimitExceeded = 80,
        ErrFullNamedUserLimitExceeded = 81,
        ErrRrestrictedNamedUserLimitExceeded = 82,
        ErrRetrievalNamedUserLimitExeeded = 83,
        ErrPublicPortalUserLimitExceeded = 84,
        ErrAccountLocked = 85,
        ErrCertificateNotFound = 86,
        ErrFederationMetadataRequestFailed = 87,
        ErrInvalidFederationMetadataXml = 88,
        ErrUnsupportedIssuerTokenType = 89,
        ErrInvalidTokenSigningCertificate = 90,
        ErrExpiredTokenSigningCertificate = 91,
        ErrMissingUpnAttribute = 92,
        ErrPermissionDenied = 93,
        ErrInvalidEscapeSequence = 94,
        ErrInvalidTokenRequest = 95,
        ErrValueExceedsMaxLength = 96,
        ErrTARAlreadyRunning = 97,
        ErrInvalidSamlNameIdentifier = 98,
        ErrDatabaseLockedDown = 99,
        ErrSTSNotFound = 100,
        ErrMissingNameIdentifier = 101,
        ErrDuplicateNameIdentifier = 102,
        ErrInvalidLicenseRenewalAttempt = 103,
        ErrInvalidQueryKey = 104,
        ErrActivityEventNotFound = 105,
        ErrTrusteeAttributeUPNNotFound = 106,
        ErrTrusteeAttributeTypeMismatch = 107,
        ErrNoStsSiteConfigured = 108,
        ErrDevFeatureNotEnabled = 109,
        ErrSelfRegistrationInvalidConfig = 110,
        ErrMismatchedSamlEncryptionSettings = 111,
        ErrADGSInvalidSettings = 112,
        ErrMissingIdentifyingAttribute = 113,
        ErrInvalidMfaConfiguration = 114,
        ErrInvalidProxiedFederationConfiguration = 115,
        ErrInvalidMfaCode = 116,
        ErrClaimMissingFromToken = 117,
        ErrInvalidIdentityProviderConfiguration = 118,
        ErrProviderAuthenticationDisabled = 119,
        ErrSelfRegistrationUnavailable = 120,
        ErrUnableToDisableAuthentication = 121,
        ErrInvalidWindowsAuthentication = 122,
        ErrInvalidScimSettings = 123,
        ErrUnsupportedScimOperation = 124,
        ErrScimDisabled = 125,
        ErrInvalidApplicationConfiguration = 126,
        ErrUnauthorizedNamedPipeAccess = 127,
        /// <summary>
        /// This is the highest value. A new member that continues the sequence takes 129. Giving a
        /// new member a number already in use makes the two names equal, and ToString and
        /// Enum.GetName then report only one of them for that value.
        /// </summary>
        ErrSamlMappingAlreadyExists = 128
    }
}
