/*
 * Sets the plugin-disabled dialog's title key after the base load; no dialog data is attached.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs.Scanning
{
    public partial class PluginDisabled : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                // A master page of another type makes this cast throw InvalidCastException.
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "PLUGIN_DISABLED";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
