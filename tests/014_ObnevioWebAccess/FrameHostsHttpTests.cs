using System.Net;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// The web app with a list of hosts that may show it in a frame (appSettings AllowedIFrameHosts):
    /// other pages that frame it are refused by the browser (X-Frame-Options).
    /// </summary>
    [Collection("Web app session")]
    public class FrameHostsHttpTests
    {
        [Fact]
        public void OnlyTheListedHostsMayFrameThePages()
        {
            using (var site = new HostedWebAccessSite(config => config.Replace("key=\"AllowedIFrameHosts\" value=\"\"", "key=\"AllowedIFrameHosts\" value=\"portal.example.com\"")))
            {
                // a page of the listed host, and a page that asks the browser to send no referrer
                WebHeaderCollection listed = Get(site, "http://portal.example.com/intranet.html");
                WebHeaderCollection unnamed = Get(site, null);

                Assert.Null(listed["X-Frame-Options"]);
                Assert.Equal("SAMEORIGIN", unnamed["X-Frame-Options"]);
            }
        }

        private static WebHeaderCollection Get(HostedWebAccessSite site, string referrer)
        {
            var request = (HttpWebRequest)WebRequest.Create(site.Url + "Login.aspx");
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            request.Referer = referrer;
            using (var response = (HttpWebResponse)request.GetResponse())
                return response.Headers;
        }
    }
}
