namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Values are explicit where gaps occur, so the numbers are kept fixed; renumbering would
    /// change what existing codes mean.
    /// </summary>
    public enum LMErrorCodes
    {
        // General Error
        ErrUnknown = 0,
        ErrDbmsTypeUnknown,
        ErrDatabaseNotFound,
        ErrAlreadyExists,
        ErrProductNotLicensed,
        ErrLicenseFormatNotSupported,
        ErrInvalidFingerprint,
        ErrHostNotFound,
        ErrInvalidLicense,
        ErrApplicationNotFound,
        ErrContainerNotFound,
        ErrContainerNotLeaf,
        ErrUserNotFound,
        ErrGroupNotFound,
        ErrOrganizationNotFound,
        ErrIdentityProviderNotFound,
        ErrInvalidUsernamePassword,
        ErrInvalidSession,
        ErrAccessDenied,
        ErrDeviceNotFound,
        ErrADGSDomainControllerNotFound,
        ErrADGSRuleNotFound,
        ErrADGSAlreadyRunning,
        ErrInvalidPassword,
        ErrActivationFailed,
        ErrDeactivationFailed,
        ErrTokenNotRenewable,
        ErrTrusteeNotFound,
        ErrSql,

        // Password policy
        ErrPasswordTooShort = 29,
        ErrPasswordTooWeak,
        ErrPasswordContainsUsername,
        ErrPasswordReuse,
        ErrPasswordExpired,

        //Disabled accounts
        ErrUserNotEnabled = 36,

        //Resetting passwords
        ErrPasswordResetTokenExpired = 43,

        //Password recovery email
        ErrEmailNotSet = 66,

        //Expired temporary password
        ErrTemporaryPasswordExpired = 69,

        //Locked Accounts
        ErrAccountLocked = 85,

        //Expecting UPN attribute from AD but it was not found.
        ErrMissingUpnAttribute = 92,

        //Expecting NameIdentifier column in SP_Users from AD but was not found.
        ErrMissingNameIdentifier = 101,

        //Invalid MFA code
        ErrInvalidMfaCode = 116,

        // Untrusted domain login error
        ErrUntrustedDomainLogin = 127,

        //Unknown configuration error
        ErrUnknownConfigurationError = 1001,

        //Invalid license
        ErrInvalidLicenseFile = 1002
    }
}
