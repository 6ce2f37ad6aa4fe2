using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Xml.Linq;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.Config
{
    /// <summary>The configuration page's service, called as a local request of the web app reaches it.</summary>
    public sealed class ConfigDomain : WebAccessDomain
    {
        /// <summary>
        /// Calls the service on a local request, handed to it as ProcessRequest does (HttpContext.Current
        /// stays unset: in this domain it would turn the settings of the app to System.Web's).
        /// </summary>
        private T Call<T>(Func<ConfigurationPageService, T> call)
        {
            var service = new ConfigurationPageService();
            typeof(BaseWAIHttpHandler).GetField("m_context", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(service, new HttpContext(new CapturingWorkerRequest("/svc/ConfigurationPageService.ashx/Call", "")));
            return call(service);
        }

        private static string Describe(RepoConfigObj repo)
        {
            return repo.RepositoryName + "@" + repo.ServerName + " visible " + repo.IsVisible + " default " + repo.Default + " " + repo.ConnOpt
                + " users " + string.Join(",", repo.RepositoryTrusteeList.Select(t => t.TrusteeName + ":" + t.TrusteeType)) + " verified " + repo.TrusteesVerified;
        }

        /// <summary>The page's settings as it loads them: the repositories and the trace settings.</summary>
        public string Read()
        {
            WAConfigObj config = WAConfigObj.GetConfigObj();
            return string.Join("; ", config.RepoList.Select(Describe)) + "; trace " + config.WATracingEnabled + " " + config.WATracePath;
        }

        /// <summary>Hides the repository and lets two accounts sign in (UpdateRepository), and turns the web app's trace on (SaveDiagnosticsSettings).</summary>
        public string Change(string tracePath)
        {
            try
            {
                RepoConfigObj repo = WAConfigObj.GetConfigObj().RepoList.Single();
                RepoConfigObj changed = WAConfigObj.GetConfigObj().RepoList.Single();
                changed.IsVisible = false;
                changed.RepositoryTrusteeList = new[] { new TrusteeObj { TrusteeName = " jdoe" }, new TrusteeObj { TrusteeName = @"CORP\mary" } };
                RepoOperationResult updated = Call(s => s.UpdateRepository(repo, changed));
                WAConfigObj diagnostics = WAConfigObj.GetConfigObj();
                diagnostics.WATracePath = tracePath;
                diagnostics.WATracingEnabled = true;
                OperationResult saved = Call(s => s.SaveDiagnosticsSettings(diagnostics));
                return updated.Success + " " + Describe(updated.RepoConfig) + "; " + saved.Success + " trace " + saved.WAConfig.WATracingEnabled + " " + saved.WAConfig.WATracePath;
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>
        /// Signs visitors on with the Windows account (SaveLoginOption), then back to the default
        /// sign-in (UpdateRepository): "choice before; choice answered; choice read again".
        /// </summary>
        public string SwitchBackToTheDefaultSignIn()
        {
            RepoConfigObj repo = WAConfigObj.GetConfigObj().RepoList.Single();
            Call(s => s.SaveLoginOption(repo.ServerName, repo.RepositoryName, ConnectChoice.WindowsAccount, "", "", ""));
            RepoConfigObj changed = WAConfigObj.GetConfigObj().RepoList.Single();
            string before = changed.ConnOpt.ToString();
            changed.ConnOpt = ConnectChoice.ObnevioLogin;
            RepoOperationResult updated = Call(s => s.UpdateRepository(repo, changed));
            return before + "; " + updated.RepoConfig.ConnOpt + "; " + WAConfigObj.GetConfigObj().RepoList.Single().ConnOpt;
        }

        /// <summary>The page's tests of a repository's settings: a sign-in, the accounts of its list, a second registration.</summary>
        public string Test(string password)
        {
            try
            {
                RepoConfigObj repo = WAConfigObj.GetConfigObj().RepoList.Single();
                repo.RepositoryTrusteeList = new[] { new TrusteeObj { TrusteeName = "admin" }, new TrusteeObj { TrusteeName = "ghost" } };
                Call(s => s.SaveTrusteeList(repo));
                object invalid = Call(s => s.VerifyTrustees(false, "admin", password, TrusteeListType.Repository, repo));
                bool verified = WAConfigObj.GetConfigObj().RepoList.Single().TrusteesVerified;
                RepoOperationResult again = Call(s => s.RegisterRepository("localhost", "Repo", false, true, ConnectChoice.ObnevioLogin, "", "", ""));
                RepoOperationResult other = Call(s => s.RegisterRepository("localhost", "Other", false, true, ConnectChoice.ObnevioLogin, "", "", ""));
                RepoOperationResult ghost = Call(s => s.RegisterRepository("localhost", "Ghost", false, true, ConnectChoice.ObnevioLogin, "", "", ""));
                return "sign-in " + Call(s => s.TestConnection("localhost", "Repo", "admin", password, false)) + "/" + Call(s => s.TestConnection("localhost", "Repo", "admin", "wrong", false))
                    + "; unknown " + string.Join(",", (string[])invalid) + " verified " + verified
                    + "; register again " + again.Success + " " + again.ResultType + " " + again.Message
                    + "; register unknown " + ghost.Success + " " + ghost.Message
                    + "; registered " + string.Join(", ", WAConfigObj.GetConfigObj().RepoList.Select(r => r.RepositoryName + " " + r.ConnOpt + " default " + r.Default));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }
    }

    [Collection("Web app session")]
    public class ConfigurationTests
    {
        [Fact]
        public void TheConfigurationPageSavesARepositorysSettingsAndTheTraceInTheSettingsFile()
        {
            using (var site = new WebAccessSite<ConfigDomain>())
            {
                string trace = Path.Combine(site.Install, "Trace");
                Assert.Equal("Repo@localhost visible True default False ObnevioLogin users  verified False; trace False ", site.Site.Read());

                Assert.Equal("True Repo@localhost visible False default False ObnevioLogin users jdoe:ObnevioTrustee,CORP\\mary:WindowsTrustee verified False; True trace True " + trace,
                    site.Site.Change(trace));

                XElement settings = XElement.Load(Path.Combine(site.Install, "Config", "WebAccessConfig.xml"));
                XElement repository = settings.Element("Repositories").Element("Repository");
                Assert.Equal("false", (string)repository.Attribute("Visible"));
                Assert.Equal(new[] { "jdoe", "CORP\\mary" }, repository.Element("RepositoryTrusteeList").Elements("Trustee").Select(t => System.Xml.XmlConvert.DecodeName((string)t.Attribute("TrusteeName"))));
                Assert.Equal("Yes", (string)settings.Element("LoggingOptions").Attribute("WATracingEnabled"));

                Assert.Equal("WindowsAccount; ObnevioLogin; ObnevioLogin", site.Site.SwitchBackToTheDefaultSignIn());
            }
        }

        [Fact]
        public void TheConfigurationPageTestsASignInAndTheAccountsOfARepositorysList()
        {
            using (var site = new WebAccessSite<ConfigDomain>())
            {
                Directory.CreateDirectory(Path.Combine(site.Store, "Other"));

                Assert.Equal("sign-in True/False; unknown ghost verified False; register again False Failure The repository Repo on localhost is already registered."
                    + "; register unknown False The repository Ghost does not exist."
                    + "; registered Repo ObnevioLogin default False, Other ObnevioLogin default True",
                    site.Site.Test(WebAccessSite<ConfigDomain>.Password));
                Assert.False(Directory.Exists(Path.Combine(site.Store, "Ghost")));
            }
        }
    }

    /// <summary>ActionsWebService's calls on the signed-in browser session, as a request to the JSON service makes them.</summary>
    public sealed class ActionsDomain : WebAccessDomain
    {
        private T Call<T>(Func<ActionsWebService, T> call)
        {
            // the web app's folder, as the web server gives it: System.Web reads its settings from there once a request is current
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Obnevio.WebAccess.Common.Configuration.GetInstallPath());
            HttpContext.Current = Context;
            try
            {
                return call(new ActionsWebService());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private static string Pages(DocumentInfo document)
        {
            return string.Join(",", document.GetPageInfos().Select(p => p.ReadTextData()));
        }

        /// <summary>
        /// A new folder (twice the same name), then a new document in it cut from pages 2 and 3 of
        /// a three-page document, one asked for in a missing folder without creating it, and one
        /// copied from the new document with an empty page list: "folder; second folder; new
        /// document: pages; source's pages; the missing folder's reply; the copy's pages".
        /// </summary>
        public string CreateFolderAndCutPages()
        {
            try
            {
                WARepository repo = Repository("Repo");
                DocumentInfo scan = new DocumentInfo(repo.Session);
                scan.Create(Folder.GetRootFolder(repo.Session), "Scan", "DEFAULT", EntryNameOption.None);
                foreach (string text in new[] { "one", "two", "three" })
                {
                    scan.AppendPage().WriteTextData(text);
                }
                NewFolderInfo folder = Call(s => s.CreateNewFolder("Repo", "1", "Invoices", ""));
                NewFolderInfo again = Call(s => s.CreateNewFolder("Repo", "1", "Invoices", ""));
                Dictionary<string, object> made = Call(s => s.CreateNewDocumentByPages("Repo", "\\Invoices", "Invoice", -1, new MetadataChanges { fieldChanges = new FieldChangeInfo[0], tagChanges = new TagChangeInfo[0] }, false, scan.Id, "2;3", "CUT", 0, null, null));
                DocumentInfo invoice = Document.GetDocumentInfo((int)made["Id"], repo.Session);
                Dictionary<string, object> missing = Call(s => s.CreateNewDocumentByPages("Repo", "\\Receipts", "Receipt", -1, new MetadataChanges(), false, scan.Id, "1", "COPY", 0, null, null));
                // an empty page list stands for all the pages
                Dictionary<string, object> copied = Call(s => s.CreateNewDocumentByPages("Repo", "\\Invoices", "Copy", -1, new MetadataChanges { fieldChanges = new FieldChangeInfo[0], tagChanges = new TagChangeInfo[0] }, false, invoice.Id, "", "COPY", 0, null, null));
                return folder.Created + " " + Entry.GetEntryInfo(folder.Id, repo.Session).Path + "; " + again.Created + " " + Entry.GetEntryInfo(again.Id, repo.Session).Path
                    + "; " + invoice.Path + ": " + Pages(invoice) + " (source emptied " + made["SourceIsEmpty"] + "); " + Pages(Document.GetDocumentInfo(scan.Id, repo.Session)) + "; missing folder " + missing["Id"]
                    + "; all pages copied: " + Pages(Document.GetDocumentInfo((int)copied["Id"], repo.Session));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }
    }

    [Collection("Web app session")]
    public class ActionsTests
    {
        [Fact]
        public void AFolderIsCreatedAndPagesCutIntoANewDocumentThere()
        {
            using (var site = new WebAccessSite<ActionsDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ActionsDomain>.Repository, "admin", WebAccessSite<ActionsDomain>.Password);

                Assert.Equal("True \\Invoices; True \\Invoices (2); \\Invoices\\Invoice: two,three (source emptied False); one; missing folder -101; all pages copied: two,three",
                    site.Site.CreateFolderAndCutPages());
            }
        }
    }
}
