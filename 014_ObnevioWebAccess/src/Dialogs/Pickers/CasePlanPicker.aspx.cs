/*
 * Sets the title to the string-table text for CASE_PLANS before running the base load; any
 * exception is logged and rethrown.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using System;


namespace Obnevio.WebAccess.Dialogs.Pickers
{
    public partial class CasePlanPicker : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Assigned before base.OnLoad, unlike the dialogs that set the title afterwards.
                Master.TitleKey = StringTable.GetString("CASE_PLANS");
                
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
