/*
 * Builds the error text shown after a failed cloud sign-in. A default message is formatted with
 * the configured redirect link; a non-empty originalContent query value replaces it with that text
 * plus a link sentence, and a non-empty originalMessage value fills a separate detail element.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using Web.Util.Cloud;

namespace Obnevio.WebAccess
{
    public partial class CloudError : ExpiringPage
    {
        protected CssIncluder CssIncluder;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ErrMsg;
        protected System.Web.UI.HtmlControls.HtmlGenericControl OriginalMessage;

        /// <summary>
        /// OnLoad event handler for Page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            String forwardingLink = ConfigurationManager.AppSettings["FailedLoginRedirect"];
            // The "FailedLoginRedirect" setting is the {0} argument of the resource string; this
            // text stays in place when originalContent is missing or empty.
            var errorStrNoLink = string.Format(StringTable.GetString("CLOUD_LOGIN_ERROR"), forwardingLink);
            ErrMsg.InnerHtml = errorStrNoLink;
            
            // HTML-encoded before use because the result is written into InnerHtml below.
            var originalMessage = Server.HtmlEncode(Request.QueryString["originalContent"]);
            
            // use the original message to construct the error string
            if (!string.IsNullOrEmpty(originalMessage))
            {
                var linkString = StringTable.GetString("CLOUD_LANDING_PAGE_LINK");
                var updatedErrorMessage = originalMessage + " " + string.Format(linkString, forwardingLink);
                ErrMsg.InnerHtml = updatedErrorMessage;
            }
            var errorDetails = Server.HtmlEncode(Request.QueryString["originalMessage"]);
            if (!string.IsNullOrEmpty(errorDetails))
            {
                // Left unset when the originalMessage parameter is missing or empty.
                OriginalMessage.InnerText = errorDetails;
            }
        }
    }
}
