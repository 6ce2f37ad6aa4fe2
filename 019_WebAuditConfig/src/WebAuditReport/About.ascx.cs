/*
 * Dialog control that shows localized about text with the site version, and an OK button that
 * closes the dialog in the browser.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebAuditReport
{
    public class About : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog Dialog1;
        protected Literal Literal1;
        protected HtmlButton OkButton;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The dialog's ClientID serves as its client-side object name, so the button calls
            // close() on it.
            OkButton.Attributes["onclick"] = Dialog1.ClientID + ".close();";
        }

        protected string AboutHtml
        {
            get
            {
                // Each CRLF pair in the formatted text becomes a <br />; a bare \n is left
                // unchanged.
                return string.Format(WebAuditConfig.App_GlobalResources.Strings.ABOUT_CONTENTS, WebAuditConfig.Site1.Version).Replace("\r\n", "<br />");
            }
        }

        public string DialogID
        {
            get
            {
                return Dialog1.ClientID;
            }
        }
    }
}
