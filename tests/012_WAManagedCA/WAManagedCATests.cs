using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Deployment.WindowsInstaller;
using WAManagedCA;
using Xunit;

namespace Obnevio.Tests.Installer
{
    public class WAManagedCATests
    {
        [Fact]
        public void UpdateWebConfigEditsTheSitesWebConfig()
        {
            string site = CopySampleSite();
            string log = RunInstaller(site, "UpdateWebConfig");

            string webConfig = File.ReadAllText(Path.Combine(site, "web.config"));
            Assert.Contains("<location path=\"UploadFile.aspx\">", webConfig);
            Assert.Contains("newVersion=\"12.0.0.0\"", webConfig);
            Assert.Contains("<assemblyIdentity name=\"LicenseManagerObjects\"", webConfig);
            Assert.Contains("<compilation configSource=\"compilation.config\" />", webConfig);
            Assert.Contains("targetFramework=\"4.7.2\"", webConfig);
            Assert.Contains("<httpCookies requireSSL=\"true\" />", webConfig);
            Assert.Contains("<add name=\"SessionAuthenticationModule\"", webConfig);
            Assert.Contains("<handlers configSource=\"handlers.config\" />", webConfig);
            Assert.Contains("<binding name=\"WS2007HttpBinding_ILicenseManager\"", webConfig);
            Assert.Contains("name=\"LicenseManagerSTS\"", webConfig);
            Assert.Contains("<behavior name=\"AltServiceBehavior\">", webConfig);
            Assert.Contains("name=\"Audit\"", webConfig);
            Assert.Contains("<add key=\"UseSsl\" value=\"true\" />", webConfig);
            Assert.Contains("<add key=\"HiddenFeatures\" value=\"HideRecycleBin\" />", webConfig);
            Assert.Contains("LFDSSessionSecurityTokenCache", webConfig);
            Assert.Contains("enableReferenceMode=\"true\"", webConfig);
            Assert.Contains("Action ended: UpdateWebConfig. Return value Success.", log);
        }

        [Fact]
        public void CopyConfigEndpointSettingsWritesTheConfigSourceFiles()
        {
            string site = CopySampleSite();
            RunInstaller(site, "CopyConfigEndpointSettings", "CopyConfigEndpointSettingsToConfigSourceFiles");

            Assert.Contains("name=\"Audit\"", File.ReadAllText(Path.Combine(site, "client.config")));
            Assert.Contains("BasicHttpBinding_IAudit", File.ReadAllText(Path.Combine(site, "bindings.config")));
            Assert.Contains("AuditBehavior", File.ReadAllText(Path.Combine(site, "behaviors.config")));
            string webAccessConfig = File.ReadAllText(Path.Combine(site, "Config", "WebAccessConfig.xml"));
            Assert.Contains("<LicenseManagerServerAddress value=\"lfds.example.test\" />", webAccessConfig);
            Assert.Contains("<UseSsl value=\"true\" />", webAccessConfig);
        }

        [Fact]
        public void SetDUNamesTheSidThatSetPermUsesAndAnEmptyUserClearsIt()
        {
            var log = new StringWriter();
            var session = new Session(log);
            session["LOGIN_USERNAME"] = @"NT AUTHORITY\SYSTEM";
            CustomActions.SetDU(session);
            Assert.Equal("S-1-5-18", session["SET_PERMS_SID"]);

            session["LOGIN_USERNAME"] = "";
            session["SET_PERMS_FOLDER"] = Path.GetTempPath();
            CustomActions.SetDU(session);
            Assert.Equal(ActionResult.Success, CustomActions.SetPerm(session));
            Assert.Equal("", session["SET_PERMS_SID"]);
            Assert.Contains("SetUserDomain_Perms unable to find username", log.ToString());
            Assert.Contains("some of the arguments are empty", log.ToString());
        }

        [Fact]
        public void SetDUOnAnUnknownAccountClearsTheEarlierSid()
        {
            var session = new Session(new StringWriter());
            session["LOGIN_USERNAME"] = @"NOSUCHDOMAIN\nosuchuser";
            session["SET_PERMS_SID"] = "S-1-5-18";
            CustomActions.SetDU(session);
            Assert.Equal("", session["SET_PERMS_SID"]);
        }

        [Fact]
        public void CreateAdministratorGroupLogsWhyItCannot()
        {
            var log = new StringWriter();
            Assert.Equal(ActionResult.Success, CustomActions.CreateAdministratorGroup(new Session(log)));
            // Mono's directory services speak LDAP only, so the WinNT provider is refused.
            Assert.Contains("CreateAdministratorGroup failed: ", log.ToString());
            Assert.Contains("Exit CreateAdministratorGroup", log.ToString());
        }

        private static string CopySampleSite([CallerFilePath] string thisFile = "")
        {
            string sample = Path.Combine(Path.GetDirectoryName(thisFile), "site");
            string site = Path.Combine(Path.GetTempPath(), "wasite-" + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(site, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            return site;
        }

        /// <summary>Runs the README's installer host on WAManagedCA with /Obnevio mapped to the site.</summary>
        private static string RunInstaller(string site, params string[] actions)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" -iis \"/Obnevio={2}\" {3}",
                Path.Combine(bin, "InstallerHost.exe"), Path.Combine(bin, "WAManagedCA.dll"), site, string.Join(" ", actions)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.True(host.ExitCode == 0, output);
                return output;
            }
        }
    }
}
