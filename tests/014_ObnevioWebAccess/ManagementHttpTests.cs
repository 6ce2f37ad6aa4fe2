using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Management
{
    /// <summary>
    /// The management page and its JSON service as the served web app answers a browser that could
    /// not sign in (the licence always refuses).
    /// </summary>
    public class ManagementHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public ManagementHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void TheManagementPageAndServiceNeedASignedInSession()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply page = browser.Get("Management.aspx?repo=Repo");
            ServedWebAccessSite.Reply groups = browser.PostJson("svc/MetadataManagementService.ashx/GetGroupList", "{\"repoName\":\"Repo\"}", "X-XSRF-TOKEN", browser.XsrfToken);

            Assert.Equal(302, page.Status);
            Assert.EndsWith("/Login.aspx?destURL=Management.aspx%3frepo%3dRepo", page.Location);
            Assert.Equal(500, groups.Status);
            Assert.StartsWith("{\"Message\":\"INVALID_CONNECTION\"", groups.Body);
        }
    }
}
