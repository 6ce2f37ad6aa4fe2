using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Obnevio.Tests.WebAccessCommon
{
    /// <summary>The sign-in tests change the process's repository store setting, so they run alone.</summary>
    [CollectionDefinition("WebAccessCommon sign-in", DisableParallelization = true)]
    public class SignInCollection
    {
    }

    /// <summary>
    /// A fresh repository store ("Repo", admin password set in its settings.json), the web app's
    /// settings naming that repository, and one browser session of the web app in its own domain.
    /// </summary>
    public sealed class SignInSite : IDisposable
    {
        public const string Repository = "Repo";
        public const string Password = "s3cret-Pw";
        private readonly string m_oldStore;
        private readonly AppDomain m_domain;

        public string Store { get; } = Path.Combine(Path.GetTempPath(), "store015-" + Guid.NewGuid().ToString("N"));
        public string Install { get; } = Path.Combine(Path.GetTempPath(), "site015-" + Guid.NewGuid().ToString("N"));
        public SignInDomain Site { get; }

        public SignInSite(string repositoryAttributes = "")
        {
            Directory.CreateDirectory(Path.Combine(Store, Repository));
            File.WriteAllText(Path.Combine(Store, Repository, "settings.json"), "{ \"AdminUser\": \"admin\", \"AdminPassword\": \"" + Password + "\" }");
            Directory.CreateDirectory(Path.Combine(Install, "Config"));
            File.WriteAllText(Path.Combine(Install, "Config", "WebAccessConfig.xml"),
                "<WebAccessConfiguration><LoggingOptions><LogLevel>5</LogLevel><TraceLogLevel>5</TraceLogLevel><EventLogLevel>1</EventLogLevel></LoggingOptions><Repositories><Repository Name=\"" + Repository + "\" Server=\"localhost\" " + repositoryAttributes + "/></Repositories></WebAccessConfiguration>");
            m_oldStore = Environment.GetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE");
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", Store);

            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            };
            m_domain = AppDomain.CreateDomain("web app " + Guid.NewGuid().ToString("N"), null, setup);
            Site = (SignInDomain)m_domain.CreateInstanceAndUnwrap(typeof(SignInDomain).Assembly.FullName, typeof(SignInDomain).FullName);
            Site.Start(Install);
        }

        /// <summary>The events of the repository's audit log, in order.</summary>
        public string[] AuditEvents()
        {
            string log = Path.Combine(Store, Repository, "audit.log");
            return File.Exists(log)
                ? File.ReadAllLines(log).Select(line => Newtonsoft.Json.Linq.JObject.Parse(line)["Event"].ToString()).ToArray()
                : new string[0];
        }

        public void Dispose()
        {
            AppDomain.Unload(m_domain);
            Environment.SetEnvironmentVariable("OBNEVIO_REPOSITORY_STORE", m_oldStore);
            Directory.Delete(Store, true);
            Directory.Delete(Install, true);
        }
    }

    [Collection("WebAccessCommon sign-in")]
    public class SignInTests
    {
        [Fact]
        public void RightPasswordReachesTheLicenceCheckWhichRefusesAndClosesTheNewSession()
        {
            using (SignInSite site = new SignInSite())
            {
                string result = site.Site.LogIn(SignInSite.Repository, "admin", SignInSite.Password);

                // The licence reader's refusal (resource LICENSE_READER_EXCEPTION, whose text in this
                // build is its name).
                Assert.Equal("LicenseException: LICENSE_READER_EXCEPTION", result);
                Assert.False(site.Site.IsLoggedIn(SignInSite.Repository));
                Assert.Equal(new[] { "LogIn", "LogOut" }, site.AuditEvents());
                // The licence error page shows the same reason: the refusal is not cached as a licence.
                Assert.Equal(result.Substring("LicenseException: ".Length), site.Site.LicenceError());
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedBeforeTheLicenceCheck()
        {
            using (SignInSite site = new SignInSite())
            {
                Assert.Equal("refused", site.Site.LogIn(SignInSite.Repository, "admin", "not-the-password"));
                Assert.Equal("refused", site.Site.LogIn(SignInSite.Repository, "nobody", SignInSite.Password));
                Assert.False(site.Site.IsLoggedIn(SignInSite.Repository));
                Assert.Equal(new[] { "LogInFailed", "LogInFailed" }, site.AuditEvents());
            }
        }

        [Fact]
        public void AccountsTheRepositoryConfigurationShutsOutNeverReachTheRepository()
        {
            using (SignInSite site = new SignInSite("AllowObnevioAccounts=\"false\""))
            {
                Assert.Equal("refused", site.Site.LogIn(SignInSite.Repository, "admin", SignInSite.Password));
                Assert.Empty(site.AuditEvents());
            }
        }

        [Fact]
        public void RepositoryTheConfigurationDoesNotOfferIsRejected()
        {
            using (SignInSite site = new SignInSite())
            {
                Assert.Equal("ArgumentException: Invalid repository name", site.Site.LogIn("Other", "admin", SignInSite.Password));
            }
        }
    }
}
