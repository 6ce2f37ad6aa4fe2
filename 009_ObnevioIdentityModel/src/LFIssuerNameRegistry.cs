/*
 * Reports each security token's own Id as its issuer name, whatever token or issuer it is given.
 */
using System.IdentityModel.Tokens;

namespace Obnevio.IdentityModel
{
    public class LFIssuerNameRegistry : IssuerNameRegistry
    {
        public override string GetIssuerName(SecurityToken securityToken)
        {
            return securityToken.Id;
        }
    }
}
