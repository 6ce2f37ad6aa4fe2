using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// The web app's pages and handlers in a browser session that begins behind the licence check.
    /// </summary>
    [Collection("Web app session")]
    public class SiteSessionTests
    {
        private const string Repo = WebAccessSite<SiteDomain>.Repository;

        [Fact]
        public void OpeningAFolderByPathCreatesTheMissingFoldersOnceAndFindsThemAfterwards()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                string created = site.Site.OpenFolderByPath(@"Cases\2024");
                string found = site.Site.OpenFolderByPath(@"cases\2024");

                Assert.EndsWith(@" \Cases\2024", created);
                Assert.Equal(created, found);
            }
        }

        [Fact]
        public void DownloadingAnElectronicFileSendsItsBytesAndType()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);
                int id = site.Site.AddDocument("Notes", "text/plain", "txt", "first line\nsecond line");

                Assert.Equal("200 text/plain first line\nsecond line", site.Site.DownloadEdoc(Repo, id));
            }
        }

        [Fact]
        public void ASharedConnectionIsJoinedOnlyThroughTheLicenceCheck()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                // The repository's configuration must allow sharing first.
                Assert.Equal("not joined", site.Site.ShareConnectionWithAnotherSession());
            }

            using (var site = new WebAccessSite<SiteDomain>("AllowConnectionSharing=\"true\""))
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.Equal("LicenseException: LICENSE_READER_EXCEPTION", site.Site.ShareConnectionWithAnotherSession());
            }
        }
    }
}
