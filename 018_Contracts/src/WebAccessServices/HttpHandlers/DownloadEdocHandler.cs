/*
 * Streams an entry's electronic file to the browser with its stored MIME type, taking the
 * repository from the "db" query value and the entry from "id". Users who are not connected are
 * sent to login with a return address back to this handler. Users without export rights get a
 * plain-text notice, and other errors are written as plain text.
 */
using System;
using System.Threading;
using System.Web;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
  public class DownloadEdocHandler : IHttpHandler, System.Web.SessionState.IReadOnlySessionState, IDownloadEdocHandler
  {
    public bool IsReusable
    {
      get
      {
        return true;
      }
    }

    public void ProcessRequest(HttpContext context)
    {
      CallTracer.GetCallTracer().TraceMethod(callerName: "ProcessRequest");
      try
      {
        string repoName = context.Request.QueryString["db"];
        String entryIdText = context.Request.QueryString["id"];

        // A missing or non-numeric id throws here and ends up as the plain-text error message.
        int entryId = Int32.Parse(entryIdText);

        // The handler's own path and query are URL-encoded so login can return to the same
        // download.
        string returnUrl = context.Server.UrlEncode("DownloadEdoc.ashx" + context.Request.Url.Query);

        // Check if user is connected to repository.
        if (!ConnectionManager.CheckConnected(context, repoName, "Login.aspx?destURL=" + returnUrl))
        {
          // Just return.
          return;
        }

        WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

        if (!repo.SessionAdapter.HasAnyFeatureRights(FeatureRights.Export))
        {
          context.Response.ContentType = "text/plain";
          context.Response.Write("Export rights required");
          return;
        }

        DocumentInfo entryInfo = (DocumentInfo)repo.OpenEntries.OpenEntry(entryId, OpenOption.Default);
        // Entries without an electronic file produce an empty response.
        if (entryInfo.IsElectronicDocument)
        {
          string mimeType;
          using (System.IO.Stream entryStream = entryInfo.ReadEdoc(out mimeType))
          {
            context.Response.ContentType = mimeType;
            entryStream.CopyTo(context.Response.OutputStream);
          }

          // Record as recently opened.
          RecentEntries.RecordRecentEntry(repo, entryInfo, RecentOpenType.Edoc);
        }
      }
      catch (ThreadAbortException)
      {
        // Do nothing, this is just to suppress unnecessary call stack on the log.
      }
      catch (Exception exc)
      {
        context.Response.ContentType = "text/plain";
        context.Response.Write(exc.Message);
      }
    }
  }
}
