namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Interface for DocuSign Settings class.
    /// </summary>
    public interface IDocuSignSettings
    {
        #region Methods

        /// <summary>
        /// Gets and sets DocusignEnabled.
        /// </summary>
        bool DocusignEnabled { get; set; }

        /// <summary>
        /// Gets and sets APIUrl.
        /// </summary>
        string APIUrl { get; set; }

        /// <summary>
        /// Gets and sets UseCustomAPIUrl.
        /// </summary>
        bool UseCustomAPIUrl { get; set; }

        /// <summary>
        /// Gets and sets APIAccountId.
        /// </summary>
        string APIAccountId { get; set; }

        /// <summary>
        /// Returns True if APIAccountId is encrypted. Sets APIAccountId
        /// </summary>
        bool APIAccountIdEncrypted { get; set; }

        /// <summary>
        /// Gets and sets APIUserEmail.
        /// </summary>
        string APIUserEmail { get; set; }

        /// <summary>
        /// Gets and sets Password.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Returns True if DocuSign password is encrypted. Sets Password.
        /// </summary>
        bool PasswordEncrypted { get; set; }

        /// <summary>
        /// Gets and sets IntegratorsKey.
        /// </summary>
        string IntegratorsKey { get; set; }

        #endregion
    }
}
