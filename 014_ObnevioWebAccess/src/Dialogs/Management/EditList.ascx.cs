/*
 * Sets the list-items dialog title after the base load and attaches no dialog data; any exception
 * is logged and rethrown with throw, keeping its stack trace.
 */
using System;
using System.Web;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class EditList : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "LIST_ITEMS";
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
