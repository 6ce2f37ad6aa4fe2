using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Xunit;
using Svc = Obnevio.WebAccess.App_Services.ConnectorIntegrationService;

namespace Obnevio.Tests.Connector
{
    /// <summary>
    /// The web app's session for the connector service: its web methods are called on the service
    /// object as ASP.NET calls them for a request of this session. Results come back as text.
    /// </summary>
    public sealed class ConnectorDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<ConnectorDomain>.Repository;

        public void UseSite(string installPath)
        {
            AppDomain.CurrentDomain.SetData(".appPath", installPath);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        private Session RepoSession
        {
            get { return (Session)Repository(Repo).Session; }
        }

        /// <summary>The template "Invoice" (Customer, Tags (multi-value), Status (list Open/Closed)) and the document \Inbox\Letter.</summary>
        public void Seed()
        {
            FieldInfo customer = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, RepoSession);
            FieldInfo tags = Field.Create(new FieldInfo { Name = "Tags", FieldType = FieldType.String, Length = 20, IsMultiValue = true }, false, RepoSession);
            FieldInfo status = new FieldInfo { Name = "Status", FieldType = FieldType.List };
            status.ListItems.Add("Open");
            status.ListItems.Add("Closed");
            status = Field.Create(status, false, RepoSession);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(customer);
            invoice.AddField(tags);
            invoice.AddField(status);
            Template.Create(invoice, false, RepoSession);
            FolderInfo inbox = new FolderInfo(RepoSession);
            inbox.Create(Folder.GetFolderInfo(1, RepoSession), "Inbox", EntryNameOption.None);
            new DocumentInfo(RepoSession).Create(inbox, "Letter", "", EntryNameOption.None);
        }

        private T Call<T>(Func<Svc, T> method)
        {
            HttpContext.Current = Context;
            try
            {
                return method(new Svc());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private static Svc.WAFieldValue Value(string name, params object[] values)
        {
            return new Svc.WAFieldValue { fieldName = name, fieldValue = values };
        }

        private int TemplateId
        {
            get { return Template.GetInfo("Invoice", RepoSession).Id; }
        }

        /// <summary>The entry's path, template and field values: "path [template] name=value|value; ...".</summary>
        private string Describe(int id)
        {
            EntryInfo entry = Entry.GetEntryInfo(id, RepoSession);
            return entry.Path + " [" + entry.TemplateName + "] " + string.Join("; ", entry.GetFieldValues()
                .Where(v => v.Value != null && !(v.Value is object[] && ((object[])v.Value).Length == 0))
                .Select(v => v.Key + "=" + (v.Value is object[] ? string.Join("|", (object[])v.Value) : v.Value)));
        }

        /// <summary>Login with the admin's password: the fault's message.</summary>
        public string Login()
        {
            try
            {
                return "signed in: " + Call(s => s.Login(Repo, "admin", WebAccessSite<ConnectorDomain>.Password, "10.0")).WAVersion;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>The templates (GetAllTemplates) with their fields' names (GetTemplateDefinition, GetFieldDefinitions).</summary>
        public string Templates()
        {
            return string.Join(", ", Call(s => s.GetAllTemplates(Repo)).Select(t =>
            {
                Svc.TemplateDefinition definition = Call(s => s.GetTemplateDefinition(Repo, t.id));
                return t.name + "(" + string.Join(" ", Call(s => s.GetFieldDefinitions(Repo, definition.fields.ToList())).Select(f => f.name)) + ")";
            }));
        }

        /// <summary>A field's definition by name: "name multi-value, list values".</summary>
        public string FieldByName(string name)
        {
            Svc.FieldDefinition field = Call(s => s.GetFieldDefinitionsByName(Repo, new List<string> { name })).Single();
            return field.name + " " + field.multiValue + " [" + string.Join(",", field.listValues ?? new string[0]) + "]";
        }

        /// <summary>CreateDocument in a path made on the way, with the template and field values.</summary>
        public string CreateDocument()
        {
            int id = Call(s => s.CreateDocument(Repo, "Invoice 8", "\\Invoices\\2026", true, 0, TemplateId, new List<Svc.WAFieldValue>
            {
                Value("Customer", "Acme"),
                Value("Tags", "red", "", "blue"),
                Value("Status", "Open"),
            }));
            return Describe(id);
        }

        /// <summary>A file uploaded in two chunks (UploadFile, UploadFileChunk), then imported as a document's file (ImportUploadedEdoc): "entry  .extension "contents"".</summary>
        public string ImportUploadedFile()
        {
            string token = Call(s => s.UploadFile(Repo, Encoding.ASCII.GetBytes("dear ")));
            token = Call(s => s.UploadFileChunk(Repo, token, Encoding.ASCII.GetBytes("customer")));
            int id = Call(s => s.ImportUploadedEdoc(Repo, "reply.txt", "\\Inbox", false, 0, TemplateId,
                new List<Svc.WAFieldValue> { Value("Customer", "Acme") }, "text/plain", token));
            DocumentInfo document = Document.GetDocumentInfo(id, RepoSession);
            string mimeType;
            using (StreamReader reader = new StreamReader(document.ReadEdoc(out mimeType)))
            {
                return Describe(id) + " ." + document.Extension + " \"" + reader.ReadToEnd() + "\"";
            }
        }

        /// <summary>GetConnectorSearchResultsEx with system and field columns ("Name Path Customer"), then GetConnectorSearchResults ("name [template] path").</summary>
        public string Search(string command)
        {
            Svc.ConnectorSearchResultEx result = Call(s => s.GetConnectorSearchResultsEx(Repo, new Svc.ConnectorSearchParams
            {
                searchCommand = command,
                systemColumns = new List<string> { "Name", "Path" },
                fieldColumns = new List<string> { "Customer" },
                options = new List<Svc.ConnectorSearchOption> { new Svc.ConnectorSearchOption { OptionName = "SortColumn", OptionValue = "Name" } },
            }));
            List<Svc.ConnectorSearchResult> plain = Call(s => s.GetConnectorSearchResults(Repo, command));
            return result.rowCount + ": " + string.Join("; ", result.rowData.Select(r =>
                string.Join(" ", r.systemColumns.Concat(r.fieldColumns).Select(d => Convert.ToString(d.ColumnValue)))))
                + " | " + string.Join("; ", plain.Select(r => r.name + " [" + r.templateName + "] " + r.path));
        }

        /// <summary>ApplyTemplateAndFieldChanges on \Inbox\Letter: the template set, Customer given, Tags appended twice.</summary>
        public string ApplyChanges()
        {
            int id = Entry.GetEntryInfo("\\Inbox\\Letter", RepoSession).Id;
            Call(s => { s.ApplyTemplateAndFieldChanges(Repo, new List<int> { id }, Svc.TemplateOperation.SetTemplate, TemplateId, new List<Svc.WAFieldValueUpdate>
            {
                new Svc.WAFieldValueUpdate { fieldUpdate = Value("Customer", "Acme"), replaceExisting = true },
                new Svc.WAFieldValueUpdate { fieldUpdate = Value("Tags", "red"), replaceExisting = false },
            }); return 0; });
            Call(s => { s.ApplyTemplateAndFieldChanges(Repo, new List<int> { id }, Svc.TemplateOperation.KeepTemplate, 0, new List<Svc.WAFieldValueUpdate>
            {
                new Svc.WAFieldValueUpdate { fieldUpdate = Value("Tags", "blue"), replaceExisting = false },
                new Svc.WAFieldValueUpdate { fieldUpdate = Value("Customer", "Beta"), replaceExisting = true },
            }); return 0; });
            return Describe(id);
        }

        /// <summary>A call's fault message, and the entries of \Inbox after it.</summary>
        private string FaultAndInbox(Func<Svc, int> method)
        {
            string outcome;
            try
            {
                outcome = "created " + Call(method);
            }
            catch (Exception e)
            {
                outcome = e.Message;
            }
            using (FolderListing listing = Folder.GetFolderInfo("\\Inbox", RepoSession).OpenFolderListing(new EntryListingSettings()))
            {
                return outcome + "; Inbox: " + string.Join(", ", listing.Select(r => (string)r[SystemColumn.Name]));
            }
        }

        /// <summary>CreateDocument in \Inbox with a value that is not in the list field's items.</summary>
        public string CreateWithValueNotInList()
        {
            return FaultAndInbox(s => s.CreateDocument(Repo, "Invoice 9", "\\Inbox", false, 0, TemplateId,
                new List<Svc.WAFieldValue> { Value("Customer", "Acme"), Value("Status", "Pending") }));
        }

        /// <summary>ImportEdoc of a text file into \Inbox.</summary>
        public string ImportEdoc()
        {
            return FaultAndInbox(s => s.ImportEdoc(Repo, "note.txt", "\\Inbox", false, 0, 0, null, "text/plain", Encoding.ASCII.GetBytes("note")));
        }

        /// <summary>The business processes the user may start (GetAllBusinessProcesses): "name: instructions; ...", or the fault's message.</summary>
        public string BusinessProcesses()
        {
            try
            {
                return string.Join("; ", Call(s => s.GetAllBusinessProcesses(Repo)).Select(p => p.Name + ": " + p.Instructions));
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>StartBusinessProcess on \Inbox\Letter: the workflow's answer, or the fault's message.</summary>
        public string StartBusinessProcess(int processId)
        {
            int id = Entry.GetEntryInfo("\\Inbox\\Letter", RepoSession).Id;
            try
            {
                return Call(s => s.StartBusinessProcess(Repo, new[] { id }, processId)).Single().DetailedErrorMessage;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>The volumes a document may be created on (GetVolumes).</summary>
        public string Volumes()
        {
            return string.Join(", ", Call(s => s.GetVolumes(Repo)).Select(v => v.id + ":" + v.name));
        }
    }

    /// <summary>The connector's web service, called as ASP.NET calls it for a signed-in session.</summary>
    [Collection("Web app session")]
    public class ConnectorServiceTests
    {
        private static WebAccessSite<ConnectorDomain> Site()
        {
            var site = new WebAccessSite<ConnectorDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<ConnectorDomain>.Repository, "admin", WebAccessSite<ConnectorDomain>.Password);
            site.Site.UseSite(site.Install);
            site.Site.Seed();
            return site;
        }

        [Fact]
        public void LoginEndsAtTheLicenceCheck()
        {
            using (var site = Site())
            {
                Assert.StartsWith("LICENSE_READER_EXCEPTION The licence file ", site.Site.Login());
            }
        }

        [Fact]
        public void TemplatesAndFieldsAreRead()
        {
            using (var site = Site())
            {
                Assert.Equal("Invoice(Customer Tags Status)", site.Site.Templates());
                Assert.Equal("Status False [Open,Closed]", site.Site.FieldByName("Status"));
            }
        }

        [Fact]
        public void ADocumentIsCreatedWithItsMetadataInANewPath()
        {
            using (var site = Site())
            {
                Assert.Equal("\\Invoices\\2026\\Invoice 8 [Invoice] Customer=Acme; Tags=red|blue; Status=Open", site.Site.CreateDocument());
            }
        }

        [Fact]
        public void AnUploadedFileIsImportedAsADocument()
        {
            using (var site = Site())
            {
                Assert.Equal("\\Inbox\\reply [Invoice] Customer=Acme .txt \"dear customer\"", site.Site.ImportUploadedFile());
            }
        }

        [Fact]
        public void ASearchListsTheWantedColumns()
        {
            using (var site = Site())
            {
                site.Site.CreateDocument();
                Assert.Equal("1: Invoice 8 \\Invoices\\2026\\Invoice 8 Acme | Invoice 8 [Invoice] \\Invoices\\2026\\Invoice 8", site.Site.Search("{[Invoice]:[Customer]=\"Acme\"}"));
            }
        }

        [Fact]
        public void TemplateAndFieldChangesAreAppliedAndAppended()
        {
            using (var site = Site())
            {
                Assert.Equal("\\Inbox\\Letter [Invoice] Customer=Beta; Tags=red|blue", site.Site.ApplyChanges());
            }
        }

        [Fact]
        public void ADocumentWhoseValuesAreRefusedIsNotLeftBehind()
        {
            using (var site = Site())
            {
                Assert.Equal("The value of field Status is not in its list.; Inbox: Letter", site.Site.CreateWithValueNotInList());
            }
        }

        [Fact]
        public void ImportIsRefusedWithoutTheImportRight()
        {
            using (var site = Site())
            {
                // the store's admin with the search right only
                string path = Path.Combine(site.Store, WebAccessSite<ConnectorDomain>.Repository, "repository.json");
                JObject data = JObject.Parse(File.ReadAllText(path));
                ((JArray)data["Accounts"]).First(a => (string)a["Name"] == "admin")["FeatureRights"] = (int)FeatureRights.Search;
                File.WriteAllText(path, data.ToString());

                Assert.Equal("Access denied.; Inbox: Letter", site.Site.ImportEdoc());
            }
        }

        /// <summary>Adds a business process as the workflow designer publishes one; its policy gives Everyone the access named.</summary>
        private static void AddBusinessProcess(WebAccessSite<ConnectorDomain> site, int id, string name, string instructions, string access)
        {
            string path = Path.Combine(site.Store, WebAccessSite<ConnectorDomain>.Repository, "repository.json");
            JObject data = JObject.Parse(File.ReadAllText(path));
            ((JArray)data["BusinessProcesses"]).Add(new JObject { ["Id"] = id, ["Name"] = name, ["Flags"] = 0, ["StartInstructions"] = instructions,
                ["SecurityPolicy"] = "<SecurityPolicy><Rule Trustee=\"S-1-1-0\" Access=\"" + access + "\" /></SecurityPolicy>" });
            File.WriteAllText(path, data.ToString());
        }

        [Fact]
        public void TheStartableBusinessProcessesAreListedPastOneThatCannotBeReadAndOnlyTheyStart()
        {
            using (var site = Site())
            {
                AddBusinessProcess(site, 7, "Review", "<StartingInstructions><Instructions>Check it</Instructions></StartingInstructions>", "View,Start");
                AddBusinessProcess(site, 8, "Broken", "<StartingInstructions>", "View,Start");
                AddBusinessProcess(site, 9, "Approve", "<StartingInstructions />", "View");

                Assert.Equal("Review: Check it", site.Site.BusinessProcesses());
                Assert.Equal("No workflow server is available to start business process 7.", site.Site.StartBusinessProcess(7));
                Assert.Equal("Access denied.", site.Site.StartBusinessProcess(9));
            }
        }

        [Fact]
        public void TheWritableVolumesAreListed()
        {
            using (var site = Site())
            {
                Assert.Equal("1:DEFAULT", site.Site.Volumes());
            }
        }
    }

    /// <summary>The served site's connector service, asked over HTTP (SOAP 1.1) by a connector that has not signed in.</summary>
    public class ConnectorHttpTests : IClassFixture<ServedWebAccessSite>
    {
        private readonly ServedWebAccessSite m_site;

        public ConnectorHttpTests(ServedWebAccessSite site)
        {
            m_site = site;
        }

        [Fact]
        public void TheTemplatesOfASessionNotSignedInAreRefused()
        {
            const string ns = "http://www.docvendor.example/webservices/webaccess8/";
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<GetAllTemplates xmlns=\"" + ns + "\"><repositoryName>Repo</repositoryName></GetAllTemplates></soap:Body></soap:Envelope>";
            ServedWebAccessSite.Reply reply = m_site.NewBrowser().Send("App_Services/ConnectorIntegrationService.asmx", "text/xml; charset=utf-8", envelope,
                "SOAPAction", "\"" + ns + "GetAllTemplates\"");

            Assert.Equal(500, reply.Status);
            Assert.Contains("<faultcode>soap:Server</faultcode>", reply.Body);
            Assert.Contains("System.Exception: INVALID_CONNECTION", reply.Body);
        }
    }
}
