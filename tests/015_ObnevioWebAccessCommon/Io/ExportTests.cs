using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Io
{
    [Collection("Web app session")]
    public class ExportTests
    {
        private const int Download = 3;
        private const int ElectronicZip = 6;

        [Fact]
        public void ElectronicFileExportGivesTheStoredFileUnderTheDocumentsName()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                byte[] content = Encoding.UTF8.GetBytes("minutes of the meeting");
                int id = site.Site.AddDocument("Minutes", "text/plain", content);
                string token = site.Site.Start(Download, new[] { id.ToString() });
                Assert.Equal("EXPORTED", site.Site.Wait(token));

                string[] download = site.Site.Download(token).Split('|');
                Assert.Equal("Minutes.txt", download[0]);
                Assert.Equal("text/plain", download[1]);
                Assert.Equal(content, Convert.FromBase64String(download[2]));
            }
        }
    }
}
