using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Imaging
{
    [Collection("Web app session")]
    public class ImagingTests
    {
        private const string Repo = WebAccessSite<ImagingDomain>.Repository;

        private static WebAccessSite<ImagingDomain> SignedInSite()
        {
            var site = new WebAccessSite<ImagingDomain>();
            site.Site.UseTempFolder(site.Install);
            site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<ImagingDomain>.Password);
            return site;
        }

        [Fact]
        public void PageThumbnailIsThePageImageScaledIntoTheThumbnailBox()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                Assert.Equal("200 image/png 77x100", site.Site.Get("Obnevio.WebAccess.Common.Imaging.ThumbnailImageHandler",
                    "Thumbnail.aspx?repoName=" + Repo + "&documentId=" + doc + "&pageNum=2&versionNum=0"));
            }
        }

        [Fact]
        public void ThumbnailOfAPageTheDocumentDoesNotHaveIsTheErrorPicture()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                // The handler answers with its 100 by 120 "general error" picture, not an exception.
                Assert.Equal("200 image/png 100x120", site.Site.Get("Obnevio.WebAccess.Common.Imaging.ThumbnailImageHandler",
                    "Thumbnail.aspx?repoName=" + Repo + "&documentId=" + doc + "&pageNum=3&versionNum=0"));
            }
        }
    }
}
