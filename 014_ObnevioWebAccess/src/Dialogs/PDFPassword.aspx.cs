/*
 * Code-behind for a PDF password dialog that sets no title or dialog data of its own. OnLoad only
 * runs the base load, and it logs and rethrows any exception that load raises.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class PDFPassword : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }
        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
