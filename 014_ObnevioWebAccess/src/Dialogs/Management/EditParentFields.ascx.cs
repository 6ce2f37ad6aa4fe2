/*
 * Sets the title of the parent-fields editing dialog once the base load has run; no data is
 * attached, and errors are logged then rethrown.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class EditParentFields : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                
                Master.TitleKey = "EDIT_PARENT_FIELDS";                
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
