/*
 * Prepares the scanning service download dialog. It resolves the service plugin's install path and
 * reads its size inside an inner try. A missing file or other failure is reported as an error
 * message rather than failing the page. The formatted size feeds the download message, and the
 * path and error go to the master page.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.IO;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Scanning
{
    public partial class PublishScanningService : AngularDialog
    {
        [Serializable]
        private class DialogData
        {
            public string installLocation;
            /// <summary>
            /// Title text is resolved from the string table as each instance is created.
            /// </summary>
            public string downloadTitle = StringTable.GetString("SCAN_SERVICE_DOWNLOAD_TITLE");
            public string errorMessage = "";
        }

        protected string downloadMessage = "";
        protected string installLocation;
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
                // Stays empty when the size is -1 or the lookup throws, so the download message is
                // then formatted with an empty size.
                string zipSize = "";
                installLocation = PluginUtil.GetPluginInstallPath(Server, Plugin.ScanningService);
                try
                {
                    long zipSizeBytes = PluginUtil.GetPluginInstallSize(Server, Plugin.ScanningService);
                    if (zipSizeBytes != -1)
                    {
                        zipSize = Web.Util.Utils.ConvertBytesToString(zipSizeBytes);
                    }
                }
                catch (Exception ex)
                {
                    if (ex is FileNotFoundException)
                    {
                        // Shows just the file name, the text after the last backslash of the
                        // install path.
                        string file = installLocation.Split(new char[] { '\\' }).Last();
                        installError = String.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), file);
                    }
                    else
                    {
                        // Any other exception passes its own message on as the error text.
                        installError = ex.Message;
                    }
                    Logger.LogCriticalException(ex);
                }

                downloadMessage = string.Format(StringTable.GetString("CLICK_TO_DOWNLOAD_SCANNING_SERVICE_FORMATTER"), zipSize);

                Master.DialogData = new DialogData
                {
                    errorMessage = installError,
                    installLocation = installLocation,
                };

                Master.TitleKey = "SCANNING_SERVICE_PUBLISH_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
