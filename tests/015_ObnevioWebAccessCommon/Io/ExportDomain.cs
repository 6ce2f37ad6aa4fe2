using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.Tests.Io
{
    /// <summary>
    /// The web app's export as its export dialog (ExportDisplay) starts a job and its download
    /// page (GetExportFile) reads the result, in a signed-in session of the web app.
    /// </summary>
    public sealed class ExportDomain : WebAccessDomain
    {
        /// <summary>Makes a document with an electronic file under the root folder; returns its id.</summary>
        public int AddDocument(string name, string mimeType, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            DocumentInfo doc = new DocumentInfo(repo.Session);
            doc.Create(Folder.GetRootFolder(repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            return doc.Id;
        }

        /// <summary>Starts an export job as ExportDisplay does for one type and the entries; returns its token.</summary>
        public string Start(int exportType, string[] ids)
        {
            ExportServiceManager manager = ExportServiceManager.Instance;
            BeginRequest();
            try
            {
                return manager.StartExport(WebAccessSite<ExportDomain>.Repository, (ExportType)exportType, ids,
                    new List<int>[ids.Length], null, null, null, null, 0, true, null, false, Listings.RecordsSubview.None, null).ToString();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Makes the session's request the current one, as a page's code sees it. With a current
        /// request System.Web reads the settings as a web site's, so the domain names its
        /// application folder (the site's, which has no web.config) as a web server would.
        /// </summary>
        private void BeginRequest()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            HttpContext.Current = Context;
        }

        /// <summary>Waits for the job to end; "STATE" or "FAILED: message".</summary>
        public string Wait(string token)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            DateTime until = DateTime.Now.AddSeconds(60);
            while (true)
            {
                ExportEntry entry = ExportServiceManager.Instance.GetExportEntry(Token.Parse(token), repo, true);
                ExportState state = entry.Status.State;
                if (state == ExportState.FAILED)
                {
                    return "FAILED: " + entry.Status.FailMsg;
                }
                if (state == ExportState.EXPORTED || state == ExportState.PARTIALLY_EXPORTED || DateTime.Now > until)
                {
                    return state.ToString();
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Downloads the result as GetExportFile does: "name|mime type|content as base64".</summary>
        public string Download(string token)
        {
            WARepository repo = Repository(WebAccessSite<ExportDomain>.Repository);
            ExportServiceManager manager = ExportServiceManager.Instance;
            ExportEntry entry = manager.GetExportEntry(Token.Parse(token), repo, true);
            manager.MarkDownloadStart(entry.Token, repo);
            try
            {
                string fileName = StringUtil.ChangeExtension(StringUtil.RemoveIllegalFileNameChar(entry.Name), StringUtil.RemoveIllegalFileNameChar(entry.Extension));
                return fileName + "|" + entry.MimeType + "|" + Convert.ToBase64String(File.ReadAllBytes(manager.DataStore.GetLocalFile(entry)));
            }
            finally
            {
                manager.MarkDownloadEnd(entry.Token, repo);
            }
        }
    }
}
