/*
 * Sign-out dialog page that sets the master dialog's title key to "SIGN_OUT" after the base load;
 * errors are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess
{
    public partial class SignOutDialog : Obnevio.WebAccess.AngularDialog
    {
        /// <summary>
        /// Hides the base Master with a typed AngularMasterDialog; the cast throws if the page uses
        /// a different master.
        /// </summary>
        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master { get { return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)base.Master; } }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "SIGN_OUT";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
