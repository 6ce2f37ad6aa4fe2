using Obnevio.WebAccess.Common;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for FieldToken.
    /// </summary>
    public class FieldToken : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Only the title is set here; the base load handles the rest.
                Master.TitleKey = "FIELD_TOKEN";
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
