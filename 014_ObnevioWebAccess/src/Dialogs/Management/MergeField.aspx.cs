/*
 * Sets the merge-field dialog's title key after the base load runs; it passes no dialog data.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// modal for task: Merge Fields
    /// </summary>
    public partial class MergeField : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Set after base.OnLoad, whereas the configuration dialogs set their title before
                // it.
                Master.TitleKey = "MANAGEMENT_MERGE_FIELD";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
