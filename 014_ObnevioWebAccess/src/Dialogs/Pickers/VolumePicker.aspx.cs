/*
 * Builds the volume list for a picker dialog from the logged-in repository. User settings decide
 * whether only source volumes or all volumes are taken, and whether each must grant query-creation
 * rights. The matching volumes go into the dialog data under volumes.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.Pickers
{
    /// <summary>
    ///  SELECT_VOLUMES
    /// </summary>
    public partial class VolumePicker : AngularDialog
    {
        /// <summary>
        /// Represent a tree item on the treeview.
        /// </summary>
        public struct VolStruct
        {
            public int id;
            public string name;
        }

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                String strRepoID = Request.QueryString["r"];
                WARepository connection = WASession.ConnectionManager.GetLoggedInRepository();
                // Settings come from the repository's settings cache; the two flags read below
                // drive the volume source and the rights filter.
                WAUserSettings settings = connection.SettingsCache.GetUserSettings(connection, true);

                IDictionary<string, object> serializedDialogData = new Dictionary<string, object>();

                bool checkAccessRights = settings.SearchCheckVolumeRights;
                bool onlyLogicalVolumes = settings.SearchOnlyLogicalVolumes;

                List<VolStruct> volTree = new List<VolStruct>();
                List<VolumeInfo> sources = onlyLogicalVolumes ? connection.VolumeCache.GetSourceVolumes(connection) : connection.VolumeCache.GetAllVolumes(connection);
                foreach (VolumeInfo volume in sources)
                {
                    // With the rights check off every volume is kept; with it on, a volume is kept
                    // only when its effective rights include CreateQueriesInVolume.
                    if (!checkAccessRights || EnumHelper.HasAll(volume.GetEffectiveRights(), VolumeRights.CreateQueriesInVolume))
                    {
                        volTree.Add(new VolStruct
                        {
                            id = volume.Id,
                            name = volume.Name
                        });
                    }
                }
                // Entries keep the order of the volume cache's list.
                serializedDialogData["volumes"] = volTree;
                Master.TitleKey = "SELECT_VOLUMES";
                Master.DialogData = serializedDialogData;
                // Runs after the data is set, as in the other pickers.
                base.OnLoad(e);
            }
            catch (Exception ex) 
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
