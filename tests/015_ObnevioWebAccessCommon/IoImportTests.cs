using System;
using System.Linq;
using System.Text;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.IoImport
{
    [Collection("Web app session")]
    public class ImportTests
    {
        private const string Mail =
            "Received: from mx.example.org by mail.example.org; Tue, 3 Mar 2026 10:15:02 +0000\r\n" +
            "From: \"Ann Smith\" <ann@example.org>\r\n" +
            "To: Bob Jones <bob@example.org>, carol@example.org\r\n" +
            "Cc: dave@example.org\r\n" +
            "Subject: =?utf-8?B?UXVhcnRlcmx5IHJlcG9ydA==?=\r\n" +
            "Date: Tue, 3 Mar 2026 10:14:00 +0000\r\n" +
            "X-Priority: 1 (Highest)\r\n" +
            "MIME-Version: 1.0\r\n" +
            "Content-Type: multipart/mixed; boundary=\"b1\"\r\n" +
            "\r\n" +
            "--b1\r\n" +
            "Content-Type: text/plain; charset=utf-8\r\n" +
            "\r\n" +
            "Figures attached.\r\n" +
            "--b1\r\n" +
            "Content-Type: text/csv; name=\"figures.csv\"\r\n" +
            "Content-Disposition: attachment; filename=\"figures.csv\"\r\n" +
            "Content-Transfer-Encoding: base64\r\n" +
            "\r\n" +
            "cTEsMTAKcTIsMjA=\r\n" +
            "--b1--\r\n";

        [Fact]
        public void AnUploadIsKeptUnderATokenAndTypedForTheImportByNameAndContent()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
                Assert.Equal("Image 70 scan.png moved", site.Site.Upload("scan.png", png));
                Assert.Equal("Text 5 notes.txt moved", site.Site.Upload("notes.txt", Encoding.UTF8.GetBytes("hello")));
                // An extension of the conversion list whose content is no image is imported as text.
                Assert.Equal("Text 5 fake.png moved", site.Site.Upload("fake.png", Encoding.UTF8.GetBytes("hello")));
                Assert.Equal("Electronic 5 report.docx moved", site.Site.Upload("report.docx", Encoding.UTF8.GetBytes("hello")));
                Assert.Equal("Briefcase 5 box.lfb moved", site.Site.Upload("box.lfb", Encoding.UTF8.GetBytes("hello")));
            }
        }

        [Fact]
        public void MigratingEntriesRunsAsAJobThatReportsTheEntriesItCouldNotMove()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                int id = site.Site.AddDocument("Contract", "text/plain", Encoding.UTF8.GetBytes("terms"));
                int archive = site.Site.AddVolume("Archive");
                Assert.Equal("FINISHED 100:  / again: gone", site.Site.Migrate(id.ToString(), archive));
                Assert.Equal("Archive", site.Site.VolumeOf(id));
                // A missing entry is named in the job's error text; the others are moved.
                Assert.Equal("FINISHED 100: MIGRATE_ERROR_PROMPT\nUnknown Entry: Entry 99999 not found. / again: gone", site.Site.Migrate(id + ";99999", 1));
                Assert.Equal("DEFAULT", site.Site.VolumeOf(id));
            }
        }

        [Fact]
        public void GeneratingTextMakesTheDocumentsPagesFromItsElectronicFile()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                int text = site.Site.AddDocument("Notes", "text/plain", Encoding.UTF8.GetBytes("first line\nsecond line"));
                Assert.Equal("ifilter COMPLETE: first line\r\nsecond line", site.Site.GenerateText(text).Replace(Environment.NewLine, "\r\n"));

                int pdf = site.Site.AddDocument("Scan", "application/pdf", Pdf("Page one text", "Page two text"));
                Assert.Equal("pdfimporter COMPLETE: Page one text | Page two text", site.Site.GenerateText(pdf));
            }
        }

        [Fact]
        public void CancelingOrFailingARunningTextGenerationKeepsItsStateAndMessage()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                // a long text (many pages), so the job still runs when it is stopped
                byte[] text = Encoding.UTF8.GetBytes(string.Join("\n", Enumerable.Range(1, 20000).Select(i => "line " + i)));
                Assert.Equal("CANCELED ", site.Site.StopTextGeneration(site.Site.AddDocument("Long", "text/plain", text), null));
                Assert.Equal("FAILED The disk is full", site.Site.StopTextGeneration(site.Site.AddDocument("Longer", "text/plain", text), "The disk is full"));
            }
        }

        [Fact]
        public void OcrOfADocumentIsSentToTheDistributedProcessingNode()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                int doc = site.Site.AddDocument("Scan", "application/pdf", Pdf("Page one text"));
                // the job gets as far as the processing client, which finds no node at the settings' scheduler
                Assert.Equal("Exception: No distributed processing node answers at :8108.", site.Site.StartOcr(doc));
            }
        }

        private static byte[] Pdf(params string[] pages)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                var document = new iTextSharp.text.Document();
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, ms);
                document.Open();
                for (int i = 0; i < pages.Length; i++)
                {
                    if (i > 0)
                        document.NewPage();
                    document.Add(new iTextSharp.text.Paragraph(pages[i]));
                }
                document.Close();
                return ms.ToArray();
            }
        }

        [Fact]
        public void AnUploadedEmlMailIsReadWithItsHeadersAndAttachments()
        {
            using (var site = new WebAccessSite<ImportDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDomain>.Repository, "admin", WebAccessSite<ImportDomain>.Password);
                string read = site.Site.ReadEmail("report.eml", Encoding.UTF8.GetBytes(Mail));
                Assert.Equal(
                    "Subject: Quarterly report\nFrom: Ann Smith <ann@example.org>\nTo: Bob Jones <bob@example.org>,  <carol@example.org>\n" +
                    "CC: dave@example.org\nSent: 2026-03-03 10:14:00Z\nPriority: 1\nAttachment: figures.csv (text/csv) q1,10\nq2,20\nWithout attachments: 0",
                    read);

                // bare addresses in a comma list are each a recipient
                read = site.Site.ReadEmail("report2.eml", Encoding.UTF8.GetBytes(Mail.Replace("Bob Jones <bob@example.org>,", "bob@example.org,")));
                Assert.Equal("To:  <bob@example.org>,  <carol@example.org>", read.Split('\n')[2]);
            }
        }
    }
}
