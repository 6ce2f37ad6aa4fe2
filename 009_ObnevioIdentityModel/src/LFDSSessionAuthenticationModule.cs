namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Allows you to set up federated Obnevio Repository authentication within WIF.
    /// </summary>
    public class LFDSSessionAuthenticationModule : LFSessionAuthenticationModule
    {
        /// <summary>
        /// Returns an <see cref="LFAuthenticationService"/> used for authenticating connections.
        /// </summary>
        /// <returns>An instance of an upstream authentication service.</returns>
        public override LFAuthenticationService GetAuthenticationService()
        {
            // An explicitly assigned service wins. Otherwise the module shares the process-wide
            // default authentication service.
            if (AuthenticationService != null)
            {
                return AuthenticationService;
            }
            else
            {
                return LFDSAuthenticationService.DefaultInstance;
            }
        }
    }
}
