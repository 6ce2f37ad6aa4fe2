namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Allows you to set up federated Obnevio Repository authentication within WCF or WIF.
    /// </summary>
    public class LFDSAuthenticationHandler : LFAuthenticationHandler
    {
        /// <summary>
        /// Returns an <see cref="LFDSAuthenticationService"/> used for authenticating connections.
        /// </summary>
        /// <returns>The upstream <see cref="LFAuthenticationService"/>.</returns>
        public override LFAuthenticationService GetAuthenticationService()
        {
            // An explicitly assigned service wins. Otherwise every handler without one shares the
            // single process-wide default authentication service.
            if (AuthenticationService != null)
            {
                return AuthenticationService;
            }
            else
            {
                // Use the default upstream authentication service.
                return LFDSAuthenticationService.DefaultInstance;
            }
        }
    }
}
