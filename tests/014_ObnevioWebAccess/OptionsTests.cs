using System;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common.UtilControls;
using Xunit;

namespace Obnevio.Tests.Options
{
    /// <summary>The options page (Options.aspx) as a request of a browser session that begins behind the licence check.</summary>
    [Collection("Web app session")]
    public class OptionsTests
    {
        private const string Repo = WebAccessSite<OptionsDomain>.Repository;

        [Fact]
        public void TheOptionsPageHandsTheBrowserTheUsersSettingsTemplatesAndVolumes()
        {
            using (var site = new WebAccessSite<OptionsDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<OptionsDomain>.Password);
                site.Site.AddTemplate("Invoice");
                string page = site.Site.Options();
                Assert.StartsWith("Repo | ", page);
                Assert.Contains("\"repository\":\"Repo\"", page);
                Assert.Contains("\"Invoice\"", page);
                Assert.Contains("DEFAULT", page);
                // signed out, the page sends the browser to sign in and back
                site.Site.SignOut();
                Assert.Equal("302 /Login.aspx?destURL=Options.aspx%3frepo%3dRepo", site.Site.Options());
            }
        }

        [Fact]
        public void ALinkEndingInAParameterWithoutAValueOpensTheOptionsPage()
        {
            using (var site = new WebAccessSite<OptionsDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<OptionsDomain>.Password);
                Assert.StartsWith("Repo | ", site.Site.Options("&general"));
            }
        }

        [Fact]
        public void AnImportProfileRenamedToAnotherProfilesNameIsRefusedAndKept()
        {
            using (var site = new WebAccessSite<OptionsDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<OptionsDomain>.Password);
                Assert.Equal("500 PROFILE_NAME_ALREADY_EXISTS | Invoices, Letters", site.Site.RenameImportProfile("Letters", "Invoices"));
            }
        }

        [Fact]
        public void ResettingTheSettingsClearsThemAndKeepsTheUsersQuickBars()
        {
            using (var site = new WebAccessSite<OptionsDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<OptionsDomain>.Password);
                Assert.Equal("200 AutoRefresh false WaitToUpdate false | stored: AutoRefresh  WaitToUpdate No QuickBars <QuickBars><QuickBarItem /></QuickBars>", site.Site.ResetSettings());
                // "don't ask again" (MarkAsDoNotAsk) hides the dialog in the settings the browser reads
                Assert.Equal("true false", site.Site.DoNotAskAgain("ConfirmAnnotDelete", "ConfirmAnnDelete"));
            }
        }
    }

    public sealed class OptionsDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<OptionsDomain>.Repository;

        public void AddTemplate(string name)
        {
            Template.Create(new TemplateInfo { Name = name }, false, Repository(Repo).Session);
        }

        /// <summary>
        /// The user's import profiles Letters and Invoices are saved through
        /// /svc/UserSettingsService.ashx/SaveImportProfile, then the first is renamed to the given
        /// name (EditImportProfile): "edit's status and error | the profiles' names (GetImportProfiles)".
        /// </summary>
        public string RenameImportProfile(string name, string newName)
        {
            Func<string, string> profile = n => "{\"name\":\"" + n + "\",\"templateId\":0,\"volumeId\":1,\"docName\":\"\",\"docPath\":\"\\\\\",\"type\":1,\"filenameTokens\":[],\"filenameDelimiter\":\"\"}";
            PostJson("UserSettingsService", "SaveImportProfile", "{\"repoName\":\"" + Repo + "\",\"profile\":" + profile("Letters") + "}");
            PostJson("UserSettingsService", "SaveImportProfile", "{\"repoName\":\"" + Repo + "\",\"profile\":" + profile("Invoices") + "}");
            string edit = PostJson("UserSettingsService", "EditImportProfile", "{\"repoName\":\"" + Repo + "\",\"profile\":" + profile(name) + ",\"newProfile\":" + profile(newName) + "}");
            string list = PostJson("UserSettingsService", "GetImportProfiles", "{\"repoName\":\"" + Repo + "\"}");
            return edit.Split(' ')[0] + " " + System.Text.RegularExpressions.Regex.Match(edit, "\"Message\":\"([^\"]*)\"").Groups[1].Value
                + " | " + string.Join(", ", System.Text.RegularExpressions.Regex.Matches(list, "\"name\":\"([^\"]*)\"").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// AutoRefresh and the user's own quick bars are saved (SaveUserSettings), then the settings
        /// are reset (ResetUserSettings): "status and the settings it answers | what the repository keeps".
        /// </summary>
        public string ResetSettings()
        {
            PostJson("UserSettingsService", "SaveUserSettings", "{\"repoName\":\"" + Repo + "\",\"obj\":{\"AutoRefresh\":true,\"[WebAccess]QuickBars\":\"<QuickBars><QuickBarItem /></QuickBars>\"}}");
            string reset = PostJson("UserSettingsService", "ResetUserSettings", "{\"repoName\":\"" + Repo + "\"}");
            var stored = new Obnevio.WebAccess.Common.UserSettings.WAUserSettings(Repository(Repo));
            Func<string, string> answered = name => System.Text.RegularExpressions.Regex.Match(reset, "\\\\?\"" + name + "\\\\?\":(\\w+)").Groups[1].Value;
            return reset.Split(' ')[0] + " AutoRefresh " + answered("AutoRefresh") + " WaitToUpdate " + answered("WaitToUpdate")
                + " | stored: AutoRefresh " + stored["[SETTINGS]AutoRefresh"] + " WaitToUpdate " + stored["[SETTINGS]WaitToUpdate"] + " QuickBars " + stored["[WEBACCESS]QuickBars"];
        }

        /// <summary>MarkAsDoNotAsk for the dialog's key, then GetClientUserSettings: "mark's answer, the dialog's setting".</summary>
        public string DoNotAskAgain(string key, string setting)
        {
            string marked = PostJson("UserSettingsService", "MarkAsDoNotAsk", "{\"repoName\":\"" + Repo + "\",\"confirmType\":\"\",\"userAttributeKey\":\"" + key + "\"}");
            string settings = PostJson("UserSettingsService", "GetClientUserSettings", "{\"repoName\":\"" + Repo + "\"}");
            return System.Text.RegularExpressions.Regex.Match(marked, "\"d\":(\\w+)").Groups[1].Value + " "
                + System.Text.RegularExpressions.Regex.Match(settings, "\\\\?\"" + setting + "\\\\?\":(\\w+)").Groups[1].Value;
        }

        /// <summary>Options.aspx?repo=Repo (then the rest of the query given): "display name | context | templates | volumes | user settings", or "status location" when it redirects.</summary>
        public string Options(string more = "")
        {
            var page = new OptionsMarkup();
            System.Web.HttpResponse response = null;
            string result = Run(page, "/Options.aspx", "repo=" + Repo + more, () =>
            {
                response = System.Web.HttpContext.Current.Response;
                return page.RepositoryDisplayName + " | " + page.ContextJson + " | " + page.TemplateListJson + " | " + page.VolumeListJson + " | " + page.UserSettingsJson;
            });
            return response != null && response.StatusCode == 302 ? "302 " + response.RedirectLocation : result;
        }

        /// <summary>The page with the controls its markup declares.</summary>
        private sealed class OptionsMarkup : Obnevio.WebAccess.Options
        {
            public OptionsMarkup()
            {
                CssIncluder = new CssIncluder();
                FontCss = new FontCss();
                ScriptIncluderPreReqs = new ScriptIncluder();
                ScriptIncluderOptions = new ScriptIncluder();
                ScriptIncluderDialogs = new ScriptIncluder();
            }

            /// <summary>The anonymous user that the web server's authentication gives a request.</summary>
            protected override void OnInit(EventArgs e)
            {
                Context.User = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), new string[0]);
                base.OnInit(e);
            }
        }
    }
}
