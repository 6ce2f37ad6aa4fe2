/*
 * Sets the template dialog's title from the edit request flag: MANAGEMENT_EDIT_TEMPLATE when it
 * reads true, MANAGEMENT_ADD_TEMPLATE otherwise. No repository or dialog data is loaded here, and
 * failures are logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddTemplate : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                Master.TitleKey = edit ? "MANAGEMENT_EDIT_TEMPLATE" : "MANAGEMENT_ADD_TEMPLATE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
    }
}
