using System.IO;
using ATManagedCA;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace Obnevio.Tests.Installer
{
    public class ATManagedCATests
    {
        [Fact]
        public void CleanupTriesEveryApplicationAndNeverFailsTheInstall()
        {
            var log = new StringWriter();
            var session = new Session(log);
            session["DEFAULTWEBSITENAME"] = "Default Web Site";

            // appcmd.exe is not here, so each removal fails on its own and is logged.
            Assert.Equal(ActionResult.Success, CustomActions.CleanupVirtualDirectoriesIIS7(session));
            foreach (string app in new[] { "AuditTrail", "AuditTrailConfig", "AuditTrailDocumentation" })
            {
                Assert.Contains("delete app \"Default Web Site/" + app + "\"", log.ToString());
                Assert.Contains("Message during CleanupVirtualDirectoriesIIS7 for " + app + ": ", log.ToString());
            }
        }
    }
}
