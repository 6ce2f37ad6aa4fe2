/*
 * Loads a migration progress dialog and hides the master page header after base setup; errors are
 * logged and rethrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public class MigrateProgressDialog : AngularDialog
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
                // Assigned after base.OnLoad, so this value overrides any header setting made
                // during the base setup.
                Master.HideHeader = true;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
