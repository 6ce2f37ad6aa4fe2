using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Obnevio.WebAccess.Resources;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Io
{
    [Collection("Web app session")]
    public class ExportTests
    {
        private const int Download = 3;
        private const int ElectronicZip = 6;
        private const int Pdf = 4;

        [Fact]
        public void PdfExportReachesTheDemonstrationLicenceCheckWhichRefuses()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                int first = site.Site.AddPagedDocument("Letter", "page one");
                int second = site.Site.AddPagedDocument("Reply", "page two");

                // The PDF options name the demonstration watermark, which asks the licence.
                string token = site.Site.StartBatchPdf(new[] { first.ToString(), second.ToString() });
                Assert.StartsWith("FAILED: LICENSE_READER_EXCEPTION The licence file ", site.Site.Wait(token));
            }
        }

        [Fact]
        public void TheHelperProcessTheWebAppStartsMakesThePdfOfTheChosenPages()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                // The web app finds WebAccessHelper.exe in its bin folder, as its build leaves it.
                string helperFolder = Path.GetDirectoryName(ServerProcess.Program("014_ObnevioWebAccess", "WebAccessHelper.exe"));
                using (var ln = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("ln", "-s \"" + helperFolder + "\" \"" + Path.Combine(site.Install, "bin") + "\"") { UseShellExecute = false }))
                {
                    ln.WaitForExit();
                }
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                int id = site.Site.AddPagedDocument("Report", "first page", "second page", "third page");
                // A Word file with no pages, of one paragraph.
                var docx = new MemoryStream();
                using (var zip = new ZipArchive(docx, ZipArchiveMode.Create))
                {
                    Action<string, string> part = (name, xml) => { using (var w = new StreamWriter(zip.CreateEntry(name).Open())) w.Write(xml); };
                    part("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                        + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
                    part("_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
                    part("word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Dear reader</w:t></w:r></w:p></w:body></w:document>");
                }
                int letter = site.Site.AddDocument("Letter", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", docx.ToArray());
                Func<string, iTextSharp.text.pdf.PdfReader> pdf = result =>
                {
                    try { return new iTextSharp.text.pdf.PdfReader(Convert.FromBase64String(result)); }
                    catch (FormatException) { throw new Xunit.Sdk.XunitException(result); }
                };
                try
                {
                    var reader = pdf(site.Site.ExportPdfThroughHelper(id, "1,3"));
                    Assert.Equal(2, reader.NumberOfPages);
                    Assert.Contains("third page", Encoding.ASCII.GetString(reader.GetPageContent(2)));
                    reader.Close();
                    // The helper has the Word file converted by the program it starts beside itself (LibreOffice's work).
                    Assert.Equal(1, pdf(site.Site.ExportPdfThroughHelper(letter, "")).NumberOfPages);
                }
                finally
                {
                    site.Site.ShutdownHelpers();
                }
            }
        }

        [Fact]
        public void PdfExportOfOneDocumentAsksTheLicenceForTheDemonstrationStampWhichRefuses()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                // Made in the web app itself (the user's setting) or by its helper process, the
                // PDF first asks whether the licence is a demonstration one.
                site.Site.SetUserSetting("[WebAccess]UseWebAccessHelperForPdfExport", "No");
                int id = site.Site.AddPagedDocument("Letter", "page one", "page two");
                string token = site.Site.Start(Pdf, new[] { id.ToString() });
                Assert.StartsWith("FAILED: LICENSE_READER_EXCEPTION The licence file ", site.Site.Wait(token));
            }
        }

        /// <summary>Gives the store's admin account these feature rights (-1: all of them).</summary>
        private static void SetAdminFeatureRights(WebAccessSite<ExportDomain> site, int featureRights)
        {
            string path = Path.Combine(site.Store, WebAccessSite<ExportDomain>.Repository, "repository.json");
            JObject data = JObject.Parse(File.ReadAllText(path));
            ((JArray)data["Accounts"]).First(a => (string)a["Name"] == "admin")["FeatureRights"] = featureRights;
            File.WriteAllText(path, data.ToString());
        }

        [Fact]
        public void PrintIsRefusedWithoutThePrintRightAndOtherwiseAsksTheLicence()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                int id = site.Site.AddPagedDocument("Invoice", "page one");
                // The print dialog starts the PDF job as a print: the user's print right (the
                // older API's feature rights) is checked before the PDF is made.
                SetAdminFeatureRights(site, 64);
                string refused = site.Site.Start(Pdf, new[] { id.ToString() }, printing: true);
                Assert.Equal("FAILED: " + StringTable.GetString("NO_PRINT_RIGHTS_EXCEPTION"), site.Site.Wait(refused));

                SetAdminFeatureRights(site, -1);
                string token = site.Site.Start(Pdf, new[] { id.ToString() }, printing: true);
                Assert.StartsWith("FAILED: LICENSE_READER_EXCEPTION The licence file ", site.Site.Wait(token));
            }
        }

        [Fact]
        public void EmailMessageFileCarriesTheDocumentsElectronicFilesAsAttachments()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                byte[] minutes = Encoding.UTF8.GetBytes("minutes of the meeting");
                byte[] budget = Encoding.UTF8.GetBytes("<p>budget 2027</p>");
                int first = site.Site.AddDocument("Minutes", "text/plain", minutes);
                int second = site.Site.AddDocument("Budget", "text/html", budget);
                string token = site.Site.ExportEmailMessage("Papers for Tuesday", new[] { first.ToString(), second.ToString() });
                Assert.Equal("EXPORTED", site.Site.Wait(token));

                string[] download = site.Site.DownloadThroughPage(token).Split('|');
                Assert.True(download.Length == 3, download[0]);
                Assert.Equal("message/rfc822", download[0]);
                Assert.Contains(".eml", download[1]);
                string eml = Encoding.ASCII.GetString(Convert.FromBase64String(download[2]));
                Assert.StartsWith("X-Unsent: 1\r\n", eml);
                Assert.DoesNotContain("user@example.com", eml);
                Assert.Contains("Subject: Papers for Tuesday\r\n", eml);
                Assert.Contains("filename=\"Minutes.txt\"", eml);
                Assert.Contains("filename=\"Budget.html\"", eml);
                Assert.Contains(Convert.ToBase64String(minutes), eml);
                Assert.Contains(Convert.ToBase64String(budget), eml);
            }
        }

        [Fact]
        public void AStreamingCopyIsMadeOfAnElectronicFileAndAFailedCopyFailsItsCaller()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                Assert.Equal("copy: terms", site.Site.CopyForStreaming(site.Site.AddDocument("Contract", "text/plain", Encoding.UTF8.GetBytes("terms"))));
                // a document of pages only: reading its electronic file fails
                Assert.Equal("ObjectNotFoundException: The document has no electronic file.", site.Site.CopyForStreaming(site.Site.AddPagedDocument("Scan", "page one")));
            }
        }

        [Fact]
        public void ElectronicFileExportIsDownloadedByItsTokenUnderTheDocumentsName()
        {
            using (var site = new WebAccessSite<ExportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ExportDomain>.Repository, "admin", WebAccessSite<ExportDomain>.Password);
                byte[] content = Encoding.UTF8.GetBytes("minutes of the meeting");
                int id = site.Site.AddDocument("Minutes", "text/plain", content);
                string token = site.Site.Start(Download, new[] { id.ToString() });
                Assert.Equal("EXPORTED", site.Site.Wait(token));

                string[] page = site.Site.DownloadThroughPage(token).Split('|');
                Assert.True(page.Length == 3, page[0]);
                Assert.Equal("text/plain", page[0]);
                Assert.Contains("Minutes.txt", page[1]);
                Assert.Equal(content, Convert.FromBase64String(page[2]));

            }
        }

        [Fact]
        public void AnExportsLogIsReadOnTheSiteWhenItsSettingsTurnTheCloudFileStoreOff()
        {
            string site = Path.Combine(Path.GetTempPath(), "site015-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "Config"));
            File.WriteAllText(Path.Combine(site, "Config", "WebAccessConfig.xml"), "<WebAccessConfiguration TempPath=\"" + Path.Combine(site, "Temp") + "\" />");
            // the administrator's choice in the site's web.config: no cloud file store
            File.WriteAllText(Path.Combine(site, "web.config"),
                "<configuration><appSettings><add key=\"UseCloudFileStorage\" value=\"false\" /></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("export logs", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile,
            });
            try
            {
                var logs = (ExportLogDomain)domain.CreateInstanceAndUnwrap(typeof(ExportLogDomain).Assembly.FullName, typeof(ExportLogDomain).FullName);
                // a log with no line yet reads as empty, from the site's temp folder
                Assert.Equal("log: ", logs.ReadExportLog(site, Obnevio.WebAccess.Common.Util.Token.NewToken().ToString()));
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(site, true);
            }
        }
    }
}
