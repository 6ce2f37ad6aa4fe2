/*
 * Lists the freezes that could be removed from the entries whose ids arrive as a comma list in
 * "ids". Several entries get only their direct freezes, while a single entry gets both direct and
 * inherited freezes. The lists, their non-empty flags, the multiple-entry flag and the ids go into
 * a dictionary passed as Master.DialogData. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for RemoveFreeze.
    /// </summary>
    public class RemoveFreeze : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "REMOVE_FREEZE";

                Dictionary<string, object> dialogData = new Dictionary<string, object>();

                var repoName = Request["r"];
                var repo = ConnectionManager.GetRepositoryHelper(this.WASession, repoName);
                // "4,9" becomes [4, 9], and a non-numeric item throws FormatException.
                int[] entryIds = Array.ConvertAll<string, int>(Request["ids"].Split(','), delegate (string s)
                {
                    return int.Parse(s);
                });

                WebAccessServices.HttpHandlers.RecordsManagementService.ApplicableFreezes freezes;
                bool hasMultipleEntries = false;
                // For several entries only the freezes applied directly to them are gathered,
                // whereas a single entry also gets the freezes it inherits.
                if (entryIds.Length > 1)
                {
                    hasMultipleEntries = true;
                    freezes = WebAccessServices.HttpHandlers.RecordsManagementService.GetAllDirectFreezesForEntries(repo, entryIds);
                }
                else if (entryIds.Length == 1)
                {
                    var entryId = entryIds[0];
                    freezes = WebAccessServices.HttpHandlers.RecordsManagementService.GetAllFreezesForEntry(repo, entryId);
                }
                else
                {
                    freezes = new WebAccessServices.HttpHandlers.RecordsManagementService.ApplicableFreezes();
                }
                dialogData["hasMultipleEntries"] = hasMultipleEntries;
                dialogData["directFreezes"] = freezes.directFreezes;
                dialogData["inheritedFreezes"] = freezes.inheritedFreezes;
                // The two exist flags let the client check for empty lists with a simple boolean,
                // for example a direct list of 0 items gives false.
                dialogData["directFreezesExist"] = freezes.directFreezes.Count > 0;
                dialogData["inheritedFreezesExist"] = freezes.inheritedFreezes.Count > 0;
                dialogData["entryIds"] = entryIds;

                Master.DialogData = dialogData;
                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }
        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
