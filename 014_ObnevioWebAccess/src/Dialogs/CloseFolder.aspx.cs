/*
 * Sets the close-record dialog title before the base load and passes no dialog data. Exceptions
 * during load are logged, then rethrown so the request still fails.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class CloseFolder : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "CMD_CLOSE_RECORD";
                base.OnLoad(e);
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
