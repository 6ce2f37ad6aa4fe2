/*
 * Loads the dialog for managing custom quick-search filters: base dialog setup runs first, then
 * the title key MANAGE_CUSTOM_FILTERS_TITLE is set. Errors are logged and rethrown, so the page
 * still fails.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public class ManageCustomQuickSearch : AngularDialog
    {
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "MANAGE_CUSTOM_FILTERS_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
