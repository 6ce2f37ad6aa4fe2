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

                Assert.StartsWith("LicenseException: LICENSE_READER_EXCEPTION The licence file ", site.Site.ShareConnectionWithAnotherSession());
            }
        }

        [Fact]
        public void VolumesAreCreatedChangedAndDeletedButNotTheOneHoldingTheDocuments()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.Equal("1 DEFAULT False; 2 Archive True | 1 DEFAULT False", site.Site.ManageVolumes("Archive"));
                Assert.StartsWith("error: ", site.Site.DeleteDefaultVolume());
            }
        }

        [Fact]
        public void PasswordChangeNeedsTheOldPasswordAndTwoEqualNewOnes()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.Equal("error: PASSWORD_DO_NOT_MATCH_ERROR", site.Site.ChangePassword("admin", WebAccessSite<SiteDomain>.Password, "n3w-Pw", "other"));
                Assert.StartsWith("error: ", site.Site.ChangePassword("admin", "wrong", "n3w-Pw", "n3w-Pw"));
                Assert.Equal("True", site.Site.ChangePassword("admin", WebAccessSite<SiteDomain>.Password, "n3w-Pw", "n3w-Pw"));
                Assert.Equal("True", site.Site.ChangePassword("admin", "n3w-Pw", "again-Pw", "again-Pw"));
            }
        }

        [Fact]
        public void SupportInformationNamesTheServerAndTheWebApp()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.StartsWith("|11.0.0.0|Web Access ", site.Site.SupportInformation());
            }
        }

        [Fact]
        public void SigningOutThroughTheServiceEndsTheConnection()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.Equal("signed out", site.Site.SignOutThroughService());
            }
        }

        [Fact]
        public void BreadcrumbsLeadFromTheRootToTheFolder()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                string crumbs = site.Site.Breadcrumbs(@"Cases\2024");

                Assert.Matches(@"^1 Repo True Assets/images/icons/\S+; \d+ \\Cases True Assets/images/icons/\S+; \d+ \\Cases\\2024 True Assets/images/icons/\S+$", crumbs);

                // an enforced call reads the entries again instead of taking the path cached above
                site.Site.RenameFolder("Cases", "Files");
                Assert.Matches(@"^1 Repo True \S+; \d+ \\Files True \S+; \d+ \\Files\\2024 True \S+$", site.Site.Breadcrumbs(@"Files\2024", true));
            }
        }

        [Fact]
        public void CustomActionAnswersWithTheSignedInUserAndItsArguments()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);

                Assert.Equal("You are currently logged into Repo as admin.\nYou have provided the following arguments:\n\ncase:42",
                    site.Site.PerformCustomAction("sample", "case", "42"));
            }
        }

        [Fact]
        public void ElectronicFileExportIsDownloadedThroughThePrintableListingsPageUnderTheDocumentsName()
        {
            using (var site = new WebAccessSite<SiteDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<SiteDomain>.Password);
                int id = site.Site.AddDocument("Figures", "text/csv", "csv", "a,b\n1,2");

                Assert.Equal("text/csv|attachment; filename=\"Figures.csv\"|a,b\n1,2", site.Site.ExportElectronicFileAndDownloadItsListingPage(id));
            }
        }
    }
}
