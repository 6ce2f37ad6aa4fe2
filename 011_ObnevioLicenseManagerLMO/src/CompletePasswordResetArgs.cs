namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Arguments class to for the password reset api
    /// </summary>
    public class CompletePasswordResetArgs
    {
        /// <summary>
        /// The password that the organization should be set to.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The token to authenticate an org member's password reset request.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// The user's MFA code if MFA is enabled.
        /// </summary>
        public string MfaCode { get; set; }
    }
}
