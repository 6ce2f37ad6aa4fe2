using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// importing briefcases
    /// </summary>
    public class ImportBriefcaseDialog : AngularDialog
    {
        private string RepositoryName;
        private int FileNumber;
        private int FileCount;
        private int ImportFolderId;
        private string ImportFolderPath;

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                RepositoryName = Request.QueryString["r"];
                // Missing or non-numeric "n", "c" or "folderid" values throw, and are logged and
                // rethrown.
                FileNumber = int.Parse(Request.QueryString["n"]);
                FileCount = int.Parse(Request.QueryString["c"]);
                ImportFolderId = int.Parse(Request.QueryString["folderid"]);
                ImportFolderPath = Request.QueryString["folderPath"];

                // Proceed with initialization
                base.OnLoad(e);

                WARepository repo = ConnectionManager.GetRepositoryHelper(this.WASession, RepositoryName);
                WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                ImportBriefcaseDialogParams dialogParams = new ImportBriefcaseDialogParams();
                
                
                FolderInfo folder;
                // folderPath takes priority over folderid. A path that does not resolve falls back
                // to the root folder instead of failing.
                if (!string.IsNullOrEmpty(ImportFolderPath))
                {
                    var entry = Entry.TryGetEntryInfo(ImportFolderPath, repo.Session);
                    if (entry != null)
                    {
                        // The entry at this path is assumed to be a folder. A document here makes
                        // the cast throw.
                        folder = (FolderInfo)entry;
                    } else
                    {
                        folder = Folder.GetRootFolder(repo.Session);
                    }
                }
                else if (ImportFolderId > 0)
                {
                    folder = Folder.GetFolderInfo(ImportFolderId, repo.Session);
                } else
                {
                    // The request needs a non-empty folderPath or a folderid above zero.
                    throw new ArgumentException("Invalid folder path");
                }
                // The caller's path is sent back as given. A path that fell back to the root
                // folder is still reported as the original path.
                dialogParams.folderPath = string.IsNullOrEmpty(ImportFolderPath) ? folder.Path : ImportFolderPath;
                dialogParams.currentFile = FileNumber;
                dialogParams.fileCount = FileCount;

                VolumeInfo vol = null;
                try {
                    // The user's saved default import volume comes first. Zero or less means no
                    // preference.
                    if (settings.DefaultImportVolume > 0)
                    {
                        vol = Volume.GetInfo(settings.DefaultImportVolume, repo.Session);
                    }
                } catch (Exception)
                {
                    //Do not throw if the user's default volume is no longer available
                }

                if (vol == null)
                {
                    // Next the folder's own volume is used. If the folder has none, the DEFAULT
                    // volume, then the first writable volume.
                    String volumeName = folder.VolumeName;
                    if (!String.IsNullOrEmpty(volumeName))
                    {
                        vol = repo.VolumeCache.GetVolumeInfo(volumeName, repo);
                    }
                    else
                    {
                        //Ordinarily, returning the default volume name here for the volumeName would be enough for direct import,
                        //however, if merging new folders is an option, a new folder can inherit its parent's volume and thus overide the default.
                        //For that reason, we should also return the default volume's id in addition to its name.
                        try
                        {
                            vol = repo.VolumeCache.GetVolumeInfo("DEFAULT", repo);
                        }
                        catch (Exception)
                        {
                            //First available volume
                            var volumeList = repo.VolumeCache.GetWritableVolumes(repo);
                            // If no volume is writable, vol stays null and volumeId and volumeName
                            // keep 0 and "".
                            if (volumeList.Count > 0)
                            {
                                vol = volumeList[0];
                            }
                        }
                    }
                }
                if (vol != null) { 
                    dialogParams.volumeId = vol.Id;
                    dialogParams.volumeName = vol.Name;
                }

                // The user setting stores the opposite flag, so it is negated. Create-new-folders
                // true means merging is false.
                dialogParams.mergeFolderStructure = !settings.BriefcaseImportCreateNewFolders;

                Master.DialogData = dialogParams;
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }
        #endregion

        #region Private Properties
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        #endregion

        /// <summary>
        /// Serialized to the client as dialog data, so the field names form the client contract.
        /// </summary>
        public class ImportBriefcaseDialogParams {
            public int fileCount;
            public int currentFile;
            public int volumeId;
            public string folderPath = "";
            public bool mergeFolderStructure = true;
            public string volumeName = "";
        }
    }
}
