/*
 * Application class that, at startup, stores an application key in application state under
 * ComponentArtWebUI_AppKey.
 */
using System;
using System.Web;
using System.Web.Security;

namespace WebAuditReport
{
    public class Global1 : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            Application["ComponentArtWebUI_AppKey"] = "<COMPONENTART_WEBUI_APP_KEY>";
        }

        protected void Application_End(object sender, EventArgs e)
        {
        }
    }
}
