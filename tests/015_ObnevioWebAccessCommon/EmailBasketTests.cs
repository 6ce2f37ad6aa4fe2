using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.EmailBasket
{
    /// <summary>
    /// The e-mail basket as its dialog uses it: EmailBasketService's methods in a session of the
    /// web app begun behind the licence check.
    /// </summary>
    [Collection("Web app session")]
    public class EmailBasketTests
    {
        private const string Repo = WebAccessSite<EmailDomain>.Repository;

        [Fact]
        public void TwoDocumentsPutIntoTheBasketAreListed()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                int first = site.Site.AddDocument("Letter", "txt", "text/plain", Encoding.ASCII.GetBytes("dear all"));
                int second = site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("the plan"));
                site.Site.Add(first, second);
                Assert.Equal(new[] { first + " Letter edoc-txt-20", second + " Plan edoc-txt-20" }, site.Site.List());
            }
        }

        [Fact]
        public void AnItemRemovedLeavesTheOther()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                int first = site.Site.AddDocument("Letter", "txt", "text/plain", Encoding.ASCII.GetBytes("dear all"));
                int second = site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("the plan"));
                site.Site.Add(first, second);
                Assert.True(site.Site.Remove(first));
                Assert.Equal(new[] { second + " Plan edoc-txt-20" }, site.Site.List());
            }
        }

        [Fact]
        public void ADocumentDeletedAfterItWasPutIntoTheBasketLeavesTheOthersPreview()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                int first = site.Site.AddDocument("Letter", "txt", "text/plain", Encoding.ASCII.GetBytes("dear all"));
                int second = site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("the plan"));
                site.Site.Add(first, second);
                site.Site.Delete(first);
                Assert.Equal(new[] { "Plan: " + Repo + "\\Plan" }, site.Site.PathPreviews());
            }
        }

        [Fact]
        public void TheMessageFileForTheMailProgramCarriesTheDocumentsFile()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                byte[] content = Encoding.ASCII.GetBytes("dear all, see the plan");
                site.Site.Add(site.Site.AddDocument("Letter", "txt", "text/plain", content));

                string token = site.Site.SendEx(useOutlook: true, to: null);
                Assert.Equal("EXPORTED", site.Site.Wait(token));
                string[] download = site.Site.Download(token).Split('|');
                Assert.Equal("message/rfc822", download[0]);
                string message = Encoding.ASCII.GetString(Convert.FromBase64String(download[2]));
                Assert.StartsWith("X-Unsent: 1", message);
                var attachment = Mime.Attachments(message).Single();
                Assert.Equal("Letter.txt", attachment.Key);
                Assert.Equal(content, attachment.Value);
                Assert.Empty(site.Site.List());
            }
        }

        [Fact]
        public void TheBasketIsSentThroughTheMailServerTheSettingsName()
        {
            using (var smtp = new SmtpListener())
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.UseMailServer(site.Install, smtp.Port, "webaccess@example.com");
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                byte[] content = Encoding.ASCII.GetBytes("the plan, in full");
                site.Site.Add(site.Site.AddDocument("Plan", "txt", "text/plain", content));

                Assert.Null(site.Site.SendEx(useOutlook: false, to: "ann@example.com; bob@example.com"));
                string message = smtp.Received(TimeSpan.FromSeconds(60));
                Assert.Equal(new[] { "<webaccess@example.com>", "<ann@example.com>", "<bob@example.com>" }, smtp.Envelope);
                Assert.Contains("Subject: The plan", message);
                var attachment = Mime.Attachments(message).Single();
                Assert.Equal("Plan.txt", attachment.Key);
                Assert.Equal(content, attachment.Value);
                Assert.Contains("CopiedOutOfRepository", site.AuditEvents());
            }
        }

        [Fact]
        public void SentAsOneZipFileTheMessageCarriesBothDocuments()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                site.Site.Add(site.Site.AddDocument("Letter", "txt", "text/plain", Encoding.ASCII.GetBytes("dear all")),
                    site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("the plan")));

                string token = site.Site.SendEx(useOutlook: true, to: null, sendAs: 2);
                Assert.Equal("EXPORTED", site.Site.Wait(token));
                string message = Encoding.ASCII.GetString(Convert.FromBase64String(site.Site.Download(token).Split('|')[2]));
                var zip = Mime.Attachments(message).Single();
                Assert.Equal("DOCUMENTS.zip", zip.Key);
                using (var archive = new System.IO.Compression.ZipArchive(new MemoryStream(zip.Value)))
                {
                    Assert.Equal(new[] { "Letter.txt:dear all", "Plan.txt:the plan" },
                        archive.Entries.Select(e => e.Name + ":" + new StreamReader(e.Open()).ReadToEnd()).OrderBy(n => n).ToArray());
                }
            }
        }

        [Fact]
        public void SendingWithoutAMailServerIsRefusedAndTheBasketKept()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                int id = site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("x"));
                site.Site.Add(id);
                Assert.Equal(Obnevio.WebAccess.Resources.StringTable.GetString("EMAIL_UNAVAILABLE_FOR_INSTALLATION_ERROR"), site.Site.TrySend("ann@example.com"));
                Assert.Equal(new[] { id + " Plan edoc-txt-20" }, site.Site.List());
            }
        }

        [Fact]
        public void SharingIsRefusedWhileSecureShareIsOff()
        {
            using (var site = new WebAccessSite<EmailDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<EmailDomain>.Password);
                site.Site.Add(site.Site.AddDocument("Plan", "txt", "text/plain", Encoding.ASCII.GetBytes("x")));
                Assert.Equal("Secure Share is not enabled", site.Site.Share());
            }
        }
    }

    /// <summary>The parts of a MIME message that carry a file name: name and decoded bytes.</summary>
    internal static class Mime
    {
        public static List<KeyValuePair<string, byte[]>> Attachments(string message)
        {
            var result = new List<KeyValuePair<string, byte[]>>();
            string boundary = Regex.Match(message, "boundary=\"?([^\";\r\n]+)\"?").Groups[1].Value;
            foreach (string part in message.Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0)
                    continue;
                string headers = part.Substring(0, split);
                Match name = Regex.Match(headers, "name=\"?([^\";\r\n]+)\"?");
                if (!name.Success)
                    continue;
                string body = part.Substring(split + 4).Trim();
                result.Add(new KeyValuePair<string, byte[]>(name.Groups[1].Value, Convert.FromBase64String(Regex.Replace(body, "\\s", ""))));
            }
            return result;
        }
    }

    /// <summary>A mail server on 127.0.0.1 that takes one message and keeps it.</summary>
    internal sealed class SmtpListener : IDisposable
    {
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ManualResetEvent m_received = new ManualResetEvent(false);
        private string m_message;

        public List<string> Envelope { get; } = new List<string>();

        public SmtpListener()
        {
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public string Received(TimeSpan timeout)
        {
            Assert.True(m_received.WaitOne(timeout), "no message reached the mail server");
            return m_message;
        }

        private void Serve()
        {
            try
            {
                using (TcpClient client = m_listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
                using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                {
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
                        if (command == "MAIL" || command == "RCPT")
                        {
                            Envelope.Add(line.Substring(line.IndexOf(':') + 1).Trim());
                        }
                        if (command == "DATA")
                        {
                            writer.WriteLine("354 go on");
                            StringBuilder data = new StringBuilder();
                            while ((line = reader.ReadLine()) != null && line != ".")
                            {
                                data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                            }
                            m_message = data.ToString();
                            writer.WriteLine("250 kept");
                            m_received.Set();
                        }
                        else if (command == "QUIT")
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            writer.WriteLine("250 ok");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The listener is stopped when the test ends.
            }
        }

        public void Dispose()
        {
            m_listener.Stop();
        }
    }

    /// <summary>The web app's session that the e-mail basket's dialog talks to through EmailBasketService.</summary>
    public sealed class EmailDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<EmailDomain>.Repository;

        /// <summary>Names a mail server on this machine and a reply address in the web app's settings, and reads them again.</summary>
        public void UseMailServer(string installPath, int port, string replyEmail)
        {
            string file = Path.Combine(installPath, "Config", "WebAccessConfig.xml");
            File.WriteAllText(file, File.ReadAllText(file).Replace("</WebAccessConfiguration>",
                "<MailSettings Host=\"127.0.0.1\" Port=\"" + port + "\" ReplyEmail=\"" + replyEmail + "\" /></WebAccessConfiguration>"));
            Configuration.SetConfiguration(new WAConfiguration(installPath));
        }

        public int AddDocument(string name, string extension, string mimeType, byte[] content)
        {
            WARepository repo = Repository(Repo);
            DocumentInfo doc = new DocumentInfo(repo.Session);
            doc.Create(Folder.GetRootFolder(repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            doc.SetExtension(extension);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            return doc.Id;
        }

        /// <summary>Puts the documents' electronic files into the basket, as the "e-mail" action does.</summary>
        public void Add(params int[] ids)
        {
            Call(service => service.UpdateEmailBasket(Repo, ids.Select(id => new BasketUpdateAttachmentInfo(id, "", true, 0, Repo)).ToArray(), true, false));
        }

        /// <summary>Deletes the document from the repository, as another user may.</summary>
        public void Delete(int id)
        {
            Entry.Delete(id, Repository(Repo).Session);
        }

        /// <summary>The previews the send dialog shows for the basket sent as paths ("send as" 3).</summary>
        public string[] PathPreviews()
        {
            return Call(service => service.GetPreviewLinkUrls(3)).Select(preview => preview.PreviewLinkURL).ToArray();
        }

        /// <summary>The basket's listing: "entry id, name, icon class" per item.</summary>
        public string[] List()
        {
            return Call(service => service.GetListing(Repo)).Select(item => item.emailEntryID + " " + item.entryName + " " + item.iconPath).ToArray();
        }

        /// <summary>Removes the item of the document from the basket.</summary>
        public bool Remove(int id)
        {
            string attachmentId = Call(service => service.GetListing(Repo)).Single(item => item.emailEntryID == id).attachmentID;
            return Call(service => service.DeleteAttachments(new[] { attachmentId }));
        }

        /// <summary>Sends the basket as files ("send as" 1; 2: in one zip file), for the mail program or through the mail server; returns the service's answer.</summary>
        public string SendEx(bool useOutlook, string to, int sendAs = 1)
        {
            return Call(service => service.SendEmailEx(Repo, new SendEmailExParams
            {
                sendAs = sendAs, imageFormat = (int)WA_Document_Format.DOCUMENT_FORMAT_PDF, useOutlook = useOutlook,
                emailDestination = to, emailSubject = "The plan", emailMessage = "Here it is.",
            }));
        }

        /// <summary>Sends the basket; the refusal's message, or the service's answer.</summary>
        public string TrySend(string to)
        {
            try
            {
                return SendEx(false, to);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Shares the basket by a secure share link; the refusal's message, or the token.</summary>
        public string Share()
        {
            try
            {
                return Call(service => service.FileShare(Repo, new SendEmailExParams { emailDestination = "ann@example.com", shareExpirationInDays = 7 }));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>Waits for the job to end; "STATE" or "FAILED: message".</summary>
        public string Wait(string token)
        {
            WARepository repo = Repository(Repo);
            DateTime until = DateTime.Now.AddSeconds(60);
            while (true)
            {
                ExportEntry entry = ExportServiceManager.Instance.GetExportEntry(Token.Parse(token), repo, true);
                ExportState state = entry.Status.State;
                if (state == ExportState.FAILED)
                    return "FAILED: " + entry.Status.FailMsg;
                if (state == ExportState.EXPORTED || DateTime.Now > until)
                    return state.ToString();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Requests Dialogs/Export/GetExportFile.aspx?token=…&amp;repo=… in this session (the page's
        /// own code): "content type|content disposition|body as base64".
        /// </summary>
        public string Download(string token)
        {
            return DownloadExport(token, Repo);
        }

        /// <summary>Calls the service in this session's request, as the handler does for the dialog's request.</summary>
        private T Call<T>(Func<EmailBasketService, T> method)
        {
            BeginRequest();
            try
            {
                return method(new EmailBasketService());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
