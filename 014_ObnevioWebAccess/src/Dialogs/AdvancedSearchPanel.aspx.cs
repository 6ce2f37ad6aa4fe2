/*
 * Prepares the advanced search dialog, or its recycle-bin variant when "m" is "RecycleBin". It
 * passes the available column profile names of repository "r" to the client as columnProfiles.
 * Load failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Services;
using System.Web.Services;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Cloud;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AdvancedSearchPanel : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Dictionary<string, object> data = new Dictionary<string, object>();

                String repoName = Request["r"];
                // String.Compare here is case-sensitive, so any other spelling, or a missing
                // value, gives the normal search title.
                bool isRecycleBinMode = String.Compare(Request["m"], "RecycleBin") == 0;
                WebAccessSession waSession = WebAccessSession.GetSessionObject(Page.Session);

                // The title gets text that has already been localized through the string table.
                Master.TitleKey = isRecycleBinMode ? StringTable.GetString("RECYCLE_BIN_SEARCH") : StringTable.GetString("ADVANCED_SEARCH");

                // column profile combo data
                data["columnProfiles"] = ColumnListingService.GetAvailableColumnProfileNamesHelper(waSession, repoName, false).ToArray();
                 
                // The title and dialog data are both set before base.OnLoad runs.
                Master.DialogData = data;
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
