using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebAuditConfig.App_GlobalResources;
using AuditCommon.Authentication;
using AuditCommon.Settings;
using System.Text;

namespace WebAuditConfig
{
    /// <summary>
    /// Base page: pages that are not visible in hosted mode are redirected to Import, and hosted
    /// mode requires an administrator; both happen before the page's load handlers run.
    /// </summary>
    public abstract class ConfigPage : System.Web.UI.Page
    {
        protected abstract bool VisibleHosted
        {
            get;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!VisibleHosted && AuditCommon.Settings.Configuration.Mode == Mode.Hosted)
                Response.Redirect("Import.aspx?repo=" + Request.QueryString["repo"]);

            try
            {
                if (AuditCommon.Settings.Configuration.Mode == Mode.Hosted)
                {
                    SSO sso = new Acs(this.Context);
                    sso.RequireAdministrator();
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Access-denied errors are turned into a general exception carrying a localized
                // message.
                throw new Exception(Strings.ACCESS_DENIED);
            }
            base.OnLoad(e);
        }

        protected Site1 ConfigMaster
        {
            get { return (Master as Site1); }
        }

        protected override void OnError(EventArgs e)
        {
            // On postback the error is logged and standard handling continues; a first request
            // goes to the error page instead.
            if (IsPostBack)
            {
                Exception ex = Server.GetLastError();

                if (ex != null)
                {
                    WebAuditConfig.ErrorPage.Log(ex);
                }

                base.OnError(e);
            }
            else
            {
                Server.Transfer("ErrorPage.aspx");
            }
        }

        public static string JSEncode(string s)
        {
            // This is somewhat of a hack, as it doesn't handle newlines and such
            // gracefully.  But since this value is only used to populate a textbox, 
            // that doesn't matter.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in s)
            {
                // All characters get unicode-escaped.
                // I tried HtmlEncoding these, but got double-encoding at the client.
                sb.AppendFormat("\\u{0:x4}", (int)c);
            }

            return sb.ToString();
        }
    }
}
