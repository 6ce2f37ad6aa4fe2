/*
 * Sets a localization key as the dialog's title before base load runs, reading the master page
 * through a typed accessor.
 */
using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs.OfficePlugin
{
    public class Prompt : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            Master.TitleKey = "CHOOSE_HOW_TO_OPEN_OFFICE_DOCUMENT";
            base.OnLoad(e);
        }

        public new AngularMasterDialog Master
        {
            // The cast throws InvalidCastException if the page's master is not an
            // AngularMasterDialog.
            get { return (AngularMasterDialog) base.Master; }
        }
    }
}
