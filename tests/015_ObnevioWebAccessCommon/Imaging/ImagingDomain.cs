using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common.Util;
using LFSO91Lib;

namespace Obnevio.Tests.Imaging
{
    /// <summary>The document viewer's side of a signed-in browser session: documents made in the repository, and requests to the viewer's handlers.</summary>
    public sealed class ImagingDomain : WebAccessDomain
    {
        /// <summary>Ends the web app's background work as its shutdown does (the folder change subscription threads), so the domain can be unloaded.</summary>
        public void Stop()
        {
            Obnevio.WebAccess.Common.FolderChangeNotifier.SubscriptionQueue.Exit();
            System.Threading.Thread.Sleep(300);
        }

        /// <summary>The page list of a document as the page information dialog gets it: "page imageSize textSize" and whether the image and text files are there.</summary>
        public string[] PageInfos(int docId)
        {
            var listing = Obnevio.WebAccess.Common.Listings.GetPageInfoListing(Session, WebAccessSite<ImagingDomain>.Repository, docId);
            var result = new List<string>();
            foreach (var page in listing.Results)
                result.Add(page.pageID + " " + page.imageSize + " " + page.textSize + " " + (File.Exists(page.imagePath) && File.Exists(page.textPath)));
            return result.ToArray();
        }

        /// <summary>The size of the image file of a page of the size and resolution given, as AddDocument makes it.</summary>
        public int PageImageSize(int width, int height, int dpi)
        {
            return PageImage(width, height, dpi).Length;
        }

        /// <summary>A document in the root folder holding an electronic file; its id.</summary>
        public int AddElectronicDocument(string name, byte[] content, string mimeType)
        {
            Session session = (Session)Repository(WebAccessSite<ImagingDomain>.Repository).Session;
            DocumentInfo doc = new DocumentInfo(session);
            doc.Create(Folder.GetFolderInfo(1, session), name, "DEFAULT", EntryNameOption.None);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
                s.Write(content, 0, content.Length);
            return doc.Id;
        }

        /// <summary>Keeps versions of a document from now on, as the versioning pane does; its contents become version 1.</summary>
        public void PutUnderVersionControl(int docId)
        {
            Document.GetDocumentInfo(docId, Repository(WebAccessSite<ImagingDomain>.Repository).Session).PutUnderVersionControl();
        }

        /// <summary>
        /// A WOPI file operation (CheckFileInfo, GetFile) on a document, as the WOPI host runs it
        /// for a request whose access token and proof it accepted: "status", the X-WOPI-ItemVersion
        /// header when sent, and the body.
        /// </summary>
        public string Wopi(int docId, int version, string operation)
        {
            Obnevio.WebAccess.Common.WARepository repo = Repository(WebAccessSite<ImagingDomain>.Repository);
            var wopiUtil = new Obnevio.WebAccess.Common.Wopi.WopiUtil(Obnevio.WebAccess.Common.ConnectionManager.GetConnectionManager(Session), repo);
            var op = (Obnevio.Integration.Wopi.WopiFileOperation)Enum.Parse(typeof(Obnevio.Integration.Wopi.WopiFileOperation), operation);
            HandlerRequest response = HandlerRequest.Run(new HandlerRequest.Handler(context =>
                Obnevio.Integration.Wopi.WopiFileApi.Process(context, wopiUtil, docId, version, op)),
                Session, "GET", "http://localhost/wopi/files/r_Repo_" + docId + "_" + version);
            string itemVersion;
            response.ResponseHeaders.TryGetValue("X-WOPI-ItemVersion", out itemVersion);
            return response.Status + (itemVersion == null ? "" : " " + itemVersion) + " " + response.Text;
        }

        /// <summary>Names the Office Online (WOPI client) server in the web app's settings and runs the discovery as the web app does at start.</summary>
        public void UseWopiClient(string installPath, string baseUrl)
        {
            string path = Path.Combine(installPath, "Config", "WebAccessConfig.xml");
            System.Xml.XmlDocument config = new System.Xml.XmlDocument();
            config.Load(path);
            System.Xml.XmlElement settings = config.CreateElement("OfficeWebAppsSettings");
            settings.SetAttribute("BaseUrl", baseUrl);
            settings.SetAttribute("Enabled", "true");
            config.DocumentElement.AppendChild(settings);
            config.Save(path);
            Obnevio.WebAccess.Common.Configuration.SetConfiguration(new Obnevio.WebAccess.Common.WAConfiguration(installPath));
            Obnevio.WebAccess.Common.Wopi.WopiHelper.Initialize();
            // The discovery runs in the background once the settings are read (here by asking
            // whether docx has an Office viewer); until it is done no file type has one.
            Obnevio.WebAccess.Common.Wopi.WopiHelper.IsSupported("docx");
            DateTime until = DateTime.UtcNow.AddSeconds(30);
            while (Obnevio.Integration.Wopi.WopiDiscovery.GetActionUrl("docx", Obnevio.Integration.Wopi.WopiAction.View, null) == null && DateTime.UtcNow < until)
                System.Threading.Thread.Sleep(100);
        }

        /// <summary>The address the viewer opens a document at in the WOPI client (with WOPISrc and access_token).</summary>
        public string WopiClientUrl(int docId, string extension)
        {
            return HandlerRequest.InRequest(Session, () => Obnevio.WebAccess.Common.Wopi.WopiHelper.GetWopiClientUrl(HttpContext.Current,
                WebAccessSite<ImagingDomain>.Repository, docId, 0, extension, Obnevio.Integration.Wopi.WopiAction.View, false));
        }

        /// <summary>A request of the WOPI client to the web app's WOPI handler (a session of its own): "status body".</summary>
        public string WopiClientRequest(string url, Dictionary<string, string> headers)
        {
            var container = new System.Web.SessionState.HttpSessionStateContainer("wopi-client", new System.Web.SessionState.SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, System.Web.SessionState.SessionStateMode.InProc, false);
            HttpContext holder = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(holder, container);
            HandlerRequest response = HandlerRequest.Run(new Obnevio.WebAccess.Common.Wopi.WopiHandler(), holder.Session, "GET", url, headers);
            return response.Status + " " + response.Text;
        }

        /// <summary>
        /// Gives the web app's settings a temp folder (page images are cached there) under its
        /// install folder, reads them again, and makes the install folder the site's folder.
        /// </summary>
        public void UseTempFolder(string installPath)
        {
            string path = Path.Combine(installPath, "Config", "WebAccessConfig.xml");
            System.Xml.XmlDocument config = new System.Xml.XmlDocument();
            config.Load(path);
            config.DocumentElement.SetAttribute("TempPath", Path.Combine(installPath, "temp"));
            config.DocumentElement.SetAttribute("CachePath", Path.Combine(installPath, "cache"));
            config.Save(path);
            Obnevio.WebAccess.Common.Configuration.SetConfiguration(new Obnevio.WebAccess.Common.WAConfiguration(installPath));
            // During a request System.Web reads the site's web.config (its appSettings).
            File.WriteAllText(Path.Combine(installPath, "web.config"), "<configuration><appSettings><add key=\"CatalystMode\" value=\"false\" /></appSettings></configuration>");
            AppDomain.CurrentDomain.SetData(".appPath", installPath + Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
        }

        /// <summary>A document in the root folder with pages of the size and resolution given (a black frame on white) and their text; its id.</summary>
        public int AddDocument(string name, int pages, int width, int height, int dpi)
        {
            Session session = (Session)Repository(WebAccessSite<ImagingDomain>.Repository).Session;
            DocumentInfo doc = new DocumentInfo(session);
            doc.Create(Folder.GetFolderInfo(1, session), name, "DEFAULT", EntryNameOption.None);
            for (int i = 1; i <= pages; i++)
            {
                PageInfo page = doc.AppendPage();
                byte[] image = PageImage(width, height, dpi);
                using (Stream s = page.WritePagePart(PagePart.Normal, image.Length))
                    s.Write(image, 0, image.Length);
                page.WriteTextData("Text of page " + i);
            }
            return doc.Id;
        }

        private static byte[] PageImage(int width, int height, int dpi)
        {
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(dpi, dpi);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(new Pen(Color.Black, 4), 10, 10, width - 20, height - 20);
                }
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    return png.ToArray();
                }
            }
        }

        /// <summary>Runs one of the web app library's handlers (by class name) on a GET request: "status content-type WxH" of the picture, or the body's text.</summary>
        public string Get(string handlerClass, string query)
        {
            Type type = typeof(Obnevio.WebAccess.Common.ConnectionManager).Assembly.GetType(handlerClass, true);
            IHttpHandler handler = (IHttpHandler)Activator.CreateInstance(type, true);
            HandlerRequest response = HandlerRequest.Run(handler, Session, "GET", "http://localhost/" + query);
            string contentType;
            response.ResponseHeaders.TryGetValue("Content-Type", out contentType);
            return response.Status + " " + contentType + " " + Describe(response.Body);
        }

        /// <summary>Get, then the request again with the ETag of that answer as If-None-Match, as a browser checks its copy: "status, body bytes" of the second.</summary>
        public string GetAgainWithETag(string handlerClass, string query)
        {
            IHttpHandler handler = (IHttpHandler)Activator.CreateInstance(typeof(Obnevio.WebAccess.Common.ConnectionManager).Assembly.GetType(handlerClass, true), true);
            string eTag;
            HandlerRequest.Run(handler, Session, "GET", "http://localhost/" + query).ResponseHeaders.TryGetValue("ETag", out eTag);
            HandlerRequest response = HandlerRequest.Run(handler, Session, "GET", "http://localhost/" + query, new Dictionary<string, string> { { "If-None-Match", eTag } });
            return response.Status + ", " + response.Body.Length + " bytes";
        }

        /// <summary>
        /// Adds an annotation to a page as the viewer does: its properties registered as pending
        /// changes of the session ("page_ann_n" for a new one), then the page's changes saved.
        /// </summary>
        public void AddAnnotation(int docId, int pageNum, string tempId, params string[] properties)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(Session);
            string childId = pageNum + "_" + tempId;
            for (int i = 0; i < properties.Length; i += 2)
                AnnotationUtil.RegisterChildChange(waSession.OpenEntries, WebAccessSite<ImagingDomain>.Repository, docId, childId, properties[i], properties[i + 1]);
            AnnotationUtil.SaveAnnotationChanges(WebAccessSite<ImagingDomain>.Repository, docId, pageNum, waSession);
        }

        /// <summary>AddAnnotation, as "saved" or the exception's type and message.</summary>
        public string TryAddAnnotation(int docId, int pageNum, string id, params string[] properties)
        {
            try
            {
                AddAnnotation(docId, pageNum, id, properties);
                return "saved";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>The keys ("page_annotation id") of the document's annotation changes not saved yet.</summary>
        public string[] PendingAnnotationChanges(int docId)
        {
            return new List<string>(WebAccessSession.GetSessionObject(Session).OpenEntries.GetChanges(WebAccessSite<ImagingDomain>.Repository, docId).Keys).ToArray();
        }

        /// <summary>The annotations of a type on a page as the viewer lists them: "id creator type comment" and the kind's values.</summary>
        public string[] Annotations(int docId, int pageNum, Annotation_Type type)
        {
            WebAccessSession waSession = WebAccessSession.GetSessionObject(Session);
            Obnevio.WebAccess.Common.Repository repo = waSession.ConnectionManager.GetRepositoryByNameEx(WebAccessSite<ImagingDomain>.Repository);
            LFPage page = waSession.GetPages(WebAccessSite<ImagingDomain>.Repository, docId)[pageNum];
            var list = HandlerRequest.InRequest(Session, () => AnnotationUtil.LoadAnnotationType(repo, type, page, new System.Collections.ArrayList(), repo.Conn.UserName, false));
            var result = new List<string>();
            foreach (AnnotationInfo a in list)
                result.Add(a.ID + " " + a.CreatorName + " " + a.Type + " " + a.Comment + " " + Newtonsoft.Json.JsonConvert.SerializeObject(a.MoreInfo));
            return result.ToArray();
        }

        private static string Describe(byte[] body)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(new MemoryStream(body)))
                {
                    return bitmap.Width + "x" + bitmap.Height;
                }
            }
            catch (ArgumentException)
            {
                return System.Text.Encoding.UTF8.GetString(body);
            }
        }
    }
}
