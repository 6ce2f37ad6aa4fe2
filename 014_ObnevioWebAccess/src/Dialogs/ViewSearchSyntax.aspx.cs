/*
 * Shows the search syntax help dialog. Only the title key is set before the base load, and
 * failures are logged and rethrown.
 */
using Obnevio.WebAccess.Common;
using System;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for ViewSearchSyntax.
    /// </summary>
    public class ViewSearchSyntax : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "SEARCH_SYNTAX";
                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
