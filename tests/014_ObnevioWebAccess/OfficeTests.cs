using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Office
{
    /// <summary>The Office add-in service's operations, called as ASP.NET calls them for a signed-in session.</summary>
    [Collection("Web app session")]
    public class OfficeServiceTests
    {
        private static WebAccessSite<OfficeDomain> Site(string repositoryAttributes = "")
        {
            var site = new WebAccessSite<OfficeDomain>(repositoryAttributes);
            site.Site.SignInBehindLicence(WebAccessSite<OfficeDomain>.Repository, "admin", WebAccessSite<OfficeDomain>.Password);
            site.Site.UseSite(site.Install);
            site.Site.Seed();
            return site;
        }

        [Fact]
        public void AFolderIsListed()
        {
            using (var site = Site())
            {
                Assert.Equal("\\Office\\Plan (document)", site.Site.ListOffice());
            }
        }

        [Fact]
        public void AWorkbookIsSavedAsANewDocument()
        {
            using (var site = Site())
            {
                Assert.Equal("\\Office\\Budget .xlsx \"figures\"", site.Site.SaveAsNewDocument("Budget", "xlsx", "figures"));
                Assert.Equal("\\Office\\Budget (document), \\Office\\Plan (document)", site.Site.ListOffice());
            }
        }

        [Fact]
        public void ADocumentIsCheckedOutAndIn()
        {
            using (var site = Site())
            {
                Assert.Equal("out: True, after check-in: False, comment: checked", site.Site.CheckOutAndIn());
            }
        }

        [Fact]
        public void ADocumentIsSavedAsANewVersion()
        {
            using (var site = Site())
            {
                Assert.Equal("1:first, 2:second \"plan v2\"", site.Site.SaveAsNewVersion());
            }
        }

        [Fact]
        public void AFieldValueIsSavedAndClearedAsTheAddInSendsIt()
        {
            using (var site = Site())
            {
                Assert.Equal("Invoice Customer=Acme, Invoice Customer=", site.Site.SetAndClearFieldValue());
            }
        }

        [Fact]
        public void ARepositoryDocumentIsExportedByPath()
        {
            using (var site = Site())
            {
                Assert.Equal("Plan .txt 7 \"plan v1\"", site.Site.ExportByPath("\\Office\\Plan"));
            }
        }

        [Fact]
        public void SigningInOnASharedSessionEndsAtTheLicenceCheck()
        {
            using (var site = Site("AllowConnectionSharing=\"true\""))
            {
                Assert.StartsWith("failed: LICENSE_READER_EXCEPTION The licence file ", site.Site.AuthenticateOnSharedSession());
            }
        }
    }
}
