/*
 * Chooses the external-table dialog title from the edit request flag after the base load:
 * MANAGEMENT_EDIT_EXTERNAL_TABLE when it reads true, MANAGEMENT_ADD_EXTERNAL_TABLE otherwise. No
 * dialog data is set, and exceptions are logged and rethrown.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class ExternalTable : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                bool edit = StringUtil.GetBooleanValue(this.Request["edit"], false);
                Master.TitleKey = edit ? "MANAGEMENT_EDIT_EXTERNAL_TABLE" : "MANAGEMENT_ADD_EXTERNAL_TABLE";
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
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
