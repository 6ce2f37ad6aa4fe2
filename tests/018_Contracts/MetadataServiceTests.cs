using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.Metadata
{
    [Collection("Web app session")]
    public class MetadataServiceTests
    {
        private static WebAccessSite<MetadataServiceDomain> Site()
        {
            var site = new WebAccessSite<MetadataServiceDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<MetadataServiceDomain>.Repository, "admin", WebAccessSite<MetadataServiceDomain>.Password);
            site.Site.Seed(site.Install);
            return site;
        }

        [Fact]
        public void GetMetadataReadsTheTemplateFieldsAndTags()
        {
            using (var site = Site())
            {
                Assert.Equal("Invoice: Amount=125.5; Customer=Acme tags: Paid", site.Site.GetMetadata("Invoice 7"));
            }
        }

        [Fact]
        public void UpdateMetadataStoresTheNewFieldValue()
        {
            using (var site = Site())
            {
                Assert.Equal("modified 1, stored Amount=125.5, Customer=Globex", site.Site.UpdateField("Invoice 7", "Customer", "Globex"));
                Assert.Equal("Invoice: Amount=125.5; Customer=Globex tags: Paid", site.Site.GetMetadata("Invoice 7"));
            }
        }

        [Fact]
        public void ABackgroundLoadGivesTheSummaryByItsToken()
        {
            using (var site = Site())
            {
                Assert.Equal("FINISHED 100%: Invoice: Amount=125.5; Customer=Acme", site.Site.LoadInBackground("Invoice 7"));
            }
        }

        [Fact]
        public void AVersionShowsTheFieldValuesItWasKeptWith()
        {
            using (var site = Site())
            {
                site.Site.PutUnderVersionControl("Invoice 7");
                Assert.Equal("modified 1, stored Amount=125.5, Customer=Globex", site.Site.UpdateField("Invoice 7", "Customer", "Globex"));
                Assert.Equal("Invoice: Amount=125.5; Customer=Acme", site.Site.GetVersionFields("Invoice 7", 1));
            }
        }

        [Fact]
        public void ADocumentOffersTheClassificationLevelsItMayTake()
        {
            using (var site = Site())
            {
                Assert.Equal("0", site.Site.ClassificationLevels("Invoice 7"));
            }
        }

        [Fact]
        public void OutlookSettingsGiveTemplatesFieldsAndTheUsersImportChoices()
        {
            using (var site = Site())
            {
                Assert.Equal("templates: Invoice[Amount,Customer]; fields: Amount, Customer; template Invoice, Customer<-SenderName; parent folder template True",
                    site.Site.OutlookSettings("Customer", "SenderName"));
            }
        }

        [Fact]
        public void EachDependentFieldGetsItsChoicesEvenWithoutRules()
        {
            using (var site = Site())
            {
                // The template's fields have no dynamic rules: each keeps the empty choice alone.
                Assert.Equal("2 lists: [], []", site.Site.DependentFieldChoices("Invoice", "Amount", "Customer"));
            }
        }

        [Fact]
        public void PickersListTheReadableFieldsAndTheTags()
        {
            using (var site = Site())
            {
                Assert.Equal("fields: Amount, Customer; tags: Paid, Urgent", site.Site.PickerLists());
            }
        }
    }

    /// <summary>
    /// The web app's session for the metadata service: a template Invoice (Amount, Customer), the
    /// document \Invoice 7 using it with the tag Paid, and the tag Urgent; the service's methods
    /// are called in the session's request as the handler calls them.
    /// </summary>
    public sealed class MetadataServiceDomain : WebAccessDomain
    {
        private readonly Dictionary<string, int> m_ids = new Dictionary<string, int>();
        private const string Repo = WebAccessSite<MetadataServiceDomain>.Repository;

        private string m_install;

        public void Seed(string installPath)
        {
            m_install = installPath;
            MetadataSerializer.MetadataCacheDir = Path.Combine(installPath, "cache");
            Session session = (Session)Repository(Repo).Session;
            FieldInfo amount = Field.Create(new FieldInfo { Name = "Amount", FieldType = FieldType.Number }, false, session);
            FieldInfo customer = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, session);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(amount);
            invoice.AddField(customer);
            Template.Create(invoice, false, session);
            DocumentInfo invoice7 = new DocumentInfo(session);
            invoice7.Create(Folder.GetFolderInfo(1, session), "Invoice 7", "", EntryNameOption.None);
            invoice7.SetTemplate("Invoice");
            FieldValueCollection values = new FieldValueCollection();
            values.Add("Customer", "Acme");
            values.Add("Amount", 125.5m);
            invoice7.SetFieldValues(values);
            invoice7.Save();
            invoice7.AssignTag(Tag.Create(new TagInfo { Name = "Paid" }, false, session), "");
            Tag.Create(new TagInfo { Name = "Urgent" }, false, session);
            m_ids["Invoice 7"] = invoice7.Id;
        }

        /// <summary>The fields and tags sections of MetadataService.GetMetadata: "template: field=value; ... tags: tag, ...".</summary>
        public string GetMetadata(string name)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                PartialMetadataInfo info = new MetadataService().GetMetadata(Repo, new[] { m_ids[name] },
                    (int)(MetadataSummary.MetadataInfoFlags.Fields | MetadataSummary.MetadataInfoFlags.Tags));
                var fields = (Dictionary<string, object>)info["Fields"];
                var tags = (EntryTagInfo[])info["Tags"];
                WARepository repo = Repository(Repo);
                return fields["templateName"] + ": " + string.Join("; ", ((EntryFieldValue[])fields["templateFields"]).Select(f => f.name + "=" + f.strValue))
                    + " tags: " + string.Join(", ", tags.Select(t => repo.TagCache.GetTagInfo(t.tagId, repo).Name));
            });
        }

        /// <summary>
        /// Starts a load through MetadataService.StartLoad and reads its result by the token
        /// (the progress call of background operations), waiting up to 60 seconds.
        /// </summary>
        public string LoadInBackground(string name)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                string token = new MetadataService().StartLoad(new MetadataLoadParameters { Repository = Repo, Entries = new[] { m_ids[name] }, Flags = (int)MetadataSummary.MetadataInfoFlags.Fields });
                WARepository repo = Repository(Repo);
                DateTime deadline = DateTime.UtcNow.AddSeconds(60);
                AsynchronousBaseClassResult result = AsynchronousBaseClass.GetResult(repo, Token.Parse(token));
                while ((result.State == AsynchronousBaseClass_State.NOT_STARTED || result.State == AsynchronousBaseClass_State.PROCESSING) && DateTime.UtcNow < deadline)
                {
                    System.Threading.Thread.Sleep(100);
                    result = AsynchronousBaseClass.GetResult(repo, Token.Parse(token));
                }
                var fields = (Dictionary<string, object>)((PartialMetadataInfo[])result.Result)[0]["Fields"];
                return result.State + " " + result.PercentComplete + "%" + result.ErrorMessage + ": " + fields["templateName"] + ": "
                    + string.Join("; ", ((EntryFieldValue[])fields["templateFields"]).Select(f => f.name + "=" + f.strValue));
            });
        }

        /// <summary>The fields section of MetadataService.GetMetadataByVersion for a kept version.</summary>
        public string GetVersionFields(string name, int version)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                var fields = (Dictionary<string, object>)new MetadataService().GetMetadataByVersion(Repo, new[] { m_ids[name] },
                    (int)MetadataSummary.MetadataInfoFlags.Fields, version)["Fields"];
                return fields["templateName"] + ": " + string.Join("; ", ((EntryFieldValue[])fields["templateFields"]).Select(f => f.name + "=" + f.strValue));
            });
        }

        /// <summary>The levels MetadataService.GetApplicableClassificationLevels offers for the entry.</summary>
        public string ClassificationLevels(string name)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                return string.Join(", ", MetadataService.GetApplicableClassificationLevelsHelper(Repository(Repo), m_ids[name]));
            });
        }

        /// <summary>Puts the document under version control, which keeps its first version.</summary>
        public void PutUnderVersionControl(string name)
        {
            ((DocumentInfo)Repository(Repo).OpenEntries.OpenEntry(m_ids[name])).PutUnderVersionControl();
        }

        /// <summary>Changes one field through MetadataService.UpdateMetadata, then reads the entry's stored values.</summary>
        public string UpdateField(string name, string field, string value)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                WARepository repo = Repository(Repo);
                int modified = new MetadataService().UpdateMetadata(Repo, new[] { m_ids[name] }, new MetadataChanges
                {
                    fieldChanges = new[] { new FieldChangeInfo { fieldId = Field.GetInfo(field, repo.Session).Id, value = value, fieldIndex = 1 } },
                    tagChanges = new TagChangeInfo[0],
                    linkChanges = new LinkChangeInfo[0]
                }, null);
                EntryInfo stored = Entry.GetEntryInfo(m_ids[name], repo.Session);
                return "modified " + modified + ", stored " + string.Join(", ", stored.GetFieldValues().Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
            });
        }

        /// <summary>
        /// The Options page's Outlook settings (MetadataService.GetOutlookSettingsMetadata) after the
        /// user chose the import template, a field's message property and the parent folder's template.
        /// </summary>
        public string OutlookSettings(string field, string messageProperty)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                WARepository repo = Repository(Repo);
                new UserSettingsService().SaveUserSettings(Repo, new Dictionary<string, object> { { "MessageImportTemplate", "Invoice" }, { "MessageImportUseParentFolderTemplate", true } });
                repo.SettingsCache.GetUserSettings(repo, true)["[MSGIMPORT]" + field] = messageProperty;
                OutlookSettingsMetadata settings = new MetadataService().GetOutlookSettingsMetadata(Repo);
                return "templates: " + string.Join(", ", settings.TemplateMap.Values.Select(t => t.displayName + "[" + string.Join(",", t.fields.Select(id => settings.FieldMap[id.ToString()].name)) + "]"))
                    + "; fields: " + string.Join(", ", settings.FieldMap.Values.OrderBy(f => f.name).Select(f => f.name))
                    + "; template " + settings.TemplateMap[settings.InitialValues.templateID.ToString()].name
                    + ", " + string.Join(", ", settings.InitialValues.mapping.Select(kv => kv.Key + "<-" + kv.Value))
                    + "; parent folder template " + settings.UseParentFolderTemplate;
            });
        }

        /// <summary>The choices the metadata form gets for dependent fields of a template (MetadataService.GetUpdatedFieldFormVals2): "n lists: [choice|…], …".</summary>
        public string DependentFieldChoices(string template, params string[] fields)
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                WARepository repo = Repository(Repo);
                FieldFormValues choices = new MetadataService().GetUpdatedFieldFormVals2(new GetUpdateFieldFormValsParams
                {
                    Repository = Repo, TemplateId = Template.GetInfo(template, repo.Session).Id, DependentFields = fields.Select(f => Field.GetInfo(f, repo.Session).Id).ToArray()
                });
                return choices.values.Length + " lists: " + string.Join(", ", choices.values.Select(v => "[" + string.Join("|", v) + "]"));
            });
        }

        /// <summary>What the field picker and the tag picker list (the helpers their pages call).</summary>
        public string PickerLists()
        {
            return Try(() =>
            {
                BeginRequest(m_install);
                WebAccessSession session = WebAccessSession.GetSessionObject(Session);
                return "fields: " + string.Join(", ", MetadataService.GetAllBasicFieldDefinitionsHelper(session, Repo).Select(f => f.displayName))
                    + "; tags: " + string.Join(", ", MetadataService.GetAllTagDefinitionsHelper(session, Repo).Select(t => t.displayName));
            });
        }
    }
}
