using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Imaging
{
    /// <summary>What the served web app's viewer addresses show a browser or WOPI client that has no signed-in session.</summary>
    public class ViewerHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public ViewerHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void ThumbnailWithoutASessionIsTheErrorPictureTheTileHandlerFailsAndTheWopiHostRefusesAnUnsignedRequest()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply thumbnail = browser.Get("Thumbnail.aspx?repoName=Repo&documentId=1&pageNum=1&versionNum=0");
            ServedWebAccessSite.Reply tile = browser.Get("TileData.aspx?repoName=Repo&documentId=1&pageNum=1&versionNum=0&pageId=3&x=0&y=0&scale=100&ro=0&time=1&n=1");
            ServedWebAccessSite.Reply wopi = browser.Get("wopi/files/r_Repo_1_0?access_token=none");

            Assert.Equal(200, thumbnail.Status);
            Assert.Equal("image/png", thumbnail.Headers["Content-Type"]);
            // The viewer's tile address reaches the tile handler, which answers its failure (no session) with an empty 500.
            Assert.Equal("500 ", tile.Status + " " + tile.Body);
            // No time stamp or proof from a WOPI client: the handler fails the request before anything else.
            Assert.Equal(500, wopi.Status);
        }
    }
}
