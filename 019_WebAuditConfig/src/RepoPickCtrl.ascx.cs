/*
 * Dialog user control with OK and Cancel buttons that are localized and wired on load to
 * client-side handlers. The handlers are the OkClick and CancelClick functions on a script object
 * named after the control's ClientID. OnOkFunction holds a value set by the host page; this code
 * only stores and returns it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditConfig
{
    public class RepoPickCtrl : System.Web.UI.UserControl
    {
        private string m_okFunction;

        protected ComponentArt.Web.UI.Dialog CompArtLoginDialog;
        protected System.Web.UI.WebControls.Literal Literal1;
        protected System.Web.UI.WebControls.Literal Literal2;
        protected System.Web.UI.WebControls.Literal Literal3;
        protected System.Web.UI.WebControls.Literal Literal4;
        protected System.Web.UI.WebControls.Literal Literal5;
        protected System.Web.UI.WebControls.Literal Literal6;
        protected System.Web.UI.WebControls.Literal Literal7;
        protected System.Web.UI.WebControls.Literal Literal8;
        protected System.Web.UI.HtmlControls.HtmlInputButton LoginButton;
        protected System.Web.UI.HtmlControls.HtmlInputButton CancelButton;

        public string OnOkFunction
        {
            get
            {
                return m_okFunction;
            }
            set
            {
                m_okFunction = value;
            }
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // LoginButton acts as the OK button and is captioned with the "Add" string from the
            // global Strings resources.
            LoginButton.Attributes["value"] = (string)GetGlobalResourceObject("Strings", "Add");
            // The handler call is prefixed with ClientID. For example, "RepoPick1" gives
            // "RepoPick1.OkClick();", so several instances on one page each call their own script
            // object.
            LoginButton.Attributes["onclick"] = ClientID + ".OkClick();";
            CancelButton.Attributes["value"] = (string)GetGlobalResourceObject("Strings", "CANCEL");
            CancelButton.Attributes["onclick"] = ClientID + ".CancelClick();";
        }
    }
}
