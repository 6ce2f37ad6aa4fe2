using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using VellaRel;
using Xunit;

namespace Obnevio.Tests.Installer
{
    public class VellaRelTests
    {
        [Fact]
        public void SetDUJoinsDomainAndUserIntoTheSidThatSetPermApplies()
        {
            string folder = Path.Combine(Path.GetTempPath(), "vellarel-perms");
            Directory.CreateDirectory(folder);
            var log = new StringWriter();
            var session = new Session(log);
            session["LOGON_DOMAIN"] = "BUILTIN";
            session["LOGON_USER"] = "Administrators";
            session["SET_PERMS_FOLDER"] = "\"" + folder + "\"";

            Assert.Equal(ActionResult.Success, CustomActions.SetDU(session));
            Assert.Equal("S-1-5-32-544", session["SET_PERMS_SID"]);
            Assert.Equal(ActionResult.Success, CustomActions.SetPerm(session));
            Assert.Contains("folder:" + folder + "\n", log.ToString().Replace("\r", ""));
            Assert.Contains("Got SecurityIdentifier", log.ToString());
            // Mono keeps no access control lists, so here the refusal is logged and swallowed.
            Assert.Contains("Exit SetFolderPermissionsEx", log.ToString());
        }

        [Fact]
        public void SetDUOnAnUnknownAccountLogsWhyAndClearsTheEarlierSid()
        {
            var log = new StringWriter();
            var session = new Session(log);
            session["LOGON_DOMAIN"] = "NOSUCHDOMAIN";
            session["LOGON_USER"] = "nosuchuser";
            session["SET_PERMS_SID"] = "S-1-5-18";

            Assert.Equal(ActionResult.Success, CustomActions.SetDU(session));
            Assert.Equal("", session["SET_PERMS_SID"]);
            Assert.Contains(@"SetUserDomain_Perms failed: ", log.ToString());
        }
    }
}
