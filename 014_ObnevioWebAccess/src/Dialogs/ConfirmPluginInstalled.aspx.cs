/*
 * Fills a dialog that offers the download and help links for one plugin, chosen by the "product"
 * query-string value. Each known product sets the description, the download link's text, tooltip
 * and target, the already-installed message and the help link. The signing case takes its download
 * target from the string table. The scanning, scanning-service and office cases ask the plugin
 * utility for an install path under the server. Any exception is logged and its message shown in
 * place of the download link, and the title is set to the warning key either way.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// showing the download and help links of a plugin that may already be installed.
    /// </summary>
    public class ConfirmPluginInstalled : AngularDialog
    {
        protected HtmlGenericControl ErrorMessage;     
        protected HtmlGenericControl Description;
        protected HtmlAnchor DownloadLink;
        protected HtmlGenericControl ConfirmMessage;
        protected HtmlAnchor HelpLink;


        protected override void OnLoad(EventArgs e)
        {
            // Base initialization runs before any control is filled, and the title key is assigned
            // only after both this call and the switch finish.
            base.OnLoad(e);

            try
            {
                string helpPath = WAConfigHelper.GetHelpUrl("", "#");
                string product = Request.QueryString["product"];
                // A null or unrecognized product matches no case, so the controls keep what the
                // page markup gives them and only the error element is hidden.
                switch (product)
                {
                    case "signing":
                        Description.InnerText = StringTable.GetString("CONFIRM_DIG_SIG_INSTALLED_MESSAGE");
                        DownloadLink.InnerText = StringTable.GetString("DOWNLOAD");
                        DownloadLink.Title = StringTable.GetString("SIGN_DOWNLOAD_TITLE");
                        DownloadLink.HRef = StringTable.GetString("_SIGNING_INSTALL_LOCATION");
                        ConfirmMessage.InnerText = StringTable.GetString("PLUGIN_ALREADY_INSTALLED_MESSAGE");
                        HelpLink.InnerText = StringTable.GetString("LEARN_MORE");
                        HelpLink.HRef = WAConfigHelper.GetHelpUrl("Metadata/Signing_a_Document.htm", "#");
                        break;
                    case "scanning":
                        // The scanning and scanning-service cases differ only in which plugin's
                        // install path they fetch; their texts and help page are the same.
                        var SDKInstallPath = Obnevio.WebAccess.Common.Util.PluginUtil.GetPluginInstallPath(Server, Common.Util.Plugin.Scanning);
                        Description.InnerText = StringTable.GetString("CONFIRM_WEB_SCANNING_INSTALLED_MESSAGE");
                        DownloadLink.InnerText = StringTable.GetString("DOWNLOAD");
                        DownloadLink.Title = StringTable.GetString("SCAN_DOWNLOAD_TITLE");
                        DownloadLink.HRef = SDKInstallPath;
                        ConfirmMessage.InnerText = StringTable.GetString("PLUGIN_ALREADY_INSTALLED_MESSAGE");
                        HelpLink.InnerText = StringTable.GetString("LEARN_MORE");
                        HelpLink.HRef = WAConfigHelper.GetHelpUrl("Scanning/Install-Scanning-WA.htm", "#");
                        break;
                    case "scanningService":
                        var ServiceInstallPath = Obnevio.WebAccess.Common.Util.PluginUtil.GetPluginInstallPath(Server, Common.Util.Plugin.ScanningService);
                        Description.InnerText = StringTable.GetString("CONFIRM_WEB_SCANNING_INSTALLED_MESSAGE");
                        DownloadLink.InnerText = StringTable.GetString("DOWNLOAD");
                        DownloadLink.Title = StringTable.GetString("SCAN_DOWNLOAD_TITLE");
                        DownloadLink.HRef = ServiceInstallPath;
                        ConfirmMessage.InnerText = StringTable.GetString("PLUGIN_ALREADY_INSTALLED_MESSAGE");
                        HelpLink.InnerText = StringTable.GetString("LEARN_MORE");
                        HelpLink.HRef = WAConfigHelper.GetHelpUrl("Scanning/Install-Scanning-WA.htm", "#");
                        break;
                    case "officePlugin":
                        var OfficeInstallPath = Common.Util.PluginUtil.GetPluginInstallPath(Server, Common.Util.Plugin.OfficePlugin);
                        Description.InnerText = StringTable.GetString("CONFIRM_OP_INSTALLED_MESSAGE");
                        DownloadLink.InnerText = StringTable.GetString("DOWNLOAD");
                        DownloadLink.Title = StringTable.GetString("OFFICE_INTEGRATION_INSTALL_TITLE");
                        DownloadLink.HRef = OfficeInstallPath;
                        ConfirmMessage.InnerText = StringTable.GetString("PLUGIN_ALREADY_INSTALLED_MESSAGE");
                        HelpLink.InnerText = StringTable.GetString("LEARN_MORE");
                        HelpLink.HRef = WAConfigHelper.GetHelpUrl("OfficeIntegration/Install_Office_Integration_Web_Access.htm", "#");
                        break;
                }
                // This line is reached only when nothing above threw, so the error element is
                // hidden on every successful load, whether or not a case matched.
                ErrorMessage.Visible = false;
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                // The exception message is assigned as inner text, which the control encodes on
                // output. The download link is then hidden so no partly filled link is offered.
                ErrorMessage.Visible = true;
                ErrorMessage.InnerText = exc.Message;
                DownloadLink.Visible = false;
            }
            // This sits outside the try, so the warning title is set both after success and after
            // a logged failure.
            Master.TitleKey = "WARNING";

        }

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
