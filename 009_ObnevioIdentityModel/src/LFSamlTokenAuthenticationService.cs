using System;
using System.Security.Claims;
using System.Text;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Authenticates "Authorization: SAML &lt;base64 assertion&gt;" headers.
    /// </summary>
    public abstract class LFSamlTokenAuthenticationService : LFAuthenticationService
    {
        public override ClaimsPrincipal AuthenticateAuthorizationHeader(string scheme, string parameter)
        {
            if (!string.Equals(scheme, "SAML", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(parameter))
            {
                return null;
            }
            string assertion = Encoding.UTF8.GetString(Convert.FromBase64String(parameter));
            return GetIdentityService().GetClaimsPrincipal(assertion);
        }
    }
}
