using System;
using System.IO;
using System.Linq;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccessCommon
{
    [Collection("Web app session")]
    public class SignInTests
    {
        [Fact]
        public void RightPasswordReachesTheLicenceCheckWhichRefusesAndClosesTheNewSession()
        {
            using (var site = new WebAccessSite<SignInDomain>())
            {
                string result = site.Site.LogIn(WebAccessSite<SignInDomain>.Repository, "admin", WebAccessSite<SignInDomain>.Password);

                // The licence reader's refusal (resource LICENSE_READER_EXCEPTION, whose text in this
                // build is its name and the reader's message).
                Assert.StartsWith("LicenseException: LICENSE_READER_EXCEPTION The licence file ", result);
                Assert.False(site.Site.IsLoggedIn(WebAccessSite<SignInDomain>.Repository));
                Assert.Equal(new[] { "LogIn", "LogOut" }, site.AuditEvents());
                // The licence error page shows the same reason: the refusal is not cached as a licence.
                Assert.Equal(result.Substring("LicenseException: ".Length), site.Site.LicenceError());
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedBeforeTheLicenceCheck()
        {
            using (var site = new WebAccessSite<SignInDomain>())
            {
                Assert.Equal("refused", site.Site.LogIn(WebAccessSite<SignInDomain>.Repository, "admin", "not-the-password"));
                Assert.Equal("refused", site.Site.LogIn(WebAccessSite<SignInDomain>.Repository, "nobody", WebAccessSite<SignInDomain>.Password));
                Assert.False(site.Site.IsLoggedIn(WebAccessSite<SignInDomain>.Repository));
                Assert.Equal(new[] { "LogInFailed", "LogInFailed" }, site.AuditEvents());
            }
        }

        [Fact]
        public void AccountsTheRepositoryConfigurationShutsOutNeverReachTheRepository()
        {
            using (var site = new WebAccessSite<SignInDomain>("AllowObnevioAccounts=\"false\""))
            {
                Assert.Equal("refused", site.Site.LogIn(WebAccessSite<SignInDomain>.Repository, "admin", WebAccessSite<SignInDomain>.Password));
                Assert.Empty(site.AuditEvents());
            }
        }

        [Fact]
        public void RepositoryTheConfigurationDoesNotOfferIsRejected()
        {
            using (var site = new WebAccessSite<SignInDomain>())
            {
                Assert.Equal("ArgumentException: Invalid repository name", site.Site.LogIn("Other", "admin", WebAccessSite<SignInDomain>.Password));
            }
        }
    }
}
