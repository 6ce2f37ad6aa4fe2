/*
 * Sets the title key of the add-search dialog after the base load and passes no dialog data. Any
 * exception during load is logged and then rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddSearches : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "ADD_SEARCH_TYPE";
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
