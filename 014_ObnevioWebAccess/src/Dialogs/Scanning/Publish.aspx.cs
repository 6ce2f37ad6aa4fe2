/*
 * Prepares the scanning plugin download dialog. It resolves the plugin's install path and probes
 * the package size in an inner try, so a missing or unreadable package becomes an error message
 * instead of a failed page. It then passes the path and that message to the master page and sets
 * the download message and title.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.IO;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Scanning
{
    public partial class Publish : AngularDialog
    {

        /// <summary>
        /// Given to the master page as DialogData; downloadTitle is filled from the string table as
        /// each instance is created.
        /// </summary>
        [Serializable]
        private class DialogData
        {
            public string installLocation;
            public string downloadTitle = StringTable.GetString("SCAN_DOWNLOAD_TITLE");
            public string errorMessage = "";
        }

        protected string downloadMessage = "";
        protected string installLocation;
        /// <summary>
        /// Read-only view of downloadMessage, which OnLoad sets.
        /// </summary>
        protected string DownloadMessage { get => downloadMessage; }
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
                base.OnLoad(e);
                string installError = "";
                installLocation = PluginUtil.GetPluginInstallPath(Server, Plugin.Scanning);
                try
                {
                    long zipSizeBytes = PluginUtil.GetPluginInstallSize(Server, Plugin.Scanning);
                    // A size of -1 skips the conversion.
                    if (zipSizeBytes != -1)
                    {
                        Web.Util.Utils.ConvertBytesToString(zipSizeBytes);
                    }
                }
                catch (Exception ex)
                {                
                    if (ex is FileNotFoundException)
                    {
                        // Only the last backslash-separated part is shown, so an install path
                        // ending in \Scan\setup.zip reports setup.zip.
                        string file = installLocation.Split(new char[] { '\\' }).Last();
                        installError = String.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), file);
                    }
                    else
                    {
                        installError = ex.Message;
                    }
                    // Logged as critical, but the dialog still loads with installError set.
                    Logger.LogCriticalException(ex);
                }

                downloadMessage = $"{StringTable.GetString("DOWNLOAD_SCANNING")}";
                Master.DialogData = new DialogData
                {
                    errorMessage = installError,
                    installLocation = installLocation,
                };

                Master.TitleKey = "SCANNING_PUBLISH_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
