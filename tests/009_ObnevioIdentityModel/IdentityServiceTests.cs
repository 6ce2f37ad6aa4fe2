using System.Collections.Generic;
using Obnevio.IdentityModel;
using Obnevio.LicenseManager.LMO;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.IdentityModel
{
    public class IdentityServiceTests : IClassFixture<LicenseServerFixture>
    {
        private readonly LFDSIdentityService m_Service;

        public IdentityServiceTests(LicenseServerFixture fixture)
        {
            m_Service = new LFDSIdentityService { IdentityProvider = fixture.Address };
        }

        private static Dictionary<string, string> Login(string user, string password)
        {
            return new Dictionary<string, string>
            {
                [LFDSLoginParameters.Realm] = LicenseServerFixture.Realm,
                [LFDSLoginParameters.Username] = user,
                [LFDSLoginParameters.Password] = password,
            };
        }

        [Fact]
        public void IssuesRenewsAndCancelsAToken()
        {
            string token = m_Service.GetBearerToken(Login("jsmith", "smith-pass"));
            string sessionKey = m_Service.GetSessionKey(token);

            string renewed = m_Service.GetRenewedSecurityTokenString(token);
            Assert.NotEqual(token, renewed);
            Assert.Equal(sessionKey, m_Service.GetSessionKey(renewed));

            m_Service.CancelToken(renewed);
            var ex = Assert.Throws<UnknownIdentityProviderErrorException>(() => m_Service.GetRenewedSecurityTokenString(renewed));
            Assert.Equal((int)LMErrorCodes.ErrInvalidSession, ((LMOException)ex.InnerException).ErrorCode);
        }

        [Fact]
        public void WrongPasswordSurfacesAsTheLicenseManagerError()
        {
            var ex = Assert.Throws<LMOException>(() => m_Service.GetBearerToken(Login("jsmith", "nope")));
            Assert.Equal((int)LMErrorCodes.ErrInvalidUsernamePassword, ex.ErrorCode);
        }
    }
}
