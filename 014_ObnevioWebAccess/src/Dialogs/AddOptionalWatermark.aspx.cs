/*
 * Sets the title of the add-optional-watermark dialog before the base load runs and passes no
 * dialog data. Load failures are logged and rethrown, so the request still fails.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddOptionalWatermark : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "ADD_OPTIONAL_WATERMARK_TITLE";
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
