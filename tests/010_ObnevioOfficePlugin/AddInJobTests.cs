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
using Obnevio.Tests.Support;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Obnevio.Tests.OutlookAddIn
{
    [CollectionDefinition("Office add-ins on the served site", DisableParallelization = true)]
    public class AddInSiteCollection : ICollectionFixture<ServedWebAccessSite>
    {
    }

    /// <summary>
    /// Office's part for an add-in job against the served web app, as the README's examples do:
    /// the add-ins' settings (Obnevio.OfficePlugin.dll.config) name the site's Office add-in
    /// service and its repository; what the add-in logs is kept; Office's UI thread pumps.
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

        public AddInHost(ServedWebAccessSite site)
        {
            m_original = File.ReadAllText(m_config);
            XDocument config = XDocument.Parse(m_original);
            foreach (XElement add in config.Descendants("add"))
            {
                if ((string)add.Attribute("key") == "ServiceUrl") add.SetAttributeValue("value", site.Url + "App_Services/OfficeIntegrationService.asmx");
                if ((string)add.Attribute("key") == "Repository") add.SetAttributeValue("value", ServedWebAccessSite.Repository);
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
    /// Outlook's jobs against the served site: the add-in signs in to the Office add-in service
    /// with the settings' sharing key. No web session can be shared (a sign-in to the web app ends
    /// at the licence refusal), so the service refuses the add-in's sign-in and the add-in reports it.
    /// </summary>
    [Collection("Office add-ins on the served site")]
    public class OutlookAddInJobTests
    {
        private readonly ServedWebAccessSite m_site;

        public OutlookAddInJobTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void SavingTheSelectedMailAsksTheServiceToSignIn()
        {
            using (var host = new AddInHost(m_site))
            {
                var outlook = new Outlook.Application();
                var mail = (Outlook.MailItem)outlook.CreateItem(Outlook.OlItemType.olMailItem);
                mail.Subject = "Budget";
                mail.Body = "Figures attached.";
                outlook.ActiveExplorer().AddToSelection(mail);
                var addIn = new SaveToLFOutlook();
                Array custom = new object[0];
                addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_External, null, ref custom);
                addIn.OnStartupComplete(ref custom);
                try
                {
                    var menu = (CommandBarPopup)outlook.ActiveExplorer().CommandBars["Menu Bar"].Controls[1];
                    menu.Controls.OfType<CommandBarButton>().Single(b => b.Tag == "LfOutlook2007lugin_SaveToLF").Execute();
                    host.PumpUntilLogged("End point of saving mail items thread process.");

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: INVALID_CONNECTION"));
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
        public void SavingTheSelectedMailsAttachmentsAsksTheServiceToSignIn()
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
                try
                {
                    var menu = (CommandBarPopup)outlook.ActiveExplorer().CommandBars["Menu Bar"].Controls[1];
                    menu.Controls.OfType<CommandBarButton>().Single(b => b.Tag == "LfOutlook2007lugin_SaveAttachToLF").Execute();
                    host.PumpUntilLogged("End point of saving attchment thread process.");

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: INVALID_CONNECTION") && l.Contains("SaveAttachmentsToLF"));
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
        /// A new mail is open and "Attach" is pressed in its ribbon: the user names the repository
        /// document \Plan in the add-in's dialog, and the add-in asks the service for it.
        /// </summary>
        [Fact]
        public void AttachingARepositoryDocumentAsksTheServiceToSignIn()
        {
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

                    string[] lines = host.Lines;
                    Assert.Contains(lines, l => l.Contains("[Error]") && l.Contains("OPServiceException: INVALID_CONNECTION") && l.Contains("HandleAttachLfDocument"));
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
