namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Used to authenticate tokens for an upstream Obnevio Repository.
    /// </summary>
    public class LFDSAuthenticationService : LFSamlTokenAuthenticationService
    {
        /// <summary>
        /// Created once when the type is initialized, so every handler and module that falls back
        /// to the default shares this instance.
        /// </summary>
        private static LFDSAuthenticationService m_DefaultInstance = new LFDSAuthenticationService();

        /// <summary>
        /// Default instance instance of an LFDSAuthenticationService.
        /// </summary>
        public static LFDSAuthenticationService DefaultInstance { get { return m_DefaultInstance; } }

        /// <summary>
        /// Gets an instance of an LFDSIdentityService that will be used for this object if the object's <see cref="LFDSAuthenticationService.IdentityService"/> is not set.
        /// </summary>
        /// <returns>The upstream <see cref="LFIdentityService"/>.</returns>
        public override LFIdentityService GetIdentityService()
        {
            // A configured identity service wins. The shared default identity service is used only
            // when none is set.
            if (IdentityService != null)
            {
                return IdentityService;
            }
            else
            {
                // Use the default upstream identity service.
                return LFDSIdentityService.DefaultInstance;
            }
        }
    }
}
