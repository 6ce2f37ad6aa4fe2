/*
 * Shows the license error page. It calls License.GetLicense only to catch whatever that call
 * throws. It then fills the first literal with the localized invalid-license text, formatted with
 * the install path. When the call failed, it also fills the second literal with that exception's
 * message. Any other failure during load is logged and rethrown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Controls = Obnevio.WebAccess.Common.UtilControls;

namespace Obnevio.WebAccess
{
    public class LicenseError : ExpiringPage
    {
        protected Common.UtilControls.CssIncluder CssIncluder;
        protected Literal LicErrMessage;
        protected Literal LicErrMessage2;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string exMessage = "";
                // The returned license is never used; only the exception message matters, and it
                // stays empty when the call succeeds.
                try
                {
                    License license = License.GetLicense();
                }
                catch (Exception ex)
                {
                    exMessage = ex.Message;
                }
                this.LicErrMessage.Text = string.Format(StringTable.GetString("INVALID_LICENSE_MSG_2"), WAConfigHelper.GetInstallPath());
                if (!string.IsNullOrEmpty(exMessage))
                {
                    this.LicErrMessage2.Text = string.Format(StringTable.GetString("ERROR_FORMATTER"), exMessage);
                }
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
