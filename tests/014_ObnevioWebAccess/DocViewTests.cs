using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common.UtilControls;
using Xunit;

namespace Obnevio.Tests.DocView
{
    /// <summary>
    /// The document viewer page (DocView.aspx) as a request of a browser session that begins
    /// behind the licence check.
    /// </summary>
    [Collection("Web app session")]
    public class DocViewTests
    {
        private const string Repo = WebAccessSite<DocViewDomain>.Repository;

        [Fact]
        public void TheViewerHandsTheBrowserTheDocumentItsPagesAndWhereItIs()
        {
            using (var site = new WebAccessSite<DocViewDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DocViewDomain>.Password);
                int id = site.Site.AddDocument("Contract", "first page", "second page");
                string pageId = site.Site.Annotate(id, "Signed");

                string shown = site.Site.View(id);

                Assert.StartsWith("Contract | ", shown);
                Assert.Contains("\"repository\":\"Repo\"", shown);
                Assert.Contains("\"openedEntry\":{\"id\":" + id + ",\"name\":\"Contract\"", shown);
                Assert.Contains("\"pageCount\":2,\"extension\":\"\",\"templateName\":\"Case\"", shown);
                Assert.Matches("\"pageInfos\":\\[\\{\"id\":\\d+,\"pageNum\":1,\"hasImage\":false,\"hasText\":true,\"width\":0,\"height\":0\\},\\{\"id\":\\d+,\"pageNum\":2,", shown);
                Assert.Contains("\"preloadedMetadata\":{\"Fields\":{\"templateId\":1,\"templateName\":\"Case\",\"templateFields\":[{\"name\":\"Client\"", shown);
                Assert.Contains("\"value\":\"Acme\"", shown);
                Assert.Contains("\"preloadedAnnotationsByPageId\":{\"" + pageId + "\":[{\"ID\":1,\"PageNum\":1,\"Type\":6,\"Comment\":\"Signed\"", shown);
            }
        }

        [Fact]
        public void ALinkEndingInAParameterWithoutAValueOpensTheDocument()
        {
            using (var site = new WebAccessSite<DocViewDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DocViewDomain>.Password);
                int id = site.Site.AddDocument("Contract", "first page");

                Assert.StartsWith("Contract | ", site.Site.View(id, "&print"));
            }
        }

        [Fact]
        public void WithoutASignedInSessionTheViewerSendsTheBrowserToTheLoginPage()
        {
            using (var site = new WebAccessSite<DocViewDomain>())
            {
                Assert.Equal("302 /Login.aspx?destURL=DocView.aspx%3fdb%3dRepo%26docid%3d7", site.Site.ViewRedirect(7));
            }
        }
    }

    public sealed class DocViewDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<DocViewDomain>.Repository;

        /// <summary>A document in the root folder, of the template Case with its field Client "Acme", with a text page of each text given; its id.</summary>
        public int AddDocument(string name, params string[] pages)
        {
            ISession session = Repository(Repo).Session;
            var template = new TemplateInfo { Name = "Case" };
            template.AddField(Field.Create(new FieldInfo { Name = "Client", FieldType = FieldType.String, Length = 20 }, false, session));
            Template.Create(template, false, session);
            DocumentInfo document = new DocumentInfo(session);
            document.Create(Folder.GetRootFolder(session), name, "DEFAULT", EntryNameOption.None);
            document.SetTemplate("Case");
            document.SetFieldValues(new FieldValueCollection { { "Client", "Acme" } });
            document.Save();
            foreach (string text in pages)
            {
                document.AppendPage().WriteTextData(text);
            }
            return document.Id;
        }

        /// <summary>
        /// A rectangle with the comment made on the document's first page as the viewer saves a new
        /// one (AnnotationsService's SaveAnnotationProperties), and the viewer's image pane shown
        /// (the user's setting); the page's id.
        /// </summary>
        public string Annotate(int id, string comment)
        {
            Obnevio.WebAccess.Common.WARepository repo = Repository(Repo);
            repo.SettingsCache.GetUserSettings(repo, true).DocViewerShowImagePane = true;
            string pageId = Document.GetDocumentInfo(id, repo.Session).GetPageInfo(1).Id.ToString();
            PostJson("AnnotationsService", "SaveAnnotationProperties", "{\"repoName\":\"" + Repo + "\",\"documentId\":" + id + ",\"pageIds\":\"" + pageId
                + "\",\"annotationIds\":\"ann_1\",\"changes\":{\"Create\":\"9\",\"Top\":\"10\",\"Left\":\"10\",\"Bottom\":\"50\",\"Right\":\"90\",\"Comment\":\"" + comment + "\"}}");
            return pageId;
        }

        /// <summary>DocView.aspx?db=Repo&amp;docid= (then the rest of the query given) behind the licence check: "title | the viewer's context JSON".</summary>
        public string View(int id, string more = "")
        {
            var page = new DocViewMarkup(id);
            try
            {
                Run(page, "db=" + Repo + "&docid=" + id + more);
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            return page.Title + " | " + page.Context;
        }

        /// <summary>DocView.aspx?db=Repo&amp;docid= behind the licence check: where the browser is sent.</summary>
        public string ViewRedirect(int id)
        {
            var page = new DocViewMarkup(id);
            HttpResponse response = Run(page, "db=" + Repo + "&docid=" + id);
            return response.StatusCode + " " + response.RedirectLocation;
        }

        private HttpResponse Run(System.Web.UI.Page page, string query)
        {
            BeginRequest();
            HttpContext context = new HttpContext(new CapturingWorkerRequest("/DocView.aspx", query));
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                ((IHttpHandler)page).ProcessRequest(context);
            }
            finally
            {
                HttpContext.Current = null;
            }
            return context.Response;
        }

        /// <summary>
        /// The page with the controls its markup declares. Its load begins where DocView's own
        /// load goes on after the licence check (which refuses here) has passed.
        /// </summary>
        private sealed class DocViewMarkup : Obnevio.WebAccess.DocView
        {
            private readonly int m_docId;

            public DocViewMarkup(int docId)
            {
                m_docId = docId;
                CssIncluder = new CssIncluder();
                CssIncluder2 = new CssIncluder();
                CssIncluder3 = new LocalizedCssIncluder();
                FontCss = new FontCss();
                CursorCss = new CursorCss();
                ScriptIncluder = new ScriptIncluder();
                JQueryCalendarJS = new Script();
                JQueryCalendarPickerJS = new Script();
                ScriptIncluderDocView = new ScriptIncluder();
                ScriptIncluderDialog = new ScriptIncluder();
            }

            public string Context { get { return ContextJson; } }

            protected override void OnLoad(EventArgs e)
            {
                ProcessQueryString();
                OnLoadHelper(e, m_docId);
            }
        }
    }
}
