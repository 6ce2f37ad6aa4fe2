/*
 * Prepares the scanning mode dialog. On each load it registers the repository for sharing and
 * builds a sharing key. It also works out which UI culture to report, folding Chinese tags to
 * their parent culture, and reads a two-letter language code. On the first request only, it points
 * the two download links at the scanning and scanning service installers and labels them by
 * whether the install files exist. It then passes the key, culture, language and both plugin
 * versions to the Angular master page, with the help topic and title.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Globalization;
using System.IO;
using System.IdentityModel.Services;
using System.Threading;
using System.Web;
using Web.Util;

namespace Obnevio.WebAccess.Dialogs
{
    public class ScanningMode : AngularDialog
    {

        /// <summary>
        /// Size of the scanning installer. It maps the string table's install location relative to
        /// the parent folder and formats the file's byte length; any failure, such as a missing
        /// file, yields "0".
        /// </summary>
        protected string ScanningLPSize
        {
            get
            {
                try
                {
                    FileInfo installerFileInfo = new FileInfo(
                        Server.MapPath("../" + StringTable.GetString("_SCANNING_LP_INSTALL_LOCATION")));
                    return Utils.ConvertBytesToString(installerFileInfo.Length);
                }
                catch (Exception)
                {
                    return "0";
                }
            }
        }

        protected System.Web.UI.HtmlControls.HtmlAnchor UpgradeDownloadButton;
        protected System.Web.UI.HtmlControls.HtmlAnchor UpgradeScanServiceDownloadButton;

        protected System.Web.UI.WebControls.Literal uxData;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                uxData.Text = StringTable.GetString("DEBUG_TEXT");

                WebAccessSession waSession = WebAccessSession.GetSessionObject(this.Page.Session);

                WARepository repo = ConnectionManager.GetRepositoryHelper(this.Session, Request["r"]);

                #region generate repository sharing key
                // Generate the sharing key
                string sharingKey = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).MakeAvailableForSharing(repo);
                // The machine tag is appended after a "|" separator, so the key sent to the client
                // is the sharing key, a bar, then the machine tag.
                sharingKey = sharingKey + "|" + ConnectionManager.GetMachineTag(Request, Response);

                #endregion

                #region cultureInfo
                string cultureInfo = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                if (cultureInfo.StartsWith("zh", StringComparison.CurrentCultureIgnoreCase))
                {
                    /* too many installed websites could have the same language and country code but different script code; 
                        case 1: zh-CN-US-x-LVARIANT-na-x-lvariant-std
                        case 2: zh-Hans
                        case 3: zh-TW
                        case 4: zh-Hant
                        Chinese characters are either simplified "Hans" or traditional "Hant". */
                    try
                    {
                        // A tag that CreateSpecificCulture rejects falls back to "zh-Hans", as
                        // does a null parent; otherwise the parent culture's name replaces the
                        // tag.
                        CultureInfo language = CultureInfo.CreateSpecificCulture(cultureInfo);
                        if (language.Parent != null)
                        {
                            cultureInfo = language.Parent.Name;
                        }
                        else
                        {
                            cultureInfo = "zh-Hans";
                        }
                    }
                    catch (Exception) { cultureInfo = "zh-Hans"; }
                }
                #endregion
                #region languageAbbr
                string languageAbbr = null;
                // The language code is sent only when the string table gives a non-blank value;
                // otherwise it stays null. The untrimmed value is what gets sent.
                if (StringTable.GetString("_TWO_LETTER_ISO_LANGUAGE_STRING").Trim().Length > 0)
                {
                    languageAbbr = StringTable.GetString("_TWO_LETTER_ISO_LANGUAGE_STRING");
                }
                #endregion

                // A postback skips this whole block, so that load sets no dialog data, help file
                // or title on the master page.
                if (!IsPostBack)
                {
                    // The link target and version are read before the existence check, so the link
                    // points at the install path even when the file is missing.
                    string installPath = PluginUtil.GetPluginInstallPath(Server, Plugin.Scanning);
                    this.UpgradeDownloadButton.HRef = installPath;
                    string scanningVersion = PluginUtil.GetPluginVersion(Server, Plugin.Scanning);
                    try
                    {
                        // The link text ends up as one of three things: the upgrade-found label, a
                        // "could not find" message naming the installer, or the exception's
                        // message, which is also logged as critical.
                        if (PluginUtil.CheckIfPluginInstallFileExists(Server, Plugin.Scanning))
                        {
                            this.UpgradeDownloadButton.InnerText = StringTable.GetString("SCANNING_UPGRADE_FOUND");
                        }
                        else
                        {
                            string installerName = PluginUtil.GetPluginInstallerName(Plugin.Scanning);
                            this.UpgradeDownloadButton.InnerText = String.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), installerName);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.UpgradeDownloadButton.InnerText = ex.Message;
                        Logger.LogCriticalException(ex);
                    }

                    // The scanning service link repeats the steps of the scanning link with its
                    // own error handling, so a failure in one leaves the other's label intact.
                    string scanningServiceInstallPath = PluginUtil.GetPluginInstallPath(Server, Plugin.ScanningService);
                    this.UpgradeScanServiceDownloadButton.HRef = scanningServiceInstallPath;
                    string scanningServiceVersion = PluginUtil.GetPluginVersion(Server, Plugin.ScanningService);
                    try
                    {
                        if (PluginUtil.CheckIfPluginInstallFileExists(Server, Plugin.ScanningService))
                        {
                            this.UpgradeScanServiceDownloadButton.InnerText = StringTable.GetString("SCANNING_SERVICE_UPGRADE_FOUND");
                        }
                        else
                        {
                            string installerName = PluginUtil.GetPluginInstallerName(Plugin.ScanningService);
                            this.UpgradeScanServiceDownloadButton.InnerText = String.Format(StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER"), installerName);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.UpgradeScanServiceDownloadButton.InnerText = ex.Message;
                        Logger.LogCriticalException(ex);
                    }
                    var dialogData = new DialogData
                    {
                        cultureInfo = cultureInfo,
                        sharingKey = sharingKey,
                        scanningVersion = scanningVersion,
                        scanningServiceVersion = scanningServiceVersion,
                        languageCode = languageAbbr
                    };
                    Master.DialogData = dialogData;
                    Master.HelpFile = WAConfigHelper.GetHelpUrl("#Scanning/Basic%20vs.%20Standard%20Mode.htm");
                    Master.TitleKey = "SCANNING_MODE_TITLE";
                }
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        private int ConvertVersionStringToInt(string version)

        {
            string[] tokens = version.Trim().Split('.');
            int partCount = tokens.Length;
            int versionNumber = int.Parse(tokens[0]);
            versionNumber *= 10;
            if (partCount >= 2) versionNumber += int.Parse(tokens[1]);
            versionNumber *= 100;
            if (partCount >= 3) versionNumber += int.Parse(tokens[2]);
            versionNumber *= 10000;
            if (partCount >= 4) versionNumber += int.Parse(tokens[3]);
            return versionNumber;
        }
        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        private class DialogData
        {
            public string sharingKey { get; set; }
            public string cultureInfo { get; set; }
            public string scanningVersion { get; set; }
            public string languageCode { get; set; }
            public string scanningServiceVersion { get; set; }
        }
    }
}
