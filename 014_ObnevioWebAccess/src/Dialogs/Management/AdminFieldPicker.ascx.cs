/*
 * Sets the field-picker dialog's title and runs the base load, logging and rethrowing any failure.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AdminFieldPicker : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Here TitleKey receives the text returned by StringTable for INSERT_FIELD rather
                // than a key name, and it is set before base.OnLoad runs.
                Master.TitleKey = StringTable.GetString("INSERT_FIELD");

                base.OnLoad(e);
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
