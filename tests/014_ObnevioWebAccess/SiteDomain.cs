using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;
using WebAccessServices.HttpHandlers;

namespace Obnevio.Tests.WebAccess
{
    /// <summary>
    /// The web app's pages and handlers called in a session that begins behind the licence check
    /// (WebAccessDomain). Results come back as text.
    /// </summary>
    public sealed class SiteDomain : WebAccessDomain
    {
        /// <summary>ViewOrCreateFolder's path walk: "id path" of the folder it ends on.</summary>
        public string OpenFolderByPath(string path)
        {
            int id = ViewOrCreateFolder.getPathIdHelper(path, Repository(WebAccessSite<SiteDomain>.Repository));
            return id + " " + Folder.GetFolderInfo(id, Repository(WebAccessSite<SiteDomain>.Repository).Session).Path;
        }

        /// <summary>Makes a document with an electronic file in the root folder; its id.</summary>
        public int AddDocument(string name, string mimeType, string extension, string content)
        {
            ISession session = Repository(WebAccessSite<SiteDomain>.Repository).Session;
            DocumentInfo document = new DocumentInfo(session);
            document.Create(Folder.GetRootFolder(session), name, "DEFAULT", EntryNameOption.None);
            byte[] bytes = Encoding.UTF8.GetBytes(content);
            using (Stream stream = document.WriteEdoc(mimeType, bytes.Length))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            document.SetExtension(extension);
            return document.Id;
        }

        /// <summary>DownloadEdoc.ashx?db=&lt;repository&gt;&amp;id=&lt;id&gt; in this session: "status content-type body".</summary>
        public string DownloadEdoc(string repositoryName, int id)
        {
            var worker = new CapturingWorkerRequest("/DownloadEdoc.ashx", "db=" + repositoryName + "&id=" + id);
            HttpContext context = new HttpContext(worker);
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                new DownloadEdocHandler().ProcessRequest(context);
                context.Response.Flush();
                return context.Response.StatusCode + " " + context.Response.ContentType + " " + Encoding.UTF8.GetString(worker.Body.ToArray());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Shares the signed-in connection by its key (ConnectionManager.MakeAvailableForSharing)
        /// and joins a second browser session to it as ShareConnection does: "joined", "not joined"
        /// or the exception.
        /// </summary>
        public string ShareConnectionWithAnotherSession()
        {
            string key = ConnectionManager.GetConnectionManager(Session).MakeAvailableForSharing(Repository(WebAccessSite<SiteDomain>.Repository));
            HttpSessionState other = NewSession("second-browser");
            try
            {
                return ConnectionManager.GetConnectionManager(other).ShareConnection(WebAccessSite<SiteDomain>.Repository, null, key, null, false) ? "joined" : "not joined";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        /// <summary>
        /// RepositoryService's volume management: creates the volume, makes it read-only, lists the
        /// volumes ("id name read-only" each), deletes it and lists again; "error: message" when a
        /// call is refused.
        /// </summary>
        public string ManageVolumes(string name)
        {
            BeginRequest();
            try
            {
                var service = new RepositoryService();
                service.CreateNewVolume(Repo, new RepositoryService.VolumeCreationData { name = name, fixedPath = "/volumes/" + name, volumeType = "physical" });
                RepositoryService.VolumeListingData created = Array.Find(service.GetVolumesForManagement(Repo), v => v.name == name);
                service.SetVolumesReadOnly(Repo, new[] { created.id });
                string listed = Volumes(service.GetVolumesForManagement(Repo));
                service.DeleteVolumes(Repo, new[] { created.id });
                return listed + " | " + Volumes(service.GetVolumesForManagement(Repo));
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>RepositoryService.DeleteVolumes of the volume that holds the documents: "error: message" when refused.</summary>
        public string DeleteDefaultVolume()
        {
            BeginRequest();
            try
            {
                new RepositoryService().DeleteVolumes(Repo, new[] { 1 });
                return "deleted";
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>RepositoryService.ChangePassword of the signed-in user: "True" or "error: message".</summary>
        public string ChangePassword(string userName, string oldPassword, string newPassword, string confirmPassword)
        {
            BeginRequest();
            try
            {
                return new RepositoryService().ChangePassword(Repo, oldPassword, newPassword, confirmPassword, userName).ToString();
            }
            catch (Exception ex)
            {
                return "error: " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>SupportSiteService.GetSupportInformation: "serial|server version|client".</summary>
        public string SupportInformation()
        {
            BeginRequest();
            try
            {
                SupportInfo info = new SupportSiteService().GetSupportInformation();
                return info.SerialNumber + "|" + info.Version + "|" + info.ClientApplication;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>RepositoryServiceW.Logout of the repository, then whether the session is still signed in to it.</summary>
        public string SignOutThroughService()
        {
            BeginRequest();
            try
            {
                new RepositoryServiceW().Logout(Repo);
                return ConnectionManager.IsLoggedIn(Repo, Session) ? "signed in" : "signed out";
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// BreadCrumbService.GetPathNodesToRoot (GetPathNodesToRootEnforce when enforced) of the folder
        /// at the path: "id label folder iconPath" of each node, root first.
        /// </summary>
        public string Breadcrumbs(string path, bool enforced = false)
        {
            int id = ViewOrCreateFolder.getPathIdHelper(path, Repository(Repo));
            BeginRequest();
            try
            {
                var nodes = enforced ? new BreadCrumbService().GetPathNodesToRootEnforce(Repo, id, true) : new BreadCrumbService().GetPathNodesToRoot(Repo, id);
                return string.Join("; ", Array.ConvertAll(nodes, n => n["id"] + " " + n["label"] + " " + n["folder"] + " " + n["iconPath"]));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>DocumentService.RenameEntry (the rename dialog) of the folder at the path.</summary>
        public void RenameFolder(string path, string newName)
        {
            int id = ViewOrCreateFolder.getPathIdHelper(path, Repository(Repo));
            BeginRequest();
            try
            {
                new DocumentService().RenameEntry(Repo, id, newName);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>CustomActionsWebService.PerformCustomAction (006's action) with one argument: its "message".</summary>
        public string PerformCustomAction(string actionId, string argument, string value)
        {
            BeginRequest();
            try
            {
                var args = new System.Collections.Generic.Dictionary<string, object> { { argument, value } };
                return (string)new CustomActionsWebService().PerformCustomAction(actionId, args)["message"];
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// ElectronicFile's export of a document's electronic file (as the page starts it), then
        /// PrintableListings.aspx?r=&lt;repository&gt;&amp;token=&lt;token&gt; in this session:
        /// "content type|content disposition|body".
        /// </summary>
        public string ExportElectronicFileAndDownloadItsListingPage(int id)
        {
            BeginRequest();
            try
            {
                Token token = ExportServiceManager.Instance.StartExport(Repo, ExportType.VersionExport, new[] { id.ToString() }, null, null, "", null, -1, true);
                for (DateTime until = DateTime.Now.AddSeconds(30); ExportServiceManager.Instance.GetExportEntry(token, Repository(Repo)).Status.State != ExportState.EXPORTED && DateTime.Now < until;)
                {
                    System.Threading.Thread.Sleep(100);
                }
                var worker = new CapturingWorkerRequest("/PrintableListings.aspx", "r=" + Repo + "&token=" + token);
                HttpContext context = new HttpContext(worker);
                SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
                HttpContext.Current = context;
                try
                {
                    ((IHttpHandler)new PrintableListings()).ProcessRequest(context);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    System.Threading.Thread.ResetAbort();
                }
                context.Response.Flush();
                string disposition;
                worker.Headers.TryGetValue("Content-Disposition", out disposition);
                return context.Response.ContentType + "|" + disposition + "|" + Encoding.UTF8.GetString(worker.Body.ToArray());
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private const string Repo = WebAccessSite<SiteDomain>.Repository;

        private static string Volumes(RepositoryService.VolumeListingData[] volumes)
        {
            return string.Join("; ", Array.ConvertAll(volumes, v => v.id + " " + v.name + " " + v.isReadOnly));
        }

        private static HttpSessionState NewSession(string id)
        {
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(id, new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return context.Session;
        }
    }
}
