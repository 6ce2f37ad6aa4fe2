using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Obnevio.OfficePlugin;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Connector;
using Obnevio.OfficePlugin.Operation.ComponentModel.Outlook;
using Obnevio.OfficePlugin.UI;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obnevio.Tests.OutlookAddIn
{
    [CollectionDefinition("Office add-ins on the hosted site", DisableParallelization = true)]
    public class AddInSiteCollection : ICollectionFixture<HostedWebAccessSite>
    {
    }

    /// <summary>
    /// Office's part for an add-in job against the hosted web app, as the README's examples do:
    /// the add-ins' settings (Obnevio.OfficePlugin.dll.config) name the site's Office add-in
    /// service, its repository and the key of the user's shared web session; what the add-in logs
    /// is kept; Office's UI thread pumps.
    /// </summary>
    public sealed class AddInHost : IDisposable
    {
        private readonly string m_config = typeof(OPSettings).Assembly.Location + ".config";
        private readonly string m_original;
        private readonly Listener m_log = new Listener();

        private sealed class Listener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { lock (Lines) Lines.Add(message); }
            public override void WriteLine(string message) { lock (Lines) Lines.Add(message); }
        }

        public AddInHost(HostedWebAccessSite site)
        {
            m_original = File.ReadAllText(m_config);
            XDocument config = XDocument.Parse(m_original);
            foreach (XElement add in config.Descendants("add"))
            {
                if ((string)add.Attribute("key") == "ServiceUrl") add.SetAttributeValue("value", site.ServiceUrl);
                if ((string)add.Attribute("key") == "Repository") add.SetAttributeValue("value", HostedWebAccessSite.Repository);
                if ((string)add.Attribute("key") == "SharingKey") add.SetAttributeValue("value", site.SharedSession());
            }
            config.Save(m_config);
            Trace.Listeners.Add(m_log);
        }

        public string[] Lines
        {
            get { lock (m_log.Lines) return m_log.Lines.ToArray(); }
        }

        /// <summary>
        /// Runs this thread's dispatcher, as Office's UI thread does, until the line is logged (or
        /// a minute has passed); the user presses OK in each of the add-in's dialogs.
        /// </summary>
        public void PumpUntilLogged(string text)
        {
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher.CurrentDispatcher) { Interval = TimeSpan.FromMilliseconds(100) };
            Stopwatch watch = Stopwatch.StartNew();
            timer.Tick += (s, e) =>
            {
                if (Lines.Any(l => l.Contains(text)) || watch.Elapsed > TimeSpan.FromMinutes(1)) frame.Continue = false;
                foreach (Form dialog in System.Windows.Forms.Application.OpenForms.OfType<OPDialog>().Where(d => d.Visible).ToArray())
                    dialog.BeginInvoke(new Action(() => dialog.DialogResult = DialogResult.OK));
            };
            timer.Start();
            Dispatcher.PushFrame(frame);
            timer.Stop();
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_log);
            File.WriteAllText(m_config, m_original);
        }
    }

    /// <summary>
    /// Outlook's jobs against the hosted site, the add-in holding a connection signed in behind the
    /// licence check. "Save to Obnevio" and "Save attachments" do not use it: each makes a
    /// connection of its own, which signs in (Authenticate) on the user's shared web session, and
    /// that sign-in ends at the licence check; the add-in reports it. Their saves are tried behind
    /// the sign-in with the site's signed-in connector.
    /// </summary>
    [Collection("Office add-ins on the hosted site")]
    public class OutlookAddInJobTests
    {
        private readonly HostedWebAccessSite m_site;

        public OutlookAddInJobTests(HostedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void SavingTheSelectedMailsStopsAtTheLicenceCheck()
        {
            using (var host = new AddInHost(m_site))
            {
                var outlook = new Outlook.Application();
                var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
                mail.Subject = "Budget";
                mail.Body = "Figures attached.";
                outlook.ActiveExplorer().AddToSelection(mail);
                var reply = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
                reply.Subject = "Re: Budget";
                reply.Body = "Thanks.";
                outlook.ActiveExplorer().AddToSelection(reply);
                var addIn = new SaveToLFOutlook();
                Array custom = new object[0];
                addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                m_site.SignIn(addIn);
                try
                {
                    var menu = (CommandBarPopup)outlook.ActiveExplorer().CommandBars["Menu Bar"].Controls[1];
                    menu.Controls.OfType<CommandBarButton>().Single(b => b.Tag == "LfOutlook2007lugin_SaveToLF").Execute();
                    host.PumpUntilLogged("End point of saving mail items thread process.");

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: LICENSE_READER_EXCEPTION") && l.Contains("SaveMailItemsThreadProc"));
                    Assert.Contains(lines, l => l.Contains("End point of saving mail items thread process."));
                }
                finally
                {
                    addIn.OnBeginShutdown(ref custom);
                    addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                }
            }
        }

        /// <summary>
        /// Runs the job's own save (save: SaveMailItemsToLF or SaveAttachmentsToLF) past the
        /// connection it makes, on an import thread as the job does: the mails cached as the button
        /// handlers cache them, the site's connector signed in behind the licence check, and
        /// Office's UI thread pumping until the save logs its end.
        /// </summary>
        private void SaveBehindTheSignIn(string save, string finished, params Outlook.MailItem[] mails)
        {
            using (var host = new AddInHost(m_site))
            {
                var addIn = new SaveToLFOutlook();
                Array custom = new object[0];
                addIn.OnConnection(mails[0].Application, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
                object saver = typeof(SaveToLFOutlook).GetField("docSaver", own).GetValue(addIn);
                Type job = saver.GetType().BaseType;
                var cache = (ConcurrentDictionary<Guid, object>)job.GetField("_allEmailItems", own).GetValue(saver);
                List<Guid> ids = mails.Select(mail => { Guid id = Guid.NewGuid(); cache[id] = mail; return id; }).ToList();
                MethodInfo method = job.GetMethods(own).Single(m => m.Name == save && m.GetParameters()[3].ParameterType == typeof(List<Guid>));
                string sharingKey;
                Exception error = null;
                using (OPWebServiceConnector connector = m_site.SignedInConnector(out sharingKey))
                using (var progress = new OutlookImportProgress(IntPtr.Zero))
                {
                    var thread = new Thread(() =>
                    {
                        try { method.Invoke(saver, new object[] { progress, connector, "", ids, EmailImportFlags.None, null }); }
                        catch (TargetInvocationException e) { error = e.InnerException; }
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    host.PumpUntilLogged(finished);
                    thread.Join();
                }
                addIn.OnBeginShutdown(ref custom);
                addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                Assert.Null(error);
            }
        }

        private static Outlook.MailItem Mail(Outlook.Application outlook, string subject, string body, params string[] attachments)
        {
            var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
            mail.Subject = subject;
            mail.Body = body;
            foreach (string attachment in attachments)
            {
                string file = Path.GetTempFileName();
                File.WriteAllText(file, attachment + " v1");
                mail.Attachments.Add(file, DisplayName: attachment);
                File.Delete(file);
            }
            return mail;
        }

        private byte[] Document(string path, string extension)
        {
            var document = (DocumentInfo)Entry.GetEntryInfo(path, m_site.RepositorySession());
            Assert.Equal(extension, document.Extension);
            string mimeType;
            using (Stream edoc = document.ReadEdoc(out mimeType))
            using (var content = new MemoryStream())
            {
                edoc.CopyTo(content);
                return content.ToArray();
            }
        }

        /// <summary>
        /// "Save to Obnevio" with two mails, behind the sign-in: both arrive in the repository's
        /// root as message documents named by their subjects, holding their body and attachments.
        /// </summary>
        [Fact]
        public void TheSelectedMailsArriveAsMessageDocuments()
        {
            var outlook = new Outlook.Application();
            SaveBehindTheSignIn("SaveMailItemsToLF", "Finish to save mail items.",
                Mail(outlook, "Minutes", "Agreed.", "minutes.txt"), Mail(outlook, "Agenda", "Items below."));

            using (var minutes = new MsgReader.Outlook.Storage.Message(new MemoryStream(Document("\\Minutes", "msg"))))
            using (var agenda = new MsgReader.Outlook.Storage.Message(new MemoryStream(Document("\\Agenda", "msg"))))
            {
                Assert.Equal(new[] { "Minutes", "Agreed." }, new[] { minutes.Subject, minutes.BodyText.Trim() });
                var attachment = (MsgReader.Outlook.Storage.Attachment)minutes.Attachments.Single();
                Assert.Equal(new[] { "minutes.txt", "minutes.txt v1" }, new[] { attachment.FileName, System.Text.Encoding.ASCII.GetString(attachment.Data) });
                Assert.Equal(new[] { "Agenda", "Items below." }, new[] { agenda.Subject, agenda.BodyText.Trim() });
                Assert.Empty(agenda.Attachments);
            }
        }

        /// <summary>
        /// "Save attachments" on a mail with two, behind the sign-in: each arrives in the
        /// repository's root as a document of its own with its contents.
        /// </summary>
        [Fact]
        public void TheMailsAttachmentsArriveAsDocuments()
        {
            SaveBehindTheSignIn("SaveAttachmentsToLF", "Finish to save attachment.",
                Mail(new Outlook.Application(), "Budget", "Figures attached.", "figures.txt", "forecast.csv"));

            Assert.Equal("figures.txt v1", System.Text.Encoding.ASCII.GetString(Document("\\figures", "txt")));
            Assert.Equal("forecast.csv v1", System.Text.Encoding.ASCII.GetString(Document("\\forecast", "csv")));
        }

        /// <summary>
        /// A new mail is open and "Attach" is pressed in its ribbon, the add-in signed in behind the
        /// licence check: the user names the repository document \Plan in the add-in's dialog, and
        /// it becomes the mail's attachment.
        /// </summary>
        [Fact]
        public void ARepositoryDocumentIsAttachedToTheOpenMail()
        {
            var session = m_site.RepositorySession();
            var plan = new DocumentInfo(session);
            plan.Create(Folder.GetFolderInfo(1, session), "Plan", "", EntryNameOption.None);
            using (Stream edoc = plan.WriteEdoc("text/plain", 7))
                edoc.Write(System.Text.Encoding.ASCII.GetBytes("plan v1"), 0, 7);
            using (var host = new AddInHost(m_site))
            using (var user = new System.Windows.Forms.Timer { Interval = 100 })
            {
                var outlook = new Outlook.Application();
                var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
                mail.Display();
                var addIn = new SaveToLFOutlook();
                Array custom = new object[0];
                addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                m_site.SignIn(addIn);
                user.Tick += (s, e) =>
                {
                    foreach (AttachDocumentDialog dialog in System.Windows.Forms.Application.OpenForms.OfType<AttachDocumentDialog>().Where(d => d.Visible).ToArray())
                    {
                        Control paths = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<TextBox>().First();
                        paths.Text = "\\Plan";
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                user.Start();
                try
                {
                    addIn.Action(new RibbonControl("attachButton"));

                    Assert.Equal(1, mail.Attachments.Count);
                    Assert.Equal("Plan.txt", mail.Attachments[1].DisplayName);
                    string attached = Path.GetTempFileName();
                    mail.Attachments[1].SaveAsFile(attached);
                    Assert.Equal("plan v1", File.ReadAllText(attached));
                    File.Delete(attached);
                }
                finally
                {
                    addIn.OnBeginShutdown(ref custom);
                    addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                }
            }
        }
    }
}
