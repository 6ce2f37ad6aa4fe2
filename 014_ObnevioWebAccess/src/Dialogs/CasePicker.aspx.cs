/*
 * Runs the base dialog load and then sets the title key to BROWSE_CASES; any exception is logged
 * and rethrown.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class CasePicker : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // The base load runs first, and the title key is assigned after it.
                base.OnLoad(e);
                // Set title
                Master.TitleKey = "BROWSE_CASES";

            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
