using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Resources;
using Xunit;

namespace Obnevio.Tests.Security
{
    [Collection("Web app session")]
    public class SecurityTests
    {
        /// <summary>
        /// Adds a repository user with an open repository session to the store (as a sign-in of
        /// that user elsewhere leaves it); returns its SID and the session's connection string.
        /// </summary>
        private static Tuple<string, string> AddUserWithSession(WebAccessSite<SecurityDomain> site, string name, int featureRights = 0, int privileges = 0, string groupName = null)
        {
            string path = Path.Combine(site.Store, WebAccessSite<SecurityDomain>.Repository, "repository.json");
            JObject data = JObject.Parse(File.ReadAllText(path));
            int id = (int)data["NextAccountId"];
            data["NextAccountId"] = id + 1;
            string sid = "S-1-9-1-" + id;
            ((JArray)data["Accounts"]).Add(new JObject { ["Id"] = id, ["Name"] = name, ["Sid"] = sid, ["IsUser"] = true, ["FeatureRights"] = featureRights, ["Privileges"] = privileges });
            if (groupName != null)
            {
                data["NextAccountId"] = id + 2;
                ((JArray)data["Accounts"]).Add(new JObject { ["Id"] = id + 1, ["Name"] = groupName, ["Sid"] = "S-1-9-1-" + (id + 1), ["IsUser"] = false, ["Members"] = new JArray(sid) });
            }
            string token = Guid.NewGuid().ToString("N");
            ((JObject)data["Sessions"])[token] = new JObject { ["Token"] = token, ["UserSid"] = sid, ["UserName"] = name, ["Created"] = DateTime.UtcNow, ["LastUsed"] = DateTime.UtcNow };
            File.WriteAllText(path, data.ToString());
            return Tuple.Create(sid, "Repository=" + WebAccessSite<SecurityDomain>.Repository + ";Server=localhost;Session=" + token);
        }

        private static WebAccessSite<SecurityDomain> SignedInSite()
        {
            var site = new WebAccessSite<SecurityDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<SecurityDomain>.Repository, "admin", WebAccessSite<SecurityDomain>.Password);
            return site;
        }

        [Fact]
        public void AllowedAndDeniedRightsOfATrusteeAreSavedAndTakeEffectForThatUser()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                int sub = site.Site.CreateFolder(shared, "Sub");
                var jo = AddUserWithSession(site, "jo");

                Assert.Equal("\\Shared read=True write=True inherit=True | admin ThisEntryAndSubEntries \\ +" + All + " -", site.Site.ReadRights(shared));

                Assert.Equal("saved", site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryAndSubEntries, "Brs,Rea,CrD", "Del"));

                Assert.Equal("\\Shared read=True write=True inherit=True | admin ThisEntryAndSubEntries \\ +" + All + " -; jo ThisEntryAndSubEntries own +Brs,Rea,CrD -Del",
                    site.Site.ReadRights(shared));
                // The sub folder inherits the rule from \Shared.
                Assert.Contains("jo ThisEntryAndSubEntries \\Shared +Brs,Rea,CrD -Del", site.Site.ReadRights(sub));

                site.Site.SwitchUser(jo.Item2);
                Assert.Equal("Brs,Rea,CrD", site.Site.MyRights(shared));
                Assert.Equal("Brs,Rea,CrD", site.Site.MyRights(sub));
            }
        }

        [Fact]
        public void ChangingRightsNeedsTheRightToChangeSecurityAndReadingThemTheRightToReadIt()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                int other = site.Site.CreateFolder(1, "Other");
                var jo = AddUserWithSession(site, "jo");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea,RAc", "");
                site.Site.ChangeRights(other, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs", "");

                site.Site.SwitchUser(jo.Item2);
                Assert.StartsWith("\\Shared read=True write=False", site.Site.ReadRights(shared));
                Assert.Equal("AccessDeniedException: Access denied to entry " + shared + ".", site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea,RAc,WAc", ""));
                Assert.Equal("AccessDeniedException: Access denied to entry " + other + ".", site.Site.ReadRights(other));
                Assert.Equal("Brs,Rea,RAc", site.Site.MyRights(shared));
            }
        }

        [Fact]
        public void TheScopeOfARuleDecidesWhichEntriesItReachesAndAnEntryCanStopInheriting()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                int sub = site.Site.CreateFolder(shared, "Sub");
                int subsub = site.Site.CreateFolder(sub, "Deeper");
                var jo = AddUserWithSession(site, "jo");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs", "");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.SubEntriesOnly, "Brs,Rea", "");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.SubFoldersAndSubfiles, "WMe", "");
                Assert.Equal("saved", site.Site.SetInherit(subsub, false));
                Assert.Contains("inherit=False", site.Site.ReadRights(subsub));

                site.Site.SwitchUser(jo.Item2);
                Assert.Equal("Brs", site.Site.MyRights(shared));
                Assert.Equal("Brs,Rea,WMe", site.Site.MyRights(sub));
                // nothing reaches the folder that stopped inheriting, so jo cannot even see it
                Assert.Equal("ObjectNotFoundException: Entry " + subsub + " not found.", site.Site.MyRights(subsub));
            }
        }

        [Fact]
        public void TheAccessTokenReportListsATrusteesGroupsFeatureRightsAndPrivilegesAsItsOwnSessionSeesThem()
        {
            using (var site = SignedInSite())
            {
                // feature rights Print and Export, the privilege to manage tags
                var ann = AddUserWithSession(site, "ann", 32 | 64, 256, "Sales");
                string expected = "groups=Everyone,Sales; features=" + StringTable.GetString("FEATURE_RIGHT_PRINT_DESC") + "," + StringTable.GetString("FEATURE_RIGHT_PRINT_EXPORT_DESC")
                    + "; privileges=" + StringTable.GetString("PRIV_TAG_DESC");

                Assert.Equal(expected, site.Site.AccessToken(ann.Item1));
                site.Site.SwitchUser(ann.Item2);
                Assert.Equal(expected, site.Site.AccessToken(null));
            }
        }

        [Fact]
        public void AnAdministratorsCustomActionsReachThePagesOnceTheyArePublishedAndOthersCannotAddAny()
        {
            using (var site = SignedInSite())
            {
                Assert.StartsWith("CUSTOM_", site.Site.AddCustomAction("Stamp", "alert('stamp')", true));
                Assert.StartsWith("CUSTOM_", site.Site.AddCustomAction("Draft", "alert('draft')", false));
                Assert.Equal("Stamp alert('stamp') | FolderBrowserToolbar=1", site.Site.CustomActionsOfPages());
                // the actions are kept in the site's custom action file
                Assert.Contains("Title=\"Draft\"", File.ReadAllText(Path.Combine(site.Install, "Config", "CustomActions.xml")));

                var jo = AddUserWithSession(site, "jo");
                site.Site.SwitchUser(jo.Item2);
                Assert.Equal("InvalidCredentialException: " + StringTable.GetString("ACCESS_IS_DENIED"), site.Site.AddCustomAction("Mine", "alert(1)", true));
                Assert.Equal("Stamp alert('stamp') | FolderBrowserToolbar=1", site.Site.CustomActionsOfPages());
            }
        }

        private const string All = "Brs,Rea,SAn,ADa,CrD,CrF,MCn,Ren,Ann,WMe,Del,DPg,Red,RAc,WAc,COw";
    }
}
