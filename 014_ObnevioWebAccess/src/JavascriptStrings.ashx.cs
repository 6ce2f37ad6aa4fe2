/*
 * HTTP handler that returns JavaScript assigning the localized string table for one culture to
 * waWindow.stringCollection and defining waWindow.GetString for lookups. The culture comes from
 * the lang query value, or else from the thread's UI culture. Responses are publicly cacheable for
 * four minutes and tagged with an ETag; a request whose If-None-Match matches gets a 304 with no
 * body.
 */
using System;
using System.Web;
using System.Threading;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    using System.Web.Caching;
    using System.Web.Security.AntiXss;

    public class JavascriptStrings : IHttpHandler
    {
        /// <summary>
        /// IsReusable is false, so each request gets its own instance; this field holds that
        /// request's culture.
        /// </summary>
        private string cultureName = string.Empty;

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            
            cultureName = String.IsNullOrEmpty(request.QueryString["lang"]) ? Thread.CurrentThread.CurrentUICulture.Name : request.QueryString["lang"];
                      
            // Set cache headers 
            response.Cache.SetExpires(DateTime.Now.AddMinutes(4));
            response.Cache.SetCacheability(HttpCacheability.Public);
            // VaryByUnspecifiedParameters sends the header Vary: *.
            response.Cache.VaryByHeaders.VaryByUnspecifiedParameters();

            string etag = JavaScriptString.GetStringCollectionEtag(cultureName);

            // The header must equal the tag for this culture exactly; any other value, or none,
            // gets the full script.
            if (request.Headers["If-None-Match"] == etag)
            {
                response.StatusCode = 304;
                response.StatusDescription = "Not Modified";
                return;
            }

            response.ContentType = "application/javascript";
            response.Cache.SetETag(etag);
            WriteStrings(response);

        }

        void WriteStrings(HttpResponse response)
        {
            // GetString returns the key itself when the entry is missing or falsy, for example an
            // empty string, so untranslated keys still show.
            response.Write("\r\n"
                + "waWindow.stringCollection = " + JavaScriptString.GetStringCollection(cultureName) + ";\r\n\r\n"
                + "waWindow.GetString = function(key)\r\n"
                + "{\r\n"
                + "    return waWindow.stringCollection[key] || key;\r\n"
                + "}"
            );
        }
    }
}
