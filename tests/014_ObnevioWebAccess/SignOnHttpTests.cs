using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// The served web app whose settings turn single sign-on through the directory server on,
    /// with the licence/directory stand-in as that server.
    /// </summary>
    public sealed class SignOnSite : ServedWebAccessSite
    {
        public LicenseServerFixture Directory { get; }

        public SignOnSite() : this(new LicenseServerFixture())
        {
        }

        private SignOnSite(LicenseServerFixture directory) : base(url =>
            "<WebAccessConfiguration WABaseUrl=\"" + url + "\"><LoggingOptions><LogLevel>5</LogLevel><TraceLogLevel>5</TraceLogLevel><EventLogLevel>1</EventLogLevel></LoggingOptions><HttpsSettings Redirect=\"false\" />" +
            "<LFDSSettings Enabled=\"true\" IssuerUrl=\"http://" + directory.Address + "/\" UseSSO=\"true\" />" +
            "<Repositories><Repository Name=\"Repo\" Server=\"localhost\" Default=\"true\" /></Repositories></WebAccessConfiguration>")
        {
            Directory = directory;
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Dispose();
        }
    }

    public class SignOnHttpTests : IClassFixture<SignOnSite>
    {
        private readonly SignOnSite m_site;

        public SignOnHttpTests(SignOnSite site)
        {
            m_site = site;
        }

        /// <summary>The hidden fields of a page's form, as the browser posts them.</summary>
        private static string FormOf(string page)
        {
            return string.Join("&", Regex.Matches(page, "name=\"([^\"]*)\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => m.Groups[1].Value + "=" + Uri.EscapeDataString(WebUtility.HtmlDecode(m.Groups[2].Value))));
        }

        [Fact]
        public void BrowserSignsInAtTheDirectoryServerAndComesBackToTheWebAppsLicenceCheck()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();
            const string form = "application/x-www-form-urlencoded";

            ServedWebAccessSite.Reply sent = browser.Get("LFDS/Login.aspx?repo=Repo");
            ServedWebAccessSite.Reply answer = browser.Send(sent.Location, form, "username=jsmith&password=smith-pass");
            ServedWebAccessSite.Reply back = browser.Send(Regex.Match(answer.Body, "action=\"([^\"]*)\"").Groups[1].Value, form, FormOf(answer.Body));
            ServedWebAccessSite.Reply signedIn = browser.Get(back.Location.TrimStart('/'));
            ServedWebAccessSite.Reply browse = browser.Get(signedIn.Location.TrimStart('/'));

            Assert.Equal(302, sent.Status);
            Assert.StartsWith("http://" + m_site.Directory.Address + "/?wa=wsignin1.0&wtrealm=" + Uri.EscapeDataString(m_site.Url) + "&wctx=", sent.Location);
            Assert.Equal(302, back.Status);
            Assert.Equal("/LFDS/Login.aspx?repo=Repo", back.Location);
            Assert.Equal(302, signedIn.Status);
            Assert.Equal("/Browse.aspx?repo=Repo", signedIn.Location);
            Assert.Equal(200, browse.Status);
            Assert.Contains("INVALID_LICENSE_MSG_2", browse.Body);
        }

        [Fact]
        public void ScriptsRequestRefusedForWantOfASignInIsToldWhereToSignInInsteadOfRedirected()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("LFDS/Login.aspx?repo=Repo", "X-Requested-With", "XMLHttpRequest");

            Assert.Equal(200, reply.Status);
            Assert.Null(reply.Location);
            Assert.Contains("\"SessionExpired\": true", reply.Body);
            Assert.Contains("\"RedirectUrl\": \"http://" + m_site.Directory.Address + "/?wa=wsignin1.0&wtrealm=", reply.Body);
        }
    }
}
