/*
 * Sets up the email basket dialog for a repository. It picks the layout direction from the
 * localized string table and sends the user to the error page when email is not available or not
 * permitted. It then builds EmailBasketParams from the user's settings and the server mail
 * configuration. Those parameters cover the default send mode, the image format and list of
 * localized formats, whether server mail is configured, the default message and the sender
 * address. IsPDFA and NeedsAuditReason answer two further questions from the same repository and
 * user settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Brettle.Web.NeatUpload;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.DocumentServices;
using Obnevio.WebAccess.Common.FileShare;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// One basket entry: an entry id together with page range text.
    /// </summary>
    public class EmailBasketItem
    {
        public string pageRange;
        public int id;
    }

    /// <summary>
    /// Defaults handed to Master.DialogData. DefaultImageFormat starts as PDF, but OnLoad replaces
    /// it with the user's export format.
    /// </summary>
    public class EmailBasketParams
    {
        public bool DefaultOutlookMode;
        public int DefaultSendAs;
        public int DefaultImageFormat = (int)DocImageFormat.Pdf;
        public bool WebAccessEmailConfigured;
        public KeyValuePair<string,int>[] ImageFormatTypes;
        public string DefaultEmailMessage;
        public string UserEmailAddress;

    }

    public class EmailBasket : AngularDialog
    {
        /// <summary>
        /// Tested with a bitwise AND against the session's success audit mask in NeedsAuditReason.
        /// </summary>
        const int CopiedOutOfRepositoryAuditMask = 16777216;

        public String RepositoryName { get; set; }

        public String ActualAttachmentList = "";
        protected String hDirection;
        protected String opposite_hDirection;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // When the string table's _DIRECTION entry is "rtl" the horizontal sides swap, so
                // hDirection becomes right and opposite_hDirection becomes left.
                if (StringTable.GetString("_DIRECTION") == "rtl")
                {
                    hDirection = "right";
                    opposite_hDirection = "left";
                }
                else
                {
                    hDirection = "left";
                    opposite_hDirection = "right";
                }

                // Without "r", RepositoryName stays null and the repository lookup below runs with
                // that value.
                if (Request["r"] != null)
                {
                    RepositoryName = Request["r"];
                }
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, RepositoryName);
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                // The feature and rights checks run only on the first request, not on postbacks.
                // Server.Transfer stops processing of this page, so when a check fails the later
                // steps do not run.
                if (!IsPostBack)
                {
                    if (!repo.Server.Features.Contains("Mapi"))
                    {
                        Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("EMAIL_UNAVAILABLE_FOR_INSTALLATION_ERROR"));
                    }

                    if (!repo.SessionAdapter.HasAllFeatureRights(FeatureRights.EmailEntries))
                    {
                        Server.Transfer("~/Error.aspx?err=" + StringTable.GetString("ACTION_INSUFFICIENT_RIGHTS_ERROR"));
                    }
                }

                // base.OnLoad runs after the access checks and before the parameters are built.
                base.OnLoad(e);

                EmailBasketParams parms = new EmailBasketParams();

                int exportFormatVal = (int)userSettings.ExportImageFormat;
                parms.DefaultImageFormat = exportFormatVal;

                // The list order is the order of the format choices; each label comes from the
                // string table and each value is the DocImageFormat number.
                var imageExportFormats=new List<KeyValuePair<string,int>>();
                //hardcode them to make sure they are localized
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_PDF"),(int)DocImageFormat.Pdf));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFLZW"),(int)DocImageFormat.TiffLzw));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFG4"),(int)DocImageFormat.TiffG4));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_TIFFJPEG"),(int)DocImageFormat.TiffJpeg));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_BMP"),(int)DocImageFormat.Bmp));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_PNG"),(int)DocImageFormat.Png));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_2_COLOR_PNG"),(int)DocImageFormat.Png2Color));
                imageExportFormats.Add(new KeyValuePair<string,int>(StringTable.GetString("DOCUMENT_FORMAT_JPEG"),(int)DocImageFormat.Jpeg2000));
                parms.ImageFormatTypes = imageExportFormats.ToArray();

                IMailSettings settings = WAConfigHelper.GetConfiguration().MailSettings;

                // A verified or valid mail setup uses the user's Outlook preference. Otherwise
                // Outlook mode is forced and server mail is reported as unconfigured.
                if (settings.IsVerified || EmailHelper.IsValidMailSetings(settings))
                {
                    parms.DefaultOutlookMode = userSettings.EmailUsingOutlook;
                    parms.WebAccessEmailConfigured = true;
                }
                else
                {
                    parms.DefaultOutlookMode = true;
                    parms.WebAccessEmailConfigured = false;
                }

                // Attaching files takes priority. Otherwise a link mode of exactly "path"
                // (case-sensitive) gives links, and any other mode gives smart attachments.
                if (userSettings.EmailAttachFiles)
                {
                    parms.DefaultSendAs = (int)EmailBasketMode.Attachments;
                }
                else if (userSettings.EmailAttachLinkMode == "path")
                {
                    parms.DefaultSendAs = (int)EmailBasketMode.Links;
                }
                else
                {
                    parms.DefaultSendAs = (int)EmailBasketMode.SmartAttachment;
                }

                parms.DefaultEmailMessage = userSettings.DefaultEmailMessage;
                
                string userEmailAddress = FileShareClient.GetSenderAddressHelper(repo);
                parms.UserEmailAddress = userEmailAddress;

                Master.DialogData = parms;
                
                Master.TitleKey = "EMAIL_BASKET_TITLE";
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#EmailBasket.htm");
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the user's PDF/A export setting as the lowercase text "true" or "false", looking
        /// the repository up through the current HTTP session by RepositoryName.
        /// </summary>
        public String IsPDFA()
        {
            WARepository repo = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(RepositoryName, false);
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

            if (!userSettings.ExportImagePdfA)
            {
                return "false";
            }
            else
            {
                return "true";
            }
        }

        /// <summary>
        /// Returns true only when the CopiedOutOfRepository bit is set in the success audit mask
        /// and the repository has at least one reason for that event. Example: a mask with that bit
        /// set and two reasons gives true, while the bit set with no reasons gives false.
        /// </summary>
        protected bool NeedsAuditReason()
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(this.WASession, RepositoryName);

            if (!(((int)repo.SessionAdapter.SuccessAuditMask & CopiedOutOfRepositoryAuditMask) > 0))
            {
                return false;
            }
            else if (!(repo.GetAuditReasons(AuditEventType.CopiedOutOfRepository).Count() > 0))
            {
                return false;
            }

            return true; 
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
    }
}
