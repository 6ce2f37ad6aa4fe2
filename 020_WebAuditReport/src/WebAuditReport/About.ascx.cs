/*
 * Supplies an about dialog whose client ID is exposed for page script, whose OK button closes it
 * in the browser, and whose localized text gets the version inserted and HTML line breaks.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Services;

namespace WebAuditReport
{
    public partial class About : System.Web.UI.UserControl
    {
        public string DialogID
        {
            get
            {
                return Dialog1.ClientID;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Depends on the dialog's client object being named by its ClientID.
            OkButton.Attributes["onclick"] = this.Dialog1.ClientID + ".close();";
        }

        protected string AboutHtml
        {
            get
            {
                // Only "\r\n" pairs become breaks; lone "\n" stays as is.
                return string.Format(Resources.LocalizeStrings.ABOUT_CONTENTS, _Default.Version).Replace("\r\n", "<br />");
            }
        }
    }
}
