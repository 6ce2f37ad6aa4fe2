using System;
using System.Web;

// WARNING:
// All code in this class is executed before any framework code (including handlers).
namespace Obnevio.WebAccess
{
    /// <summary>
    /// Base for HTTP modules that check each request on BeginRequest, before any handler runs;
    /// subclasses supply the check and may end the request there.
    /// </summary>
    public abstract class WhiteListCheckModule : IHttpModule
    {
        protected abstract void doWhiteListCheck(HttpApplication httpApp);

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new System.EventHandler(this.Application_BeginRequest);
        }
        private void Application_BeginRequest(Object source, EventArgs e)
        {
            HttpApplication application = (HttpApplication)source;
            doWhiteListCheck(application);
        }

        public void Dispose() { }
    }
}
