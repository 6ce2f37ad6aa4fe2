/*
 * Sets only the title of the add-to-link-group dialog and passes no dialog data. Any failure
 * during load is logged, then rethrown so the request still fails.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddLinkedGroup : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "ADD_TO_LINK_GROUP_TITLE";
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
