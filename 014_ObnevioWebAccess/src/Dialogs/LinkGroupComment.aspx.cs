/*
 * Loads the add-to-link-group dialog with a fixed title key after the base dialog setup. Any
 * exception during load is logged and then rethrown unchanged, so the request still fails.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    public class LinkGroupComment : AngularDialog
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

                //retrieve response object
                string managedResponse = Request["r"];

                // The title is set only after base.OnLoad has returned.
                Master.TitleKey = "ADD_TO_LINK_GROUP_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
