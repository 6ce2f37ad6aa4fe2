/*
 * Picks a GIF icon file by trustee type, user flag and disabled flag from the query string, and
 * writes it as image/gif. Noimage.gif is used when the chosen file is missing. Unknown trustee
 * types write nothing. Parse errors are logged and rethrown.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using TrusteeType = Obnevio.RepositoryAccess.TrusteeType;
using System.IO;

namespace Obnevio.WebAccess
{

	/// <summary>
	/// Display the appropriate icon for a given trustee.		
	/// </summary>
	public class TrusteeIcon : ExpiringPage
	{
		/// <summary>
		/// The virtual path is overwritten with the physical path on each load before it is used.
		/// </summary>
		private string TRUSTEE_ICON_PATH = "/assets/images/icons/trusteeicons";

		protected override void OnLoad(EventArgs e)
		{
            try
            {
                base.OnLoad(e);

                string responseFilePath = null;

                string strTrusteeType = Request.QueryString["trusteeType"];
                string strIsUser = Request.QueryString["isUser"]; //Is this icon for a user
                string strIsDisabled = Request.QueryString["isDisabled"];

                // A missing or non-numeric trusteeType throws here and reaches the outer catch.
                TrusteeType trusteeType = (TrusteeType)Int32.Parse(strTrusteeType);
                // Convert.ToBoolean returns false for null, so a missing isUser means a group
                // icon; any text other than true or false throws.
                bool isUser = Convert.ToBoolean(strIsUser);
                TRUSTEE_ICON_PATH = Server.MapPath("~/assets/images/icons/trusteeicons");
                switch (trusteeType)
                {
                    case TrusteeType.Group:
                        responseFilePath = String.Format("{0}/{1}", TRUSTEE_ICON_PATH, "lfgroup.gif");
                        break;

                    case TrusteeType.User:
                        responseFilePath = String.Format("{0}/{1}", TRUSTEE_ICON_PATH, "lfuser.gif");
                        break;

                    case TrusteeType.WindowsPrincipal:
                        // The disabled icon applies only to Windows principals that are users with
                        // isDisabled parsed as true.
                        if (isUser && !String.IsNullOrEmpty(strIsDisabled) && Convert.ToBoolean(strIsDisabled))
                        {
                            responseFilePath = String.Format("{0}/{1}", TRUSTEE_ICON_PATH, "user_disabled.gif");
                        }
                        else
                        {
                            responseFilePath = String.Format("{0}/{1}", TRUSTEE_ICON_PATH, (isUser) ? "user.gif" : "group.gif");
                        }
                        break;

                    case TrusteeType.LDAPPrincipal:
                        responseFilePath = String.Format("{0}/{1}", TRUSTEE_ICON_PATH, (isUser) ? "LDAPAccount.gif" : "LDAPAccount_grp.gif");
                        break;
                }

                // Other trustee types leave the path null, and the response gets no content type
                // or body.
                if (!String.IsNullOrEmpty(responseFilePath))
                {
                    Response.ContentType = "image/gif";
                    try
                    {
                        // If the chosen icon file is missing, the placeholder Noimage.gif from the
                        // same folder is written instead.
                        Response.WriteFile(responseFilePath);
                    }
                    catch (FileNotFoundException)
                    {
                        Response.WriteFile(String.Format("{0}/Noimage.gif", TRUSTEE_ICON_PATH));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);

                throw;
            }
        }
	}
}
