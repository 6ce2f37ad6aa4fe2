/*
 * Configuration page that chooses between Windows sign-in and LFDS settings for the audit trail.
 * On the first request OnLoad copies the stored settings into the form. If LFDS is disabled, it
 * selects the Windows option instead and suggests an Audit Trail URL derived from the request's
 * host. Save_Click either clears every setting or parses and validates the URLs and writes them
 * back, turning the authentication choice and an unchanged placeholder password into nulls. Errors
 * from parsing, validation or the configuration service appear in the master page's error message
 * instead of propagating.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using AuditRemoting;
using WebAuditConfig.App_GlobalResources;

namespace WebAuditConfig
{
    public class LFDS : ConfigPage
    {
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton winRadio;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton lfdsRadio;
        protected System.Web.UI.HtmlControls.HtmlInputText LfdsUrl;
        protected System.Web.UI.HtmlControls.HtmlInputText LfdsDatabase;
        protected System.Web.UI.HtmlControls.HtmlInputText LfdsOrganization;
        protected System.Web.UI.HtmlControls.HtmlInputText AtUrl;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AtWinAuth;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton AtPwAuth;
        protected System.Web.UI.HtmlControls.HtmlInputText LfdsUsername;
        protected System.Web.UI.HtmlControls.HtmlInputPassword LfdsPassword;
        
        // Null password indicates that the current password should be retained.
        private const string DummyPassword = "        ";

        protected override bool VisibleHosted
        {
            get
            {
                // This page is not hosted.
                return false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Title = Strings.LFDS_TITLE;
            ConfigMaster.Header = Strings.LFDS_TITLE;
            ConfigMaster.ErrorMessage = "";
            ConfigMaster.HelpText =
                Strings.HELP_TEXT_LFDS;
            // Only the first request fills the controls; on postbacks the posted values must
            // survive so that Save_Click reads what the user entered.
            if (!IsPostBack)
            {
                LfdsSettings lfdsSettings = Client.GetConfiguration().GetLfdsSettings();
                if (lfdsSettings.IsEnabled)
                {
                    lfdsRadio.Checked = true;
                    LfdsUrl.Value = lfdsSettings.WebSts.ToString();
                    LfdsDatabase.Value = lfdsSettings.Database;
                    LfdsOrganization.Value = lfdsSettings.Organization;
                    AtUrl.Value = lfdsSettings.AuditUrl.ToString();
                    // No stored user name means Windows authentication, so the credential boxes
                    // are cleared.
                    if (String.IsNullOrEmpty(lfdsSettings.UserName))
                    {
                        AtWinAuth.Checked = true;
                        LfdsUsername.Value = "";
                        LfdsPassword.Value = "";
                    }
                    else
                    {
                        AtPwAuth.Checked = true;
                        LfdsUsername.Value = lfdsSettings.UserName;
                        LfdsPassword.Value = DummyPassword;
                    }
                }
                else
                {
                    winRadio.Checked = true;
                    // GetLeftPart(Authority) keeps only scheme, host and port. For a request to
                    // localhost on port 8080, localhost is then replaced by this machine's name
                    // and /AuditTrail/Default.aspx is appended. The replacement applies to any
                    // occurrence of the substring localhost.
                    string uri = new Uri(Request.Url.AbsoluteUri).GetLeftPart(System.UriPartial.Authority);
                    if (uri.Contains("localhost"))
                    {
                        uri = uri.Replace("localhost", System.Environment.MachineName);
                    }
                    string AtDefaultUrl = uri + "/AuditTrail/Default.aspx";

                    AtUrl.Value = AtDefaultUrl;
                }

            }
        }

        private string ServiceAccount
        {
            get
            {
                return Client.GetConfiguration().ServiceLoggedInName();
            }
        }

        protected string WinAuthLabel
        {
            get
            {
                // Label for the Windows option naming the account the service runs as; every read
                // calls the configuration service again.
                return String.Format("Windows user (as the current Audit Trail service account, \"{0}\")", ServiceAccount);
            }
        }

        /// <summary>
        /// The only check is that the host contains a dot, so a bare machine name is rejected while
        /// a dotted name or IPv4 address passes. The ArgumentException carries the localized
        /// message that Save_Click displays.
        /// </summary>
        private void ValidateLfdsUrl(Uri url)
        {
            ConfigMaster.ErrorMessage = "";
            string host = url.Host;
            bool hasDot = host.Contains('.');
            if (!hasDot)
                throw new ArgumentException(Strings.LFDS_FQDN);
        }

        protected void Save_Click(object sender, EventArgs e)
        {
            try
            {
                if (winRadio.Checked)
                {
                    // All-null settings turn LFDS off; the fields are then emptied so the form
                    // matches what is stored.
                    Client.GetConfiguration().SetLfdsSettings(null, null, null, null, null, null);
                    LfdsUrl.Value = "";
                    LfdsDatabase.Value = "";
                    LfdsOrganization.Value = "";
                    AtUrl.Value = "";
                    LfdsUsername.Value = "";
                    LfdsPassword.Value = "";
                }
                else
                {
                    // new Uri throws UriFormatException on an empty or relative value; the catch
                    // below shows it and nothing is saved.
                    Uri url = new Uri(LfdsUrl.Value);
                    ValidateLfdsUrl(url);
                    Uri auditUrl = new Uri(AtUrl.Value);
                    string db = LfdsDatabase.Value;
                    string user = LfdsUsername.Value;
                    string password = LfdsPassword.Value;
                    // Windows authentication sends null credentials. With password authentication,
                    // an untouched placeholder is sent as null so the configuration keeps its
                    // current password.
                    if (AtWinAuth.Checked)
                    {
                        user = null;
                        password = null;
                    }
                    else if (password == DummyPassword)
                    {
                        password = null;
                    }
                    string org = LfdsOrganization.Value;
                    Client.GetConfiguration().SetLfdsSettings(url, auditUrl, db, org, user, password);
                }
            }
            catch (Exception _e)
            {
                // The exception text is shown on the page, and the form keeps its posted values.
                ConfigMaster.ErrorMessage = _e.Message;
            }
        }
    }
}
