using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Obnevio.OfficePlugin;
using Obnevio.OfficePlugin.Base.Utility;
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
    /// that sign-in ends at the licence check; the add-in reports it.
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
        [Fact]
        public void SavingTheSelectedMailsAttachmentsStopsAtTheLicenceCheck()
        {
            string figures = Path.Combine(Path.GetTempPath(), "figures-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(figures, "Q1 12\nQ2 15\n");
            using (var host = new AddInHost(m_site))
            {
                var outlook = new Outlook.Application();
                var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
                mail.Subject = "Budget";
                mail.Body = "Figures attached.";
                mail.Attachments.Add(figures);
                outlook.ActiveExplorer().AddToSelection(mail);
                var addIn = new SaveToLFOutlook();
                Array custom = new object[0];
                addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                m_site.SignIn(addIn);
                try
                {
                    var menu = (CommandBarPopup)outlook.ActiveExplorer().CommandBars["Menu Bar"].Controls[1];
                    menu.Controls.OfType<CommandBarButton>().Single(b => b.Tag == "LfOutlook2007lugin_SaveAttachToLF").Execute();
                    host.PumpUntilLogged("End point of saving attchment thread process.");

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: LICENSE_READER_EXCEPTION") && l.Contains("SaveAttachmentsToLF"));
                }
                finally
                {
                    addIn.OnBeginShutdown(ref custom);
                    addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
                    File.Delete(figures);
                }
            }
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
