namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Arguments class to for the password reset api
    /// </summary>
    public class BeginPasswordResetArgs
    {
        /// <summary>
        /// The name of the organization
        /// </summary>
        public string OrganizationName { get; set; }

        /// <summary>
        /// The URL for password reset
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// The user's username
        /// </summary>
        public string Username { get; set; }
    }
}
