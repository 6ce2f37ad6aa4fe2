/*
 * Serves a repository's custom configuration as a downloadable XML file named
 * CustomConfiguration.xml, taking the repository from the "repo" query value. A cookie named
 * DownloadLastError reports the outcome. On success it is emptied. On failure it holds the
 * JSON-serialized error, and the response body is replaced by that same JSON with status 500.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
  public class CustomConfigurationHandler : IHttpHandler, System.Web.SessionState.IReadOnlySessionState, ICustomConfigurationHandler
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
        string repoName = context.Request.QueryString["repo"];
        var configDoc = WACustomActions.GetConfiguration(ConnectionManager.GetRepositoryHelper(context.Session, repoName));

        context.Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString("CustomConfiguration.xml", context.Request.Browser, false));
        context.Response.ContentType = "text/xml";
        context.Response.Write(configDoc.OuterXml);

        // Overwriting the cookie with an empty value clears any error left by an earlier failed
        // download.
        var cookie = HttpCookieFactory.GetCookie(context.Request, "DownloadLastError", "", true);
        context.Response.SetCookie(cookie);
      }
      catch (Exception exc)
      {
        JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
        var serializedError = jsSerializer.Serialize(ErrorHandler.MakeWebServiceReturn(exc, false));
        var cookie = HttpCookieFactory.GetCookie(context.Request, "DownloadLastError", serializedError, true);
        context.Response.SetCookie(cookie);

        // Clearing buffered content drops any XML already written before the failure, so only the
        // JSON error is sent.
        context.Response.ClearContent();
        context.Response.ContentType = "application/json";
        context.Response.StatusCode = 500;
        context.Response.Write(serializedError);
      }
    }
  }
}
