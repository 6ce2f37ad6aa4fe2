/*
 * Sets the title of the system-manager account dialog after the base load; no repository or dialog
 * data is involved, and any exception is logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class SignInSystemManager : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "MANAGEMENT_SYSTEM_MANAGER_ACCOUNT";
            }            
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }

        /// <summary>
        /// Typed master view; the cast throws for other master types.
        /// </summary>
        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
        
    }
}
