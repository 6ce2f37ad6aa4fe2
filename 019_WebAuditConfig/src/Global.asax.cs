/*
 * Stores the ComponentArt Web UI application key in application state when the application starts.
 * Application_End does nothing.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace WebAuditConfig
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Application["ComponentArtWebUI_AppKey"] = "YOUR_COMPONENTART_WEBUI_APP_KEY";
        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
