using System.IO;
using System.Linq;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// What a browser gets from the served web app before anyone can sign in (the licence always
    /// refuses): the login page, the redirects of pages that need a session, the scripts' string
    /// table and the request verification token of the JSON services.
    /// </summary>
    public class SiteHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public SiteHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void StartPageOnTheSitesRootIsTheWebApp()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("");

            Assert.Equal(302, reply.Status);
            Assert.EndsWith("/Login.aspx?destURL=Index.aspx", reply.Location);
        }

        [Fact]
        public void SiteStartsItsHelperProgramWithItsTempFolderBesideTheSite()
        {
            string logs = Path.Combine(Path.GetDirectoryName(m_site.SiteFolder), "tempDirectory", "Logs");
            bool started = false;
            for (int i = 0; i < 120 && !started; i++, System.Threading.Thread.Sleep(500))
            {
                started = Directory.GetDirectories("/proc").Select(p => Path.Combine(p, "cmdline")).Any(f =>
                {
                    try { string command = File.ReadAllText(f).Replace('\0', ' '); return command.Contains("WebAccessHelper.exe") && command.Contains("-logdir " + logs + " "); }
                    catch (IOException) { return false; }
                });
            }

            Assert.True(started);
            Assert.False(Directory.Exists(Path.Combine(m_site.SiteFolder, "..\\tempDirectory")));
        }

        [Fact]
        public void SignOutHandlerEndsTheBrowsersSession()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();
            browser.Get("Index.aspx");

            ServedWebAccessSite.Reply reply = browser.Get("WaFederatedLogoutHandler.ashx");

            Assert.Equal(200, reply.Status);
            Assert.Contains("ASP.NET_SessionId=;", reply.Headers["Set-Cookie"]);
        }

        [Fact]
        public void WithoutSingleSignOnTheDirectorySignInPageRefusesABrowserNotSignedIn()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("LFDS/Login.aspx?repo=Repo");

            Assert.Equal(401, reply.Status);
            Assert.Null(reply.Location);
        }

        [Fact]
        public void ConfigurationPageWritesTheSettingsAndTheUserIntoItsScript()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("Configuration.aspx");

            Assert.Equal(200, reply.Status);
            Assert.Contains("var configuration = {\"CachePath\":", reply.Body);
            Assert.Contains("\"RepositoryName\":\"Repo\"", reply.Body);
            Assert.Contains("var currentUser = \"\";", reply.Body);
        }

        [Fact]
        public void TrusteeIconsAndStickyNotesAnswerWithTheirImageAlone()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply group = browser.Get("TrusteeIcon.aspx?trusteeType=2&isUser=false");
            ServedWebAccessSite.Reply sticky = browser.Get("Helper/StickyNoteImage.aspx?color=FF0000");

            Assert.Equal(200, group.Status);
            Assert.StartsWith("GIF89a", group.Body);
            Assert.DoesNotContain("<html", group.Body);
            Assert.Equal(200, sticky.Status);
            Assert.StartsWith("GIF8", sticky.Body);
            Assert.DoesNotContain("<html", sticky.Body);
            Assert.True(File.Exists(Path.Combine(m_site.SiteFolder, "assets", "images", "stickies", "FF0000.png")));
        }

        [Fact]
        public void MapsProxyAnswersThatItIsDisabled()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("Maps/proxy.ashx");

            Assert.Equal(400, reply.Status);
            Assert.Equal("{\"error\": {\"code\": 400,\"message\":\"Proxy Disabled.\"}}", reply.Body);
        }

        [Fact]
        public void LoginPageChecksTheLicenceAndShowsItsRefusal()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("Login.aspx");

            Assert.Equal(200, reply.Status);
            Assert.Contains("INVALID_LICENSE_MSG_2", reply.Body);
            Assert.DoesNotContain("LoginController", reply.Body);
        }

        [Fact]
        public void PagesThatNeedASignedInSessionSendTheBrowserToTheLoginPage()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply index = browser.Get("Index.aspx");
            ServedWebAccessSite.Reply download = browser.Get("DownloadEdoc.ashx?db=Repo&id=1");

            Assert.Equal(302, index.Status);
            Assert.EndsWith("/Login.aspx?destURL=Index.aspx", index.Location);
            Assert.Equal(302, download.Status);
            Assert.EndsWith("/Login.aspx?destURL=DownloadEdoc.ashx%3fdb%3dRepo%26id%3d1", download.Location);
        }

        [Fact]
        public void StringTableScriptIsNotSentAgainWhileItsETagMatches()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply first = browser.Get("JavascriptStrings.ashx?lang=en");
            ServedWebAccessSite.Reply again = browser.Get("JavascriptStrings.ashx?lang=en", "If-None-Match", first.Headers["ETag"]);

            Assert.Equal(200, first.Status);
            Assert.StartsWith("\r\nwaWindow.stringCollection = {", first.Body);
            Assert.Equal(304, again.Status);
            Assert.Equal("", again.Body);
        }

        [Fact]
        public void JsonServiceRefusesASessionsCallWithoutItsRequestVerificationToken()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();
            browser.Get("Index.aspx");

            ServedWebAccessSite.Reply without = browser.PostJson("svc/ListingsServiceW.ashx/FTC_SetMaxFolder", "{\"maxFolderSize\":10}");
            ServedWebAccessSite.Reply with = browser.PostJson("svc/ListingsServiceW.ashx/FTC_SetMaxFolder", "{\"maxFolderSize\":10}", "X-XSRF-TOKEN", browser.XsrfToken);

            Assert.Equal(500, without.Status);
            Assert.Contains("[1779]", without.Body);
            Assert.Equal(200, with.Status);
            Assert.StartsWith("{\"d\":true}", with.Body);
        }

        [Fact]
        public void SignInRefusesAWrongPasswordAndEndsTheRightOneInTheLicenceRefusal()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply wrong = browser.PostJson("svc/RepositoryService.ashx/Login", "{\"repoName\":\"Repo\",\"username\":\"admin\",\"password\":\"wrong\"}");
            ServedWebAccessSite.Reply right = browser.PostJson("svc/RepositoryService.ashx/Login", "{\"repoName\":\"Repo\",\"username\":\"admin\",\"password\":\"" + ServedWebAccessSite.Password + "\"}");
            ServedWebAccessSite.Reply index = browser.Get("Index.aspx");

            Assert.Equal(200, wrong.Status);
            Assert.Contains("\"LoggedIn\":false", wrong.Body);
            Assert.Equal(500, right.Status);
            Assert.Contains("LICENSE_READER_EXCEPTION", right.Body);
            Assert.Equal(302, index.Status);
        }

        [Fact]
        public void DownloadPagesRefuseABrowserThatIsNotSignedIn()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply file = browser.Get("ElectronicFile.aspx?repo=Repo&docID=5");
            ServedWebAccessSite.Reply listing = browser.Get("PrintableListings.aspx?r=Repo&t=CSV&token=" + System.Guid.NewGuid());
            ServedWebAccessSite.Reply configuration = browser.Get("CustomConfiguration.ashx?repo=Repo");

            Assert.Equal(302, file.Status);
            Assert.Contains("/Login.aspx?destURL=ElectronicFile.aspx", file.Location);
            Assert.Equal(500, listing.Status);
            Assert.Contains("INVALID_CONNECTION", listing.Body);
            Assert.Equal(500, configuration.Status);
            Assert.Contains("INVALID_CONNECTION", configuration.Body);
        }

        [Fact]
        public void SupportInformationNeedsASignedInRepository()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();
            browser.Get("Index.aspx");

            ServedWebAccessSite.Reply reply = browser.PostJson("svc/SupportSiteService.ashx/GetSupportInformation", "{}", "X-XSRF-TOKEN", browser.XsrfToken);

            Assert.Equal(500, reply.Status);
            Assert.DoesNotContain("no session state", reply.Body);
        }

        [Fact]
        public void ServicesOfASignedInRepositoryRefuseABrowserThatIsNotSignedIn()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();
            browser.Get("Index.aspx");

            ServedWebAccessSite.Reply action = browser.PostJson("CustomActionsWebService.asmx/PerformCustomAction", "{\"actionID\":\"sample\",\"args\":{\"case\":\"42\"}}", "X-XSRF-TOKEN", browser.XsrfToken);
            ServedWebAccessSite.Reply crumbs = browser.PostJson("svc/BreadCrumbService.ashx/GetPathNodesToRoot", "{\"repoName\":\"Repo\",\"entryId\":1}", "X-XSRF-TOKEN", browser.XsrfToken);
            // these two keep changes in the session, which they are given
            ServedWebAccessSite.Reply ocr = browser.PostJson("svc/TextExtractService.ashx/StartOcrJob", "{\"entryIds\":\"1\",\"repoName\":\"Repo\"}", "X-XSRF-TOKEN", browser.XsrfToken);
            ServedWebAccessSite.Reply annotation = browser.PostJson("svc/AnnotationsService.ashx/SaveAnnotationProperties",
                "{\"repoName\":\"Repo\",\"documentId\":1,\"pageIds\":\"3\",\"annotationIds\":\"1\",\"changes\":{\"Comment\":\"Void\"}}", "X-XSRF-TOKEN", browser.XsrfToken);

            Assert.Equal(500, action.Status);
            Assert.Contains("INVALID_CONNECTION", action.Body);
            Assert.Equal(500, crumbs.Status);
            Assert.Contains("INVALID_CONNECTION", crumbs.Body);
            Assert.Contains("INVALID_CONNECTION", ocr.Body);
            Assert.Contains("INVALID_CONNECTION", annotation.Body);
            // the clipboard, check-out and rename services read the session as well, and answer alike
            foreach (string call in new[] { "ClipboardService.ashx/GetClipboardStatus", "CICOService.ashx/CheckoutDocument", "DocumentService.ashx/RenameEntry" })
            {
                Assert.Contains("INVALID_CONNECTION", browser.PostJson("svc/" + call, "{\"repoName\":\"Repo\",\"documentId\":1,\"comment\":\"\",\"entryId\":1,\"newname\":\"x\"}", "X-XSRF-TOKEN", browser.XsrfToken).Body);
            }
        }

        [Fact]
        public void AgentCheckingForUpdatesIsOfferedTheSitesAgentInstaller()
        {
            string webtools = Path.Combine(m_site.SiteFolder, "Webtools");
            Directory.CreateDirectory(webtools);
            File.WriteAllText(Path.Combine(webtools, "WebtoolsBuildNum.txt"), "11.0.2301.7\n");
            File.WriteAllBytes(Path.Combine(webtools, "LfWebtools.exe"), new byte[1234]);

            ServedWebAccessSite.Reply reply = m_site.NewBrowser().PostJson("svc/WebtoolsAgentService.ashx/GetAvailableExtensions", "{\"webtoolsAgentVersion\":\"11.0.2201.1\"}");

            Assert.Equal(200, reply.Status);
            Assert.Contains("{\"Win64\":{\"ProductVersion\":\"11.0.2301.7\",\"InstallerLocation\":\"Webtools/LfWebtools.exe\",\"InstallerSize\":\"1234\"}}", reply.Body);
        }

        [Fact]
        public void OpenSearchDescriptionNamesTheRepositoryAndItsQuickSearchAddress()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("OpenSearch.aspx?db=Repo&path=http://example.org/site/Index.aspx");

            Assert.Equal(200, reply.Status);
            Assert.StartsWith("text/xml", reply.Headers["Content-Type"]);
            Assert.Contains("<ShortName>Obnevio: Repo</ShortName>", reply.Body);
            Assert.Contains("template=\"http://example.org/site/Index.aspx?db=Repo&amp;i={searchTerms}#quicksearch={searchTerms};view=search\"", reply.Body);
        }

        [Fact]
        public void SearchProviderOffersTheRepositorysRssFeedAndQuickSearchAsADownload()
        {
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Get("SearchProvider.aspx?db=Repo");

            Assert.Equal(200, reply.Status);
            Assert.Equal("attachment; filename=my.osdx", reply.Headers["Content-Disposition"]);
            Assert.Contains("/OpenSearchRSS.aspx?db=Repo&amp;form_keyword={searchTerms}&amp;start={startIndex}&amp;cnt={count}\"", reply.Body);
            Assert.Contains("/Index.aspx?db=Repo#quicksearch={searchTerms};view=search\"", reply.Body);
        }

        [Fact]
        public void OpeningAFolderByPathSendsABrowserThatIsNotSignedInToTheLoginPageWithThePathAndNeedsAPath()
        {
            ServedWebAccessSite.Browser browser = m_site.NewBrowser();

            ServedWebAccessSite.Reply withPath = browser.Get("ViewOrCreateFolder.aspx?repo=Repo&path=Cases%5C2024");
            ServedWebAccessSite.Reply withoutPath = browser.Get("ViewOrCreateFolder.aspx?repo=Repo");

            Assert.Equal(302, withPath.Status);
            Assert.EndsWith("/Login.aspx?destURL=ViewOrCreateFolder.aspx%3frepo%3dRepo%26path%3dCases%255C2024", withPath.Location);
            Assert.Equal(200, withoutPath.Status);
            Assert.Contains("The path must be specified in the url", withoutPath.Body);
            Assert.DoesNotContain("location.replace", withoutPath.Body);
        }
    }
}
