/*
 * Exposes three web methods that return Office web app integration data for a repository document:
 * a WOPI client URL, a host edit URL and a WOPI access token. Each method passes the current
 * request context straight to a static helper and returns its string. The two traced methods run
 * every exception through ErrorHandler.Standardize before rethrowing it.
 */
using System;
using System.Web;
using System.Web.SessionState;

using Obnevio.Integration.Wopi;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.LfWopi;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Wopi;



namespace WebAccessServices.HttpHandlers
{
    public class OfficeWebAppsService : BaseWAIHttpHandler, IRequiresSessionState, Contracts.WebAccess.IOfficeWebAppsService
    {
        [WAWebMethod]
        public string GetWopiClientUrl(string repository, int docId, int version, string extension, string wopiAction, bool readOnly)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetWopiClientUrl");
            try
            {
                WopiAction action = default(WopiAction);
                // If the text does not name a WopiAction member, TryParse fails and action keeps
                // default(WopiAction), so the helper still receives a value instead of an
                // exception.
                Enum.TryParse(wopiAction, out action);
                return WopiHelper.GetWopiClientUrl(context, repository, docId, version, extension, action, readOnly);
            }
            catch(Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string GetHostEditUrl(string repository, int docId, string extension)
        {
            return WopiHelper.GetHostEditUrl(context, repository, docId, extension);
        }        

        [WAWebMethod]
        public string GetWopiAccessToken(string repository, int docId, int version, long ttl)
        {
            CallTracer.GetCallTracer().TraceMethod(null, "GetWopiAccessToken");
            try
            {
                return LfWopiHelper.GetWopiAccessToken(context, repository, docId, version, ttl);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
