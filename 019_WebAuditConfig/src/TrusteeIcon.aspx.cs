/*
 * Streams a GIF icon for a trustee, chosen by the trusteeType, IsUser and IsDisabled query values.
 * TRUSTEE_LF and TRUSTEE_DOMAIN each map to a user or a group image. Only domain users have a
 * disabled variant. Any other type writes no image at all.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace WebAuditConfig
{
    /// <summary>
    /// Class: TrusteeIcon.aspx
    /// Description: Given a trustee type and sid, this page will determine are an user or group icons.
    /// </summary>
    public partial class TrusteeIcon : System.Web.UI.Page
    {
        #region Private Fields

        private string TRUSTEE_ICON_PATH = "~/images/icons";

        #endregion //Private Fields

        #region Protected Methods

        protected void Page_Load(object sender, EventArgs e)
        {
            string iconImg = null;
            string trusteeType = Request.QueryString["trusteeType"];
            string isuser = Request.QueryString["IsUser"];
            string isdisabled = Request.QueryString["IsDisabled"];
            // Convert.ToBoolean gives false for a missing (null) value, so an absent IsUser picks
            // the group icon; text other than true or false throws a FormatException.
            Boolean user = System.Convert.ToBoolean(isuser);

            if ((trusteeType == "TRUSTEE_LF") && (user != false))
            {
                iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "lfuser.gif"); //lfuser.gif
            }
            else if ((trusteeType == "TRUSTEE_LF") && (user == false))
            {
                iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "lfgroup.gif");
            }
            else if ((trusteeType == "TRUSTEE_DOMAIN") && (user != false))
            {
                // When IsDisabled is missing or empty, the user counts as enabled and gets the
                // normal user icon.
                if (String.IsNullOrEmpty(isdisabled))
                {
                    iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "user.gif");
                }
                else
                {
                    Boolean disabled = System.Convert.ToBoolean(isdisabled);
                    if (disabled)
                    {
                        iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "user_disabled.gif");
                    }
                    else
                    {
                        iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "user.gif");
                    }
                }
            }
            else if ((trusteeType == "TRUSTEE_DOMAIN") && (user == false))
            {
                iconImg = string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "group.gif");
            }
            else
            {
                // With no icon chosen, nothing is written and the response body stays empty.
                iconImg = null;
            }

            if (!string.IsNullOrEmpty(iconImg))
            {
                Response.ContentType = "image/gif";
                try
                {
                    Response.WriteFile(iconImg);
                }
                catch (FileNotFoundException)
                {
                    // When the chosen icon file is not found, the Noimage.gif image from the same
                    // folder is written instead.
                    Response.WriteFile(string.Format("{0}/{1}", TRUSTEE_ICON_PATH, "Noimage.gif"));
                }
            }
        }

        #endregion //Protected Methods
    }
}
