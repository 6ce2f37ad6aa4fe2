using System;
using System.Web;

namespace Web.Util
{
    /// <summary>
    /// Gives each request an id of its own (kept in the request's items) and tells the listeners
    /// of OnRequestStart when a request begins, so log lines of one request can be found together.
    /// </summary>
    public class RequestIdentificationModule : IHttpModule
    {
        private const string RequestGuidKey = "Web.Util.RequestGuid";

        /// <summary>Raised at the start of each request with a line naming its id, method and path.</summary>
        public static event Action<string> OnRequestStart;

        public void Init(HttpApplication context)
        {
            context.BeginRequest += (sender, e) =>
            {
                HttpContext httpContext = ((HttpApplication)sender).Context;
                Guid id = GetRequestGuid(httpContext);
                Action<string> handler = OnRequestStart;
                if (handler != null)
                {
                    handler(string.Format("Request {0} start: {1} {2}", id, httpContext.Request.HttpMethod, httpContext.Request.Path));
                }
            };
        }

        /// <summary>The request's id, made on first use; empty outside a request.</summary>
        public static Guid GetRequestGuid(HttpContext context)
        {
            if (context == null)
            {
                return Guid.Empty;
            }
            object id = context.Items[RequestGuidKey];
            if (id == null)
            {
                id = Guid.NewGuid();
                context.Items[RequestGuidKey] = id;
            }
            return (Guid)id;
        }

        public void Dispose()
        {
        }
    }
}
