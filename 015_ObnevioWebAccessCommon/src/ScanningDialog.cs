/*
 * Builds the dialog that launches web scanning. It lets the user choose a scan layout, offers
 * installer and language-pack downloads, and reports unsupported browsers or systems. The
 * constructor creates the child controls and CreateDialogControls arranges them. OnLoad fills in
 * errors, the culture value and the download links. OnPreRender writes client script that, when
 * the dialog is shown, detects the installed scanning component. The OK handler returns the chosen
 * mode and culture as the dialog result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obnevio.WebAccess.Common
{
    internal class ScanningDialog : DialogControl
    {
        public ScanningDialog()
        {
            this.OKName = Obnevio.WebAccess.Resources.StringTable.GetString("OK");
            this.OKFunc = "OKScan";
            this.CancelFunc = "CloseScan";
            this.CloseFunc = "CloseScan";
                
            // The members are created here, before any lifecycle event, so CreateDialogControls
            // and OnLoad find them already built.
            CreateMembers();
            Width = 200;
        }

        /// <summary>
        /// This base URL is prefixed directly to the relative download and page paths with no
        /// separator added, so it needs a trailing slash.
        /// </summary>
        public string WebAccessPath
        {
            get { return m_waPath; }
            set { m_waPath = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ShowButtons = true;
            ShowCancel = true;

            BrowserInformation bii = new BrowserInformation(Request);

            // Both checks write to the same label. When the browser is unknown and the system is
            // not Windows, the second message replaces the first.
            if (bii.Browser == BrowserInformation.BrowserEnum.Unknown)
            {
                ErrorLabel.Visible = true;
                ErrorLabel.Text = Obnevio.WebAccess.Resources.StringTable.GetString("BROWSER_WEB_SCANNING_UNSUPPORTED_ERROR");
            }

            // OperatingSystem is treated as flags. The test passes only when every bit of Windows
            // is set.
            if ((bii.OperatingSystem & BrowserInformation.OS.Windows) != BrowserInformation.OS.Windows)
            {
                ErrorLabel.Visible = true;
                ErrorLabel.Text = Obnevio.WebAccess.Resources.StringTable.GetString("OS_WEB_SCANNING_UNSUPPORTED_ERROR");
            }

            string languageString = System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
            // For Chinese UI cultures, the specific tag is reduced to its parent culture name; for
            // example, a tag such as zh-TW becomes the name of its parent culture. If the culture
            // can't be created or has no parent, zh-CHS is used instead. Other languages pass
            // through unchanged into the hidden field that OKScan reads.
            if (languageString.StartsWith("zh", StringComparison.CurrentCultureIgnoreCase))
            {
                try
                {
                    System.Globalization.CultureInfo ci =
                           System.Globalization.CultureInfo.CreateSpecificCulture(languageString);
                    if (ci.Parent != null)
                    {
                        String neutralCulture = ci.Parent.Name;
                        languageString = neutralCulture;
                        
                    }
                    else
                    {
                        languageString = "zh-CHS";
                    }
                }
                catch (Exception)
                {
                    languageString = "zh-CHS";
                }               
            }
            CultureInfo.Value = languageString;

            // A blank install location in the string table means no language pack is offered, so
            // the whole pack section is hidden.
            if (Obnevio.WebAccess.Resources.StringTable.GetString("_SCANNING_LP_INSTALL_LOCATION").Trim().Length == 0)
            {
                LanguagePackDownload.Visible = false;
            }
            else
            {
                // The ({1}) placeholder is stripped before formatting, leaving only {0} for the
                // language name. For example, "Get {0} pack ({1})" becomes "Get {0} pack " and
                // then "Get French pack ".
                string languageDownloadName = string.Format(Obnevio.WebAccess.Resources.StringTable.GetString(
                    "DOWNLOAD_SCANNING_LP_FOR_X_LANGUAGE").Replace("({1})", ""), Obnevio.WebAccess.Resources.StringTable.GetString("_CURRENT_LANGUAGE_NAME"));
                this.DownloadLPButton.Attributes["title"] = languageDownloadName;
                this.DownloadLPButton.HRef = WebAccessPath + Obnevio.WebAccess.Resources.StringTable.GetString("_SCANNING_LP_INSTALL_LOCATION");
                this.DownloadLPButton.Target = "_blank";
                this.DownloadLPButton.InnerText = languageDownloadName;
            }

            // The upgrade link is filled in only if the installer file exists under this page's
            // folder. The size comes from the file on disk, while the link is built from
            // WebAccessPath.
            string installerPath = Server.MapPath("./") + Obnevio.WebAccess.Resources.StringTable.GetString("_SCANNING_INSTALL_LOCATION");
            if (System.IO.File.Exists(installerPath))
            {
                System.IO.FileInfo fin = new System.IO.FileInfo(installerPath);
                string relativePath = Obnevio.WebAccess.Resources.StringTable.GetString("_SCANNING_INSTALL_LOCATION");
                UpgradeDownloadButton.HRef = WebAccessPath + relativePath;
                string buildNumPath = System.IO.Path.Combine(Server.MapPath("./"), @"Scanning\WebScanBuildNum.txt");
                if (System.IO.File.Exists(buildNumPath))
                {
                    // If the build-number file is missing, whatever value view state already holds
                    // (possibly null) is used in the link text and in the client version check.
                    ScanningVersion = System.IO.File.ReadAllText(buildNumPath).Trim();
                }
                
                UpgradeDownloadButton.InnerText = string.Format(
                    Obnevio.WebAccess.Resources.StringTable.GetString("SCANNING_UPGRADE_FOUND_FORMATTER"),
                    ScanningVersion, ConvertBytesToString(fin.Length));
            }
        }

        protected string ScanningVersion
        {
            get
            {
                return (string)ViewState["ScanningVersion"];
            }
            set
            {
                ViewState["ScanningVersion"] = value;
            }
        }

        /// <summary>
        /// Divides by 1024 up to four times, stopping once the value drops below 1024, then rounds
        /// to one decimal using the current culture's formatting. For example, 1,572,864 becomes
        /// 1536 KB and then 1.5 MB, giving "1.5 MB"; 800 stays "800 b".
        /// </summary>
        private static string ConvertBytesToString(double bytes)
        {
            string unit = "b";
            if (bytes >= 1024)
            {
                bytes /= 1024;
                unit = "KB";
            }
            if (bytes >= 1024)
            {
                bytes /= 1024;
                unit = "MB";
            }
            if (bytes >= 1024)
            {
                bytes /= 1024;
                unit = "GB";
            }
            if (bytes >= 1024)
            {
                bytes /= 1024;
                unit = "TB";
            }
            return Math.Round(bytes,1).ToString() + " " + unit; 
        }

        protected override void CreateDialogControls(Control dialogContent)
        {
            base.CreateDialogControls(dialogContent);

            dialogContent.Controls.Add(Literal1);
            dialogContent.Controls.Add(ScanMode);
            // The values b and c are what OKScan returns as the mode, and the first item is
            // preselected. Client script reads the radios by the ids ClientID_0 and ClientID_1, so
            // it depends on exactly these two items in this order.
            ScanMode.Items.Add(new ListItem(Obnevio.WebAccess.Resources.StringTable.GetString("BASIC"),"b"));
            ScanMode.Items.Add(new ListItem(Obnevio.WebAccess.Resources.StringTable.GetString("STANDARD"), "c"));
            ScanMode.Items[0].Selected = true;
            BR(dialogContent);
            dialogContent.Controls.Add(UpgradeDownload);
            UpgradeDownload.Controls.Add(UpgradeDownloadButton);
            dialogContent.Controls.Add(LanguagePackDownload);
            LanguagePackDownload.Controls.Add(DownloadLPButton);
            dialogContent.Controls.Add(CultureInfo);
            BR(dialogContent);
            BR(dialogContent);
            dialogContent.Controls.Add(ErrorLabel);
            BR(dialogContent);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            WriteScript();
        }

        protected override bool ShowHelp
        {
            get { return false; }
        }

        private void WriteScript()
        {
            // When this string is blank, the language checks are left out of both scripts.
            // hasLanguage then stays false, and the client never hides the language-pack link.
            string ietfLanguageTag = Obnevio.WebAccess.Resources.StringTable.GetString("_TWO_LETTER_ISO_LANGUAGE_STRING").Trim();
            // On browsers that support it, the VBScript routine probes for the component through
            // an ActiveX object and sets scanningVersion, shouldLaunch and hasLanguage when the
            // product is available. GetScanningVersion uses -1 for "cannot detect" and -2 for
            // "detectable but not found". Where plugins exist, it queries a hidden embed that is
            // loaded at most once. A result of -2 opens the publish page and closes the dialog,
            // and -1 shows an alert. A product that is found but can't be launched opens
            // running.htm.
            AppendHtml(
                this,
                @"

    <script language=""VBScript"">
    sub VBScanCheck()
        on error resume next
        dim obLfWa
        set obLfWa = CreateObject(""LFWa80CheckObject.LfWa80Check.1"")
        if IsObject(obLfWa) then
           if obLfWa.IsProductAvailable(""scanning"") then
               scanningVersion = obLfWa.GetProductVersion(""scanning"")
               shouldLaunch = obLfWa.CanBeLaunched(""scanning"")
            " + (!string.IsNullOrEmpty(ietfLanguageTag) ? @"hasLanguage = obLfWa.IsLanguageAvailable(""scanning"", """ + ietfLanguageTag + @""")
                " : "") + @"
           end if
        end if
    end sub
    </script>

    <script type=""text/javascript"">
    var hasLanguage = false;

    function OKScan() {

        function getModeValue()
        {
            for (var i=0; i<2; ++i)
            {
                var radio = $get('" + ScanMode.ClientID + @"' + '_' + i);
                if (radio.checked)
                    return radio.value;
            }
            return '';
        }

        function getLanguage()
        {
            var langSelect = $get('" + CultureInfo.ClientID + @"');
            if (langSelect)
                return langSelect.value;
            return 'en-us';
        }

        var DialogCur = " + this.CADialog.ClientObjectId + @";
        var resObj = {mode: getModeValue(), language: getLanguage()};
        DialogCur.set_result(resObj);
        CloseScan();
        return true;
    };

    function CloseScan()
    {
        " + this.CADialog.ClientObjectId + @".close();
    }

    var scanningVersion_DontKnow = -1;
    var scanningVersion_DontKnowCouldDetect = -2;
    function GetScanningVersion()
    {
        var loaded = false;
        function LoadHtml(html)
        {
            if (loaded) return;
            var div = document.createElement('div');
            $get('" + this.CADialog.ClientID + @"').appendChild(div);
            div.innerHTML = html;
            loaded = true;
        }

        var isInstalled = false;
        var agent = navigator.userAgent.toLowerCase();
        var isGecko = false;
        scanningVersion = scanningVersion_DontKnow;
        if(navigator.plugins != null && navigator.plugins.length > 0)
        {
            isGecko = agent.indexOf('gecko') != -1;
            scanningVersion = scanningVersion_DontKnowCouldDetect;
            for(var i = 0; i < navigator.plugins.length && !isInstalled; i++)
            {
                var plugin = navigator.plugins[i];
                if(plugin.name.indexOf('Obnevio Web Access') > -1)
                {
                    var html = '<embed type=""application/x-lfwa"" hidden=""true"" />';
                    LoadHtml(html);

                    if (document.embeds[0].IsProductInstalled('scanning')){
                        scanningVersion = document.embeds[0].GetProductVersion('scanning');
                        shouldLaunch = document.embeds[0].CanProductBeLaunched('scanning');
" + (!string.IsNullOrEmpty(ietfLanguageTag) ? @"try { hasLanguage = document.embeds[0].IsLanguageAvailable('scanning', '" + ietfLanguageTag + @"'); }catch (ex) { hasLanguage = false; }" : "") + @"}
                    isInstalled = true;
                    break;
                }
            }
        }
        else if (agent.indexOf('msie') != -1 && parseInt(navigator.appVersion) >= 4 && agent.indexOf('win') != -1 && agent.indexOf('16bit') == -1)
        {
            scanningVersion = scanningVersion_DontKnowCouldDetect;
            VBScanCheck();
        }
        else
        {
            scanningVersion = scanningVersion_DontKnow;
        }

        if(scanningVersion == scanningVersion_DontKnowCouldDetect)
        {
            window.open('" + this.WebAccessPath + @"Dialogs/Scanning/Publish.aspx');
            " + DialogID + @".close();
        }
        else if (scanningVersion == scanningVersion_DontKnow)
        {
            alert('" + Obnevio.WebAccess.Resources.StringTable.GetString("SCANNING_INSTALLATION_CHECK_ERROR") + @"');
        }
        else if(!shouldLaunch)
        {
            window.open('" + this.WebAccessPath + @"Scanning/running.htm');
        }
        return scanningVersion;
    }
    var shouldLaunch = true;
	var scanningVersion = scanningVersion_DontKnowCouldDetect;
    function " + this.ClientID + @"_onShow()
    {
	    scanningVersion = GetScanningVersion();

	var availableVersion = '" + this.ScanningVersion + @"';
	availableVersion = availableVersion.substring(0, availableVersion.lastIndexOf('.')).replace(/\D/g,'');
	if (parseInt(availableVersion) <= parseInt(scanningVersion))
	{
	    document.getElementById('" + UpgradeDownload.ClientID + @"').style.display = 'none';
	}
	if (" + ((LanguagePackDownload.Visible) ? "true" : "false") + @" && hasLanguage)
	{
	    document.getElementById('" + LanguagePackDownload.ClientID + @"').style.display = 'none';
	}
    }

    </script>");
        }


        /// <summary>
        /// These server controls are built by CreateMembers and placed by CreateDialogControls.
        /// Their client IDs are embedded in the script written by WriteScript.
        /// </summary>
        private Literal Literal1;
        private RadioButtonList ScanMode;
        /// <summary>
        /// Carries the culture chosen in OnLoad to the client, where OKScan returns it as the
        /// language. If the field isn't found, OKScan falls back to en-us.
        /// </summary>
        private HiddenField CultureInfo;
        private Literal ErrorLabel;
        private HtmlGenericControl LanguagePackDownload;
        private HtmlAnchor DownloadLPButton;
        private HtmlGenericControl UpgradeDownload;
        private HtmlAnchor UpgradeDownloadButton;

        private void CreateMembers()
        {
            // Each control is parsed from markup. The two download sections start visible and are
            // hidden later by OnLoad or by the show handler.
            Literal1 = (Literal)CreateServerControl(@"<asp:Literal ID=""Literal1"" runat=""server"" Text=""" + Obnevio.WebAccess.Resources.StringTable.GetString("CHOOSE_A_LAYOUT_FOR_SCANNING_IMAGES_PROMPT") + @""">");
            ScanMode = (RadioButtonList)CreateServerControl(@"<asp:RadioButtonList ID=""ScanMode"" runat=""server"" Height=""42px"" Width=""121px"">");
            CultureInfo = (HiddenField)CreateServerControl(@"<asp:HiddenField ID=""CultureInfo"" runat=""server"">");
            ErrorLabel = (Literal)CreateServerControl(@"<asp:Literal ID=""ErrorLabel"" runat=""server"" Visible=""False"">");
            LanguagePackDownload = (HtmlGenericControl)CreateServerControl("<div id='LanguagePackDownload' runat='server' style='margin-top: 1em;'>".Replace('\'', '"'));
            DownloadLPButton = (HtmlAnchor)CreateServerControl(@"<a id=""DownloadLPButton"" runat=""server""
                onmouseover=""this.style.textDecoration='underline';""
                onmouseout=""this.style.textDecoration='none';"">");
            UpgradeDownload = (HtmlGenericControl)CreateServerControl("<div id='UpgradeDownload' runat='server' style='margin-top: 1em;'>".Replace('\'', '"'));
            UpgradeDownloadButton = (HtmlAnchor)CreateServerControl(@"<a id=""UpgradeDownloadButton"" runat=""server"" style=""color: Red;""
                target=""_blank""
                onmouseover=""this.style.textDecoration='underline';""
                onmouseout=""this.style.textDecoration='none';"">");

        }
        private string m_waPath;
    }
}
