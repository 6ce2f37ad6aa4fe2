using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Export;
using Xunit;

namespace Obnevio.Tests.Security
{
    [Collection("Web app session")]
    public partial class SecurityTests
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

                Assert.Equal("admin ThisEntryAndSubEntries Repo", site.Site.AccessControlTable(shared));
                Assert.Equal("\\Shared read=True write=True inherit=True | admin ThisEntryAndSubEntries \\ +" + All + " -", site.Site.ReadRights(shared));
                Assert.Equal("", site.Site.EffectiveRightsThroughService(shared, "jo", jo.Item1));

                Assert.Equal("saved", site.Site.ChangeRightsThroughService(shared, jo.Item1, EntryAccessScope.ThisEntryAndSubEntries, "Brs,Rea,CrD", "Del"));

                Assert.Equal("admin ThisEntryAndSubEntries Repo; jo ThisEntryAndSubEntries own", site.Site.AccessControlTable(shared));
                Assert.Equal("admin ThisEntryAndSubEntries Repo; jo ThisEntryAndSubEntries \\Shared", site.Site.AccessControlTable(sub));
                Assert.Contains("jo ThisEntryAndSubEntries own +Brs,Rea,CrD -Del", site.Site.ReadRights(shared));
                Assert.Equal("Brs,Rea,CrD", site.Site.EffectiveRightsThroughService(sub, "jo", jo.Item1));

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
                Assert.Equal("Exception: Access denied to entry " + shared + ".", site.Site.ChangeRightsThroughService(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea,RAc,WAc", ""));
                Assert.Equal("AccessDeniedException: Access denied to entry " + other + ".", site.Site.ReadRights(other));
                Assert.Equal("Brs,Rea,RAc", site.Site.MyRights(shared));
            }
        }

        [Fact]
        public void DeletingAVersionWithoutTheRightToChangeTheDocumentIsRefusedAndTheVersionKept()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.CreateVersionedDocument("Policy");
                var jo = AddUserWithSession(site, "jo");
                site.Site.ChangeRights(doc, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea", "");

                site.Site.SwitchUser(jo.Item2);
                Assert.Equal("Exception: Access denied to entry " + doc + ". | versions 1", site.Site.DeleteVersionThroughService(doc, 1));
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

        /// <summary>Adds a business process to the repository (as the workflow designer publishes one).</summary>
        private static void AddBusinessProcess(WebAccessSite<SecurityDomain> site, int id, string name, string instructions, string policy)
        {
            string path = Path.Combine(site.Store, WebAccessSite<SecurityDomain>.Repository, "repository.json");
            JObject data = JObject.Parse(File.ReadAllText(path));
            ((JArray)data["BusinessProcesses"]).Add(new JObject { ["Id"] = id, ["Name"] = name, ["Flags"] = 0, ["StartInstructions"] = instructions, ["SecurityPolicy"] = policy });
            File.WriteAllText(path, data.ToString());
        }

        [Fact]
        public void BusinessProcessesAreListedForTheUsersThePolicyLetsStartThemAndStartingOneIsRefusedWithoutAWorkflowServer()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                Assert.Equal("", site.Site.StartableProcesses());

                var jo = AddUserWithSession(site, "jo");
                AddBusinessProcess(site, 7, "Review", "<StartingInstructions IconIndex=\"2\"><Instructions>Check the folder</Instructions></StartingInstructions>",
                    "<SecurityPolicy><Rule Trustee=\"" + jo.Item1 + "\" Access=\"View,Start\" /></SecurityPolicy>");
                AddBusinessProcess(site, 9, "Approve", "<StartingInstructions />", "<SecurityPolicy><Rule Trustee=\"" + jo.Item1 + "\" Access=\"View\" /></SecurityPolicy>");
                site.Site.ChangeRightsThroughService(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea", "");

                site.Site.SwitchUser(jo.Item2);
                Assert.Equal("Review: Check the folder", site.Site.StartableProcesses());
                Assert.Equal("Exception: No workflow server is available to start business process 7.", site.Site.StartProcess(7, shared));
                Assert.Equal("Exception: Business process 8 not found.", site.Site.StartProcess(8, shared));
                Assert.Equal("Exception: Entry 1 not found.", site.Site.StartProcess(7, 1));
                // a start the workflow did not take is not audited
                Assert.DoesNotContain("StartBusinessProcess", site.AuditEvents());

                // a process the policy lets jo view only is not started; one that cannot be read is left out
                Assert.Equal("Exception: " + StringTable.GetString("ACCESS_IS_DENIED"), site.Site.StartProcess(9, shared));
                AddBusinessProcess(site, 10, "Broken", "<StartingInstructions>", "<SecurityPolicy><Rule Trustee=\"" + jo.Item1 + "\" Access=\"View,Start\" /></SecurityPolicy>");
                Assert.Equal("Review: Check the folder", site.Site.StartableProcesses());
            }
        }

        [Fact]
        public void ACustomActionRunThroughTheWebAppsServiceAnswersForTheSignedInUser()
        {
            using (var site = SignedInSite())
            {
                Assert.Equal("You are currently logged into Repo as admin.\nYou have provided the following arguments:\n\nentry:42",
                    site.Site.PerformCustomAction("CUSTOM_1", "entry", "42"));
            }
        }

        [Fact]
        public void AnEntryRightsAuditReportIsExportedWithEachTrusteesRightsOnTheEntry()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                var jo = AddUserWithSession(site, "jo");
                var ann = AddUserWithSession(site, "ann", 0, 0, "Sales");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryOnly, "Brs,Rea", "Del");
                string sales = "S-1-9-1-" + (int.Parse(ann.Item1.Split('-').Last()) + 1);
                site.Site.ChangeRights(shared, sales, EntryAccessScope.ThisEntryOnly, "Brs,Del", "");

                // the group is reported as its users
                string report = site.Site.EntryRightsReport(new[] { shared }, new[] { jo.Item1, sales }, new[] { "Brs", "Rea", "Del" }, GenerateReportListingType.CSV);
                string[] lines = report.Split('|')[2].Split('\n');
                Assert.Equal("text/csv", report.Split('|')[1]);
                Assert.Equal("2 (\\Shared)", lines[1]);
                string yes = StringTable.GetString("YES"), no = StringTable.GetString("NO");
                Assert.Equal(new[] { "jo,," + yes + "," + yes + "," + no, "ann,Sales," + yes + "," + no + "," + yes, "" }, lines.Skip(3));
            }
        }

        [Fact]
        public void TheWatermarkPickerOffersTheUsersOptionalWatermarksWithTheOneChosenForExports()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.CreateDocument("Contract");
                site.Site.SetUserSettings("[SETTINGS]ApplyOptionalWatermark", "Yes", "[Settings]OptionalWatermark1", "1|1|45|50|DRAFT",
                    "[Settings]OptionalWatermark2", "0|2|0|30|COPY|internal", "[Settings]OptionalWatermark3", "not a watermark");
                site.Site.ChooseExportWatermark("2");
                // the setting that does not read as a watermark is left out; the empty choice puts none
                Assert.Equal("{\"watermarks\":[{\"text\":\"\",\"index\":-1},{\"text\":\"DRAFT\",\"index\":1},{\"text\":\"COPY|internal\",\"index\":2}],"
                    + "\"optionalWatermarks\":true,\"optWmIndex\":2,\"docData\":[{\"id\":" + doc + ",\"name\":\"Contract\",\"tagIds\":null,\"selectedTagWatermark\":null}],"
                    + "\"tagData\":[],\"multiSelectTagWatermarks\":null}", site.Site.WatermarkChoices(doc));
            }
        }

        [Fact]
        public void AUserRightsReportCrawlsTheFolderAndItsSubfoldersAndAReportWithoutTrusteesCoversEveryUser()
        {
            using (var site = SignedInSite())
            {
                int shared = site.Site.CreateFolder(1, "Shared");
                int sub = site.Site.CreateFolder(shared, "Sub");
                site.Site.CreateFolder(sub, "Deeper");
                var jo = AddUserWithSession(site, "jo");
                site.Site.ChangeRights(shared, jo.Item1, EntryAccessScope.ThisEntryAndSubFolders, "Brs", "");
                site.Site.ChangeRights(sub, jo.Item1, EntryAccessScope.ThisEntryOnly, "Del", "");

                string report = site.Site.SecurityReport("UserRights", new[] { shared }, new[] { jo.Item1 }, new[] { "Brs", "Del" }, GenerateReportListingType.CSV);
                string yes = StringTable.GetString("YES"), no = StringTable.GetString("NO");
                Assert.Equal(new[] { "\\Shared," + yes + "," + no, "\\Shared\\Sub," + yes + "," + yes, "\\Shared\\Sub\\Deeper," + yes + "," + no, "" },
                    report.Split('|')[2].Split('\n').Skip(3));

                // no trustees chosen: every user of the repository
                Assert.Equal(new[] { "admin,," + yes, "jo,," + yes, "" },
                    site.Site.SecurityReport("EntryRights", new[] { shared }, new string[0], new[] { "Brs" }, GenerateReportListingType.CSV).Split('|')[2].Split('\n').Skip(3));
                Assert.Equal("FAILED: " + StringTable.GetString("NO_ENTRIES_SELECTED"),
                    site.Site.SecurityReport("EntryRights", new int[0], new[] { jo.Item1 }, new[] { "Brs" }, GenerateReportListingType.CSV));
            }
        }

        [Fact]
        public void AnAccessTokenReportListsEachSectionOfTheTokenOnceWithABlankRowBetweenSections()
        {
            using (var site = SignedInSite())
            {
                // feature rights Print and Export, the privilege to manage tags
                var ann = AddUserWithSession(site, "ann", 32 | 64, 256, "Sales");
                string report = site.Site.SecurityReport("AccessToken", new int[0], new[] { ann.Item1 }, new string[0], GenerateReportListingType.CSV);
                // a value with a comma or quote is quoted, as CSV has it
                Func<string, string> csv = key => { string v = StringTable.GetString(key); return v.Contains(",") || v.Contains("\"") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v; };
                Assert.Equal(new[] { csv("GROUPS") + ",Everyone", ",Sales", ",",
                    csv("FEATURE_RIGHTS") + "," + csv("FEATURE_RIGHT_PRINT_DESC"), "," + csv("FEATURE_RIGHT_PRINT_EXPORT_DESC"), ",",
                    csv("PRIVILEGES") + "," + csv("PRIV_TAG_DESC"), "" }, report.Split('|')[2].Split('\n').Skip(3));
            }
        }

        private const string All = "Brs,Rea,SAn,ADa,CrD,CrF,MCn,Ren,Ann,WMe,Del,DPg,Red,RAc,WAc,COw";
    }
}
