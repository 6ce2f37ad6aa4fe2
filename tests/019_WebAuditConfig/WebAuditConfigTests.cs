using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Obnevio.Tests.WebAuditConfig
{
    public class WebAuditConfigTests : IClassFixture<AuditConfigSite>
    {
        private readonly AuditConfigSite m_site;
        private const string Content = "ctl00$ContentPlaceHolder1$";

        public WebAuditConfigTests(AuditConfigSite site)
        {
            m_site = site;
            m_site.Reset();
        }

        /// <summary>The wizard's request for a repository Main with one folder, an audit database, a range and a permission.</summary>
        private string AddThroughWizard(string repository, string ranges = "{\"Type\":1,\"StartTime\":\"30\",\"EndTime\":\"NOW\"}")
        {
            return m_site.Json("ConfigurationService.asmx/AddRepositoryWizardData",
                "{\"repositoryWizardInfo\":{\"RepositoryInfo\":{\"Repository\":\"" + repository + "\",\"Server\":\"localhost\",\"UserName\":\"admin\",\"Password\":\"pw\",\"UseSSL\":false,\"IsAuditSource\":true}," +
                "\"Folders\":[{\"Path\":\"" + Path.GetTempPath().TrimEnd('/') + "\"}]," +
                "\"DatabaseInfo\":{\"AuditDB\":\"audit_" + repository.ToLowerInvariant() + "\",\"IsFirst\":true,\"DBType\":\"SQL-E\",\"Server\":\"127.0.0.1," + m_site.Database.Port + "\",\"DBAuthType\":\"winAuth\",\"UserName\":\"\",\"Password\":\"\",\"OracleDriver\":\"\"}," +
                "\"DateRanges\":[" + ranges + "]," +
                "\"Permissions\":[{\"DisplayName\":\"root\",\"TrusteeSid\":\"S-1-22-1-0\",\"IsUser\":true,\"isAllowed\":true}]}}");
        }

        private static string Field(string page, string id, string attribute)
        {
            Match input = Regex.Match(page, "<input[^>]*id=\"[^\"]*" + id + "\"[^>]*>");
            return Regex.Match(input.Value, attribute + "=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void FirstVisitOpensTheWizardUntilARepositoryIsAdded()
        {
            var first = m_site.Get("Default.aspx");
            Assert.Equal(302, first.Status);
            Assert.EndsWith("/RepositoryWizard.aspx", first.Location);
            string wizard = m_site.Get("RepositoryWizard.aspx").Body;
            Assert.Contains("REPOSITORY_WIZARD", wizard);
            Assert.Contains("var userLoggedInAs = \"" + Environment.UserDomainName + "\\\\" + Environment.UserName + "\"", wizard);
            Assert.Contains("<td>" + Environment.UserName + "</td>", wizard);   // the current user, allowed by default
            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/isFirst", "{}"));

            AddThroughWizard("Main");
            Assert.EndsWith("/Main.aspx", m_site.Get("Default.aspx").Location);
        }

        [Fact]
        public void WizardListsTheRepositoryServerAndAddsTheRepository()
        {
            Directory.CreateDirectory(Path.Combine(m_site.RepositoryStore, "Main"));
            File.WriteAllText(Path.Combine(m_site.RepositoryStore, "Main", "repository.json"), "{}");
            Directory.CreateDirectory(Path.Combine(m_site.RepositoryStore, "not-a-repository"));
            Assert.Equal("{\"d\":[{\"Repository\":\"Main\",\"Server\":\"localhost\"}]}",
                m_site.Json("ConfigurationService.asmx/GetRepositoryAndServer", "{}"));

            Assert.Equal("{\"d\":\"CONFIGURATION_SUCCESSFUL\"}", AddThroughWizard("Main"));
            string main = m_site.Get("Main.aspx").Body;
            Assert.Contains("Main (&lrm;localhost)&lrm;", main);
            Assert.Contains("LOG_IN_AS: admin", main);
            Assert.Contains("AUDIT_DATABASE: audit_main", main);
            Assert.Contains("DATE_RANGES: LAST 30 DAYS", main);
            Assert.Contains("ALLOWED: root", main);
            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/IsRepositoryExists", "{\"repo\":\"main\",\"server\":\"LOCALHOST\"}"));

            // The same repository again is refused; a wizard without a date range adds nothing.
            Assert.Contains("is already configured", AddThroughWizard("Main"));
            Assert.Contains("AT_LEAST_ONE_DATE_RANGE;", AddThroughWizard("Other", ranges: ""));
            Assert.Contains("false", m_site.Json("ConfigurationService.asmx/IsRepositoryExists", "{\"repo\":\"Other\",\"server\":\"localhost\"}"));
        }

        [Fact]
        public void AuditSourcesPageListsAndRemovesSources()
        {
            AddThroughWizard("Main");
            string folder = Path.GetTempPath().TrimEnd('/');
            string page = m_site.Get("Configuration.aspx").Body;
            Assert.Contains("<td>localhost::Main</td>", page);
            Assert.Contains("<td>" + folder + "</td>", page);

            // The grid's callback removes the folder and answers with the grid alone.
            string key = Environment.MachineName + "::" + WebAuditConfigKey(folder);
            const string callback = "Cart_ctl00_ContentPlaceHolder1_RepositoryGrid_Callback1_Callback";
            var reply = m_site.PostBack("Configuration.aspx", "", callback, "yes", callback + "_Param", "removeFolder", callback + "_Param", "1 " + key);
            Assert.StartsWith("<table", reply.Body);
            Assert.Contains("localhost::Main", reply.Body);
            Assert.DoesNotContain(folder + "</td>", reply.Body);
            Assert.DoesNotContain(folder, File.ReadAllText(m_site.StoreFile));

            // A folder whose name has letters past Latin-1 is removed by the key its row shows.
            string named = Path.Combine(m_site.SiteFolder, "Łęg");
            Directory.CreateDirectory(named);
            string row = Regex.Match(m_site.PostBack("Configuration.aspx", "", callback, "yes", callback + "_Param", "addFolder", callback + "_Param", "", callback + "_Param", named).Body,
                "<tr><td>[^<]*</td><td>[^<]*</td><td>" + Regex.Escape(named) + "</td>").Value;
            string namedKey = Regex.Match(row, "<tr><td>([^<]*)</td>").Groups[1].Value;
            Assert.NotEqual("", namedKey);
            reply = m_site.PostBack("Configuration.aspx", "", callback, "yes", callback + "_Param", "removeFolder", callback + "_Param", "1 " + namedKey);
            Assert.DoesNotContain(named + "</td>", reply.Body);
            Assert.DoesNotContain(named, File.ReadAllText(m_site.StoreFile));
        }

        [Fact]
        public void ConfigureDatabaseSavesTheServerAndLoginAndRejectsAnEmptyServer()
        {
            AddThroughWizard("Main");
            m_site.Database.Sql("CREATE DATABASE audit_spare");
            m_site.Database.Sql("CREATE ROLE auditor LOGIN");
            string server = "127.0.0.1," + m_site.Database.Port;
            string page = m_site.Get("ConfigureDatabase.aspx").Body;
            Assert.Contains("var selectedServer = '" + server + "';var selectedType = 'SQL-E';", page);
            // The audit database choices are the server's databases that no other repository uses.
            Assert.Contains("<option value=\"audit_spare\">audit_spare</option>", page);

            var empty = m_site.PostBack("ConfigureDatabase.aspx", page, Content + "ddlDBType", "SQL-S", Content + "txtServerName", "",
                Content + "ddlAuthenticationType", "winAuth", Content + "mssqlList0", "audit_spare", Content + "btnUpdate", "UPDATE");
            Assert.Equal(200, empty.Status);
            Assert.Contains("<dbType>SQLE</dbType>", File.ReadAllText(m_site.StoreFile));

            var saved = m_site.PostBack("ConfigureDatabase.aspx", page, Content + "ddlDBType", "SQL-S", Content + "txtServerName", server,
                Content + "ddlAuthenticationType", "dbAuth", Content + "txtUserName", "auditor", Content + "txtPassword", "secret",
                Content + "mssqlList0", "audit_spare", Content + "btnUpdate", "UPDATE");
            Assert.Equal(200, saved.Status);
            string store = File.ReadAllText(m_site.StoreFile);
            Assert.Contains("<dbType>SQLS</dbType>", store);
            Assert.Contains("<authType>dbAuth</authType>", store);
            Assert.Contains("<user>auditor</user>", store);
            Assert.Contains("<AuditDBName>audit_spare</AuditDBName>", store);
            // The login for all repositories is shown, and the service lists the server's databases with it.
            Assert.Contains("USERNAME: auditor", m_site.Get("Main.aspx").Body);
            Assert.Equal("auditor", Field(m_site.Get("ConfigureDatabase.aspx").Body, "txtUserName", "value"));
            Assert.Contains("auditor", m_site.Database.Sql("SELECT usename FROM pg_stat_activity"));
            m_site.Database.Sql("DROP DATABASE audit_spare");
        }

        [Fact]
        public void ImportRangesAreAddedChangedAndShowTheirProgress()
        {
            AddThroughWizard("Main");
            string id = Regex.Match(m_site.Json("ConfigurationService.asmx/AddSearchableData", "{\"type\":1,\"parameters\":[\"Main\",\"6\",\"\"]}"), "\"d\":\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual("", id);
            Assert.Contains(id, m_site.Json("ConfigurationService.asmx/ListSearchableData", "{\"reposName\":\"Main\"}"));
            Assert.Equal("{\"d\":\"\"}", m_site.Json("ConfigurationService.asmx/AddSearchableData", "{\"type\":1,\"parameters\":[\"Nowhere\",\"6\",\"\"]}"));

            // One audit log file a day, none loaded yet: the range waits for the import.
            string items = m_site.Json("ItemsInDateRange.asmx/GetItemsInDateRange", "{\"dateRangeId\":\"" + id + "\",\"Repository\":\"Main\"}");
            Assert.Equal(7, Regex.Matches(items, "\"LogFileId\"").Count);
            Assert.Contains("\"LogFileId\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\",\"PercentLoaded\":0", items);
            Assert.Contains("\"State\":0,\"HasGaps\":false", m_site.Json("DataRangeDownloadState.asmx/GetDataRangeDownloadState", "{\"Repository\":\"Main\",\"dateRangeId\":\"" + id + "\"}"));
            Assert.Equal("{\"d\":0}", m_site.Json("PercentageDownloaded.asmx/GetDownloadedPercentage",
                "{\"Repository\":\"Main\",\"LogFileID\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\",\"dataRangeID\":\"" + id + "\"}"));
            Assert.Equal(500, m_site.Get("PercentageDownloaded.asmx/GetDownloadedPercentage?Repository=Main&LogFileID=&dataRangeID=" + id).Status);

            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/ReplaceSearchableData", "{\"idString\":\"" + id + "\",\"type\":0,\"parameters\":[\"\\/Date(1704067200000)\\/\",\"\\/Date(1704326400000)\\/\"]}"));
            Assert.Contains("01/01/2024 TO 01/04/2024", m_site.Get("Main.aspx").Body);
            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/RemoveSearchableData", "{\"idString\":\"" + id + "\"}"));
            Assert.DoesNotContain(id, File.ReadAllText(m_site.StoreFile));
            Assert.Contains("Repository", m_site.Get("Import.aspx").Body);
        }

        [Fact]
        public void PermissionsAllowAndDenyATrustee()
        {
            AddThroughWizard("Main");
            const string bob = "{\"DisplayName\":\"bob\",\"TrusteeSid\":\"S-1-22-1-1234\",\"IsUser\":true}";
            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/AddTrusteesPerm", "{\"reposName\":\"Main\",\"trustees\":[" + bob + "]}"));
            Assert.Contains("false", m_site.Json("ConfigurationService.asmx/AddTrusteesPerm", "{\"reposName\":\"Main\",\"trustees\":[" + bob + "]}"));
            Assert.Contains("ALLOWED: root, bob", m_site.Get("Main.aspx").Body);

            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/DenyTrusteePerm", "{\"reposName\":\"Main\",\"trustee\":" + bob + "}"));
            string main = m_site.Get("Main.aspx").Body;
            Assert.Contains("ALLOWED: root", main);
            Assert.Contains("DENIED: bob", main);

            // The permissions page reloads its grid for a repository through its callback.
            const string callback = "Cart_ctl00_ContentPlaceHolder1_PermissionsCallback_Callback";
            string grid = m_site.PostBack("Permissions.aspx", "", callback, "yes", callback + "_Param", "Main").Body;
            Assert.Matches("<tr><td></td><td><input type=\"checkbox\" disabled=\"disabled\" /></td><td><input type=\"checkbox\" disabled=\"disabled\" checked=\"checked\" /></td></tr>", grid);

            Assert.Contains("true", m_site.Json("ConfigurationService.asmx/RemoveTrusteePerm", "{\"reposName\":\"Main\",\"trustee\":" + bob + "}"));
            Assert.DoesNotContain("bob", m_site.Get("Main.aspx").Body);
        }

        [Fact]
        public void LfdsSettingsAreSavedAndABareHostIsRejected()
        {
            string page = m_site.Get("LFDS.aspx").Body;
            string signIn = Field(page, "lfdsRadio", "name"), auth = Field(page, "AtPwAuth", "name");
            string[] form =
            {
                signIn, Field(page, "lfdsRadio", "value"), Content + "LfdsUrl", "https://sts/sts", Content + "LfdsDatabase", "dir",
                Content + "LfdsOrganization", "org", Content + "AtUrl", "http://127.0.0.1/AuditTrail/Default.aspx",
                auth, Field(page, "AtPwAuth", "value"), Content + "LfdsUsername", "svc", Content + "LfdsPassword", "pw", Content + "SaveButton", "SAVE",
            };
            Assert.Contains("LFDS_FQDN", m_site.PostBack("LFDS.aspx", page, form).Body);
            Assert.False(File.Exists(m_site.StoreFile) && File.ReadAllText(m_site.StoreFile).Contains("sts/sts"));

            form[3] = "https://sts.example.com/sts";
            m_site.PostBack("LFDS.aspx", page, form);
            string shown = m_site.Get("LFDS.aspx").Body;
            Assert.Equal("https://sts.example.com/sts", Field(shown, "LfdsUrl", "value"));
            Assert.Equal("svc", Field(shown, "LfdsUsername", "value"));
            Assert.Contains("checked", Regex.Match(shown, "<input[^>]*id=\"[^\"]*lfdsRadio\"[^>]*>").Value);
            Assert.Contains("<Password>pw</Password>", File.ReadAllText(m_site.StoreFile));
        }

        [Fact]
        public void CapacityServiceMeasuresTheExpressAuditDatabase()
        {
            AddThroughWizard("Main");
            Assert.Equal("{\"d\":null}", m_site.Json("WebService.asmx/GetPercentCapacity", "{\"reposName\":\"Main\"}"));
            m_site.Database.Sql("CREATE DATABASE audit_main");
            long size = long.Parse(m_site.Database.Sql("SELECT pg_database_size('audit_main')"));
            string reply = m_site.Json("WebService.asmx/GetPercentCapacity", "{\"reposName\":\"Main\"}");
            Assert.Equal("{\"d\":\" DBMS_Capacity " + (size * 100.0 / (10.0 * 1024 * 1024 * 1024)) + "\"}", reply);
            m_site.Database.Sql("DROP DATABASE audit_main");
        }

        [Fact]
        public void ErrorPageShowsWhatWentWrong()
        {
            Assert.Contains("GET_LAST_ERROR_NULL", m_site.Get("ErrorPage.aspx").Body);
            File.WriteAllText(m_site.StoreFile, "not xml");
            var reply = m_site.Get("Main.aspx");
            Assert.Equal(200, reply.Status);
            Assert.Contains("ERROR_PAGE_TITLE", reply.Body);
            Assert.Contains("There is an error in XML document", reply.Body);
        }

        private static string WebAuditConfigKey(string path)
        {
            return Regex.Replace(path, "[^0-9a-zA-Z]", m => string.Format("%{0:x2}", (int)m.Value[0]));
        }
    }
}
