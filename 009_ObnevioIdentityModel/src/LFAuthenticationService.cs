using System.Security.Claims;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Authenticates the Authorization header of a request against an identity service.
    /// </summary>
    public abstract class LFAuthenticationService
    {
        /// <summary>
        /// The identity service to use; when null, GetIdentityService supplies the default one.
        /// </summary>
        public LFIdentityService IdentityService { get; set; }

        public abstract LFIdentityService GetIdentityService();

        /// <summary>
        /// Returns the principal of the credentials, or null for a scheme this service does not
        /// handle.
        /// </summary>
        public abstract ClaimsPrincipal AuthenticateAuthorizationHeader(string scheme, string parameter);
    }
}
