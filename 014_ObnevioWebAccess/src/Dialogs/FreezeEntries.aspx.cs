/*
 * Lists every freeze defined in the repository named by "r", for the freeze dialog. The freezes
 * are sorted by Reason, ignoring case. A dictionary keyed by lowercased reason is built alongside
 * the array, and both go to Master.DialogData before base.OnLoad runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for FreezeEntries.
    /// </summary>
    public class FreezeEntries : AngularDialog
    {
        protected LocalizedButton saveButton;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "FREEZE_ENTRIES";

                var allFreezes = WebAccessServices.HttpHandlers.RecordsManagementService.GetAllFreezesHelper(ConnectionManager.GetRepositoryHelper(this.WASession, Request.QueryString["r"]))
                    .OrderBy(fr => fr.Reason, StringComparer.InvariantCultureIgnoreCase).ToArray();
                var freezeLookup = new Dictionary<string, Contracts.WebAccess.FreezeStatusInfo>();
                foreach (var freeze in allFreezes)
                {
                    // ToLower uses the current culture. Reasons that differ only by case share one
                    // key, and the one later in the sorted array wins.
                    freezeLookup[freeze.Reason.ToLower()] = freeze;
                }
                this.Master.DialogData = new DialogData
                {
                    freezes = allFreezes,
                    freezeLookup = freezeLookup
                };

                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        /// <summary>
        /// freezes keeps the sorted order, while freezeLookup finds a freeze by its lowercased
        /// reason.
        /// </summary>
        private class DialogData
        {
            public Contracts.WebAccess.FreezeStatusInfo[] freezes;
            public Dictionary<string, Contracts.WebAccess.FreezeStatusInfo> freezeLookup;
        }
    }
}
