/*
 * Dialog page for choosing an image to upload. It is set up like the attachment dialog, with its
 * own title key and the same help anchor, and load failures are logged and rethrown.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Dialogs;
using WALocalize = Obnevio.WebAccess.Resources;
#region Using Directives

using System.Web.UI.WebControls.WebParts;

#endregion

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Frame Container for Get Image From Browser
    /// </summary>
    public class UploadBitmapForm : AngularDialog
    {      

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                this.Master.TitleKey = "UPLOAD_BITMAP_FORM_TITLE";
                this.Master.HelpFile = WAConfigHelper.GetHelpUrl("#Image%20annotations.htm");
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// The cast makes TitleKey and HelpFile reachable; it throws InvalidCastException when the
        /// page's master is of another type.
        /// </summary>
        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)
                    (base.Master);
            }
        }


    }
}
