/*
 * Loads the reopen-record dialog page: the title key is set on the master before the base load
 * runs, and any exception is logged and rethrown to the caller.
 */
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public class ReopenFolder : AngularDialog
    {
        #region Event Handlers
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "CMD_REOPEN_RECORD"; //"Reopen Record(s)";
                
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }
        #endregion

        #region Properties

        public AngularMasterDialog Master
        {
            get { return ( AngularMasterDialog )base.Master; }
        }

        #endregion
    }
}
