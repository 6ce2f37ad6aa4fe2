/*
 * Sets the title key of the entry migration dialog on the Angular master page; here base.OnLoad
 * runs first and the title is set after it.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Util;
using Obnevio.DistributedProcessing.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public class MigrateEntries : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "MIGRATE_ENTRIES";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
