/*
 * Runs the base load and then sets the default-value dialog's title key to
 * DEFAULT_VALUE_CAPITALIZE. It loads no repository or dialog data, and logs and rethrows any
 * exception.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs.Management
{
    public class DefaultValue : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "DEFAULT_VALUE_CAPITALIZE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
    }
}
