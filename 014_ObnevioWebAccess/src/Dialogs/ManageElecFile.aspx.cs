/*
 * Works out whether the user may add or delete the electronic file of one repository entry and
 * passes both answers to the dialog through DialogData. The entry is read through the repository
 * session picked by the repo parameter. The rights combine the rights of the entry's volume with
 * the entry's own rights.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class ManageElecFile : AngularDialog
    {
        /// <summary>
        /// Marked serializable; holds the two flags handed to the master page.
        /// </summary>
        [Serializable]
        private class DialogParams
        {
            public bool hasAddRight { get; set; }
            public bool hasDeleteRight { get; set; }
        }

        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Stays empty when the request has no repo value.
                string repoId = "";
                if (Request["repo"] != null)
                {
                    repoId = Request["repo"];
                }
                int entryId;
                // A missing or non-numeric id fails to parse and leaves entryId at 0.
                int.TryParse(Request["id"], out entryId);
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoId);

                RepositoryAccess.EntryInfo entryInfo = RepositoryAccess.Entry.GetEntryInfo(entryId, repo.Session);
                RepositoryAccess.VolumeRights volRights = repo.VolumeCache.GetVolumeInfo(entryInfo.VolumeName, repo).GetEffectiveRights();
                RepositoryAccess.EntryRights entryRights = entryInfo.GetEffectiveRights();
                // Adding needs create-electronic rights on either the volume or the entry.
                bool hasAddRight = volRights.HasFlag(RepositoryAccess.VolumeRights.CreateElectronicDocuments) ||
                                    entryRights.HasFlag(RepositoryAccess.EntryRights.CreateElectronicDocuments);
                // Deleting needs all three: volume delete, volume create-electronic and entry
                // delete. Example: a volume that grants only CreateElectronicDocuments gives add
                // true but delete false.
                bool hasDeleteRight = volRights.HasFlag(RepositoryAccess.VolumeRights.DeleteDocuments) &&
                                        volRights.HasFlag(RepositoryAccess.VolumeRights.CreateElectronicDocuments) &&
                                        entryRights.HasFlag(RepositoryAccess.EntryRights.DeleteEntries);

                DialogParams data = new DialogParams();
                data.hasAddRight = hasAddRight;
                data.hasDeleteRight = hasDeleteRight;
                Master.DialogData = data;

                Master.TitleKey = "MANAGE_EFILE_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
