/*
 * Prepares the copy-text dialog, including a download link for the plugin executable. The link
 * text is built from a version string read from a text file and the executable's size on disk. If
 * the executable is missing, the link shows a localized "could not find file" message instead of
 * failing the page. The same version string goes to the client through Master.DialogData. Any
 * other failure in the load is logged and rethrown.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using System.Diagnostics.CodeAnalysis;
using Obnevio.WebAccess.Resources;
using Utils = Web.Util.Utils;
using Web.Util;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Copy text Dialog.
    /// </summary>
    public class CopyTextDialog : AngularDialog
    {
        protected System.Web.UI.HtmlControls.HtmlAnchor UpgradeDownloadButton;
        protected Obnevio.WebAccess.Common.UtilControls.LocalizedButton OkButton;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "COPY_TEXT";
                OkButton.LabelKey = "COPY_TO_CLIPBOARD";
                string pluginPath = "SyleDex/SyleDex.exe";
                string versionPath = "../SyleDex\\SyleDexBuildNum.txt";
                
                // The "~/" prefix makes MapPath resolve the plugin from the application root,
                // while versionPath has no prefix and resolves relative to the current request's
                // directory.
                string pluginASPath = this.Server.MapPath($"~/{pluginPath}");
                string versionASPath = this.Server.MapPath(versionPath);

                UpgradeDownloadButton.HRef = this.ResolveUrl($"~/{pluginPath}");

                // Creating a FileInfo does not touch the disk; reading Length below is what throws
                // FileNotFoundException when the executable is absent.
                FileInfo downloadFileInfo = new FileInfo(pluginASPath);

                // Try to open and read our version file. If it's not there, the version stays empty.
                string clickOnceSetupVersion = "";
                if (File.Exists(versionASPath))
                {
                    // Trim drops a trailing newline, so a file holding "5.2\r\n" yields "5.2".
                    clickOnceSetupVersion = File.ReadAllText(versionASPath).Trim();
                }
                try
                {
                    UpgradeDownloadButton.InnerText = string.Format(StringTable.GetString("PLUGIN_UPGRADE_FOUND_FORMATTER"), clickOnceSetupVersion, Utils.ConvertBytesToString(downloadFileInfo.Length));
                }
                catch (Exception ex)
                {
                    string txt;
                    if(ex is FileNotFoundException)
                    {
                        // MapPath returns a backslash-separated path, so taking the last segment
                        // of "D:\site\plugin\tool.exe" gives "tool.exe" for the message.
                        string filename = pluginASPath.Split('\\').Last();
                        txt = string.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), filename);
                    }
                    else
                    {
                        txt = ex.Message;
                    }
                    UpgradeDownloadButton.InnerText = txt;

                    // The error is logged but not rethrown, so the dialog still loads with the
                    // message as the link text.
                    Logger.LogImportantException(ex);
                }

                var dialogData = new DialogData
                {
                    pluginVersion = clickOnceSetupVersion
                };

                Master.DialogData = dialogData;
                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        /// <summary>
        /// Hides Page.Master with a typed cast, which throws InvalidCastException if the page's
        /// master is not an AngularMasterDialog.
        /// </summary>
        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        private class DialogData
        {
            public string pluginVersion { get; set; }
        }
    }
}
