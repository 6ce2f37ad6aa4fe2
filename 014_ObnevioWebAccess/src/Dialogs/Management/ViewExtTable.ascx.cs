/*
 * Runs the base load and uses the table request value directly as the dialog's title key, with no
 * repository lookup or dialog data; failures are logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class ViewExtTable : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string table = Request["table"];

                // If table is absent from the request, TitleKey receives null.
                Master.TitleKey = table;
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
