/*
 * Loads a picker dialog whose title key comes from the request value t, so the caller chooses the
 * title; load errors are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public class EntryListingPicker : AngularDialog
    {
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // Null when t is missing from every request collection.
                Master.TitleKey = Request["t"];
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
