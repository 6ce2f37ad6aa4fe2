/*
 * Code-behind for the Import XML File dialog. After the base load it only sets the master dialog's
 * title key, logging and rethrowing any exception.
 */
using System;
using System.Web;
using System.Security;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;


namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// The code-behind class for the Import XML File dialog.
    /// </summary>	
    public class ImportXMLFile : Obnevio.WebAccess.AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "MANAGEMENT_IMPORT_XML_FILE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Typed view of the page's master; the cast throws if the master is of another type.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
    }
}
