/*
 * Titles the restore-entry dialog after base.OnLoad: a count "l" above 1 selects the multi-entry
 * title key, and 1 or less the single-entry key. A missing or non-numeric "l" throws, and the
 * error is logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public class RBRestoreEntry : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (int.Parse(Request.QueryString["l"]) > 1)
                {
                    Master.TitleKey = "RB_RESTORE_ENTRY_MULTI_TITLE";
                }
                else
                {
                    Master.TitleKey = "RB_RESTORE_ENTRY_TITLE";
                }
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
