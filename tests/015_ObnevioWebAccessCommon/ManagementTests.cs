using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Management
{
    [Collection("Web app session")]
    public class ManagementTests
    {
        [Fact]
        public void PasswordPolicyAndAccountLockoutAreKeptInTheRepositoryOptions()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);
                Assert.Equal("length 0, age 0, name check False, lockout after 0", site.Site.Describe());

                Assert.Equal("length 8, age 90, name check True, lockout after 5", site.Site.SetPolicyAndLockout(8, 90, 5));

                JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(site.Store, WebAccessSite<ManagementDomain>.Repository, "settings.json")));
                Assert.Equal("8", (string)settings["MinimumPasswordLength"]);
                Assert.Equal("5", (string)settings["AccountLockoutThreshold"]);
                Assert.Equal(WebAccessSite<ManagementDomain>.Password, (string)settings["AdminPassword"]);
            }
        }
            [Fact]
        public void ARepositoryUserIsCreatedAndAddedToANewGroup()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);

                Assert.Equal("members jdoe:ObnevioUser; jdoe (ObnevioUser, clerk) in Clerks", site.Site.CreateUserAndGroup("jdoe", "Pa55-word", "Clerks"));

                // The new account signs in with its password: the licence check comes after it.
                Assert.Equal("refused", site.Site.LogIn("jdoe", "wrong"));
                Assert.Equal("LicenseException", site.Site.LogIn("jdoe", "Pa55-word"));
                Assert.StartsWith("ObjectExistsException", site.Site.CreateUserAndGroup("jdoe", "x", "Other"));
            }
        }

        [Fact]
        public void ADeletedUserLeavesItsGroups()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);
                site.Site.CreateUserAndGroup("jdoe", "Pa55-word", "Clerks");

                Assert.Equal("members ; users admin", site.Site.DeleteUserAndListGroup("jdoe", "Clerks"));
                Assert.Equal("refused", site.Site.LogIn("jdoe", "Pa55-word"));
            }
        }

        [Fact]
        public void AttributesImportedInRetainModeKeepTheAccountsValuesAndAddTheNewNames()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);

                Assert.Equal("Color=red, Size=L", site.Site.ImportAttributes("admin", Obnevio.WebAccess.Common.Management.AttrConflictReolution.Retain));
            }
        }

        [Fact]
        public void AUserWithoutTheTrusteePrivilegeCannotAddAccountsOrTags()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);
                site.Site.CreateUserAndGroup("jdoe", "Pa55-word", "Clerks");
                site.Site.SignOut();
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "jdoe", "Pa55-word");

                Assert.StartsWith("AccessDeniedException", site.Site.CreateUserAndGroup("intruder", "x", "Intruders"));
                Assert.StartsWith("AccessDeniedException", site.Site.CreateTag("Mine"));
            }
        }

        [Fact]
        public void ATagIsCreated()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);

                Assert.Equal("Confidential secure True; all: 1=Confidential", site.Site.CreateTag("Confidential"));
                Assert.StartsWith("ObjectExistsException", site.Site.CreateTag("confidential"));
            }
        }

        [Fact]
        public void ATemplateIsCreatedWithItsFields()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);

                Assert.Equal("Invoice: Vendor,Amount", site.Site.CreateTemplate("Invoice", "Vendor", "Amount"));
            }
        }

        [Fact]
        public void TheManagementServiceListsTheUsersGroupsTagsAndTemplates()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);
                site.Site.CreateUserAndGroup("jdoe", "Pa55-word", "Clerks");
                site.Site.CreateTag("Confidential");
                site.Site.CreateTemplate("Invoice", "Vendor");

                Assert.Equal("admin:1,jdoe:1", Names(site.Site.CallService("GetUserList", "{\"repoName\":\"Repo\",\"searchString\":\"\",\"searchTypes\":null,\"offset\":0,\"count\":10,\"sortColumn\":\"Name\",\"sortIsAsc\":true}"), "listing", "Name", "Type"));
                Assert.Equal("Clerks:2", Names(site.Site.CallService("GetGroupList", "{\"repoName\":\"Repo\"}"), null, "Name", "Type"));
                Assert.Equal("Confidential:True", Names(site.Site.CallService("GetAllTagDefinitions", "{\"repoName\":\"Repo\"}"), null, "name", "isSecure"));
                Assert.Equal("Invoice:invoices", Names(site.Site.CallService("GetAllTemplates", "{\"repoName\":\"Repo\"}"), null, "Name", "Description"));
            }
        }

        [Fact]
        public void TheAdminServiceAddsACustomTabAndSavesAndResetsTheTabOrder()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);

                string added = site.Site.CallAdminService("AddCustomTab", "{\"repository\":\"Repo\",\"customTab\":{\"Name\":\"Wiki\",\"Url\":\"https://wiki.invalid/\",\"Location\":1}}");
                Assert.Equal("METADATA:3,ANNOTATIONS:2,Versions:3,LINKS:3,SIGNATURES:3,BUSINESS_PROCESSES:3,RECORD_MANAGEMENT:3,Wiki:1", Names(added, null, "Name", "Location"));
                string wiki = (string)JObject.Parse(added.Substring(4))["d"].Last["Id"];

                // The custom tab first, the metadata tab hidden: the main page's answer, hidden tabs kept for the administrator.
                string saved = site.Site.CallAdminService("SaveTabOrder", "{\"repository\":\"Repo\",\"locationFlag\":1,\"tabOrders\":[{\"Id\":\"" + wiki + "\",\"Location\":1,\"Visible\":true},{\"Id\":\"METADATA\",\"Location\":3,\"Visible\":false},{\"Id\":\"VERSIONS\",\"Location\":2,\"Visible\":true}]}");
                Assert.Equal("Wiki:True,METADATA:False,LINKS:True,SIGNATURES:True,BUSINESS_PROCESSES:True,RECORD_MANAGEMENT:True", Names(saved, null, "Name", "Visible"));
                Assert.True(File.Exists(Path.Combine(site.Install, "Config", "TabOrder.xml")));

                Assert.Equal("METADATA:True,ANNOTATIONS:True,Versions:True,LINKS:True,SIGNATURES:True,BUSINESS_PROCESSES:True,RECORD_MANAGEMENT:True,Wiki:True",
                    Names(site.Site.CallAdminService("ResetTabOrder", "{\"repository\":\"Repo\"}"), null, "Name", "Visible"));
            }
        }

        [Fact]
        public void AUserWhoIsNoAdministratorCannotChangeTheTabOrder()
        {
            using (var site = new WebAccessSite<ManagementDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "admin", WebAccessSite<ManagementDomain>.Password);
                site.Site.CreateUserAndGroup("jdoe", "Pa55-word", "Clerks");
                site.Site.SignOut();
                site.Site.SignInBehindLicence(WebAccessSite<ManagementDomain>.Repository, "jdoe", "Pa55-word");

                string answer = site.Site.CallAdminService("SaveTabOrder", "{\"repository\":\"Repo\",\"locationFlag\":0,\"tabOrders\":[{\"Id\":\"METADATA\",\"Location\":3,\"Visible\":false}]}");
                Assert.StartsWith("500 ", answer);
                Assert.Contains("ACCESS_IS_DENIED", answer);
                Assert.Contains("METADATA:True", Names(site.Site.CallAdminService("GetDefaultTabs", "{\"repository\":\"Repo\",\"showAllToAdmin\":true}"), null, "Name", "Visible"));
            }
        }

        /// <summary>"name:kind,…" of the items of a service's answer "200 {"d":…}" (of its member list when given).</summary>
        private static string Names(string answer, string list, string name, string kind)
        {
            Assert.StartsWith("200 ", answer);
            JToken d = JObject.Parse(answer.Substring(4))["d"];
            return string.Join(",", (list == null ? d : d[list]).Select(item => item[name] + ":" + item[kind]));
        }
    }
}
