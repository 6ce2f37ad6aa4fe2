/*
 * Sets the constraints dialog title after the base load and sends no dialog data; any exception is
 * logged and then rethrown with its original stack trace.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class Constraint : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "MANAGEMENT_CONSTRAINTS";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Typed view of the base Master; the cast throws if the master is another type.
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
