/*
 * Loads the add-filter dialog by running the base dialog load and then setting the title key to
 * ADD_FILTER; any exception is logged as important and rethrown.
 */
using System;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public class AddSearchesDesktop : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "ADD_FILTER";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
