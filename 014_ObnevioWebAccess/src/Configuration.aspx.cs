/*
 * Serves an admin-only configuration page. On every load it enforces admin access; on the first,
 * non-postback request it detects Internet Explorer, sends IE versions below 10 to the error page,
 * and fills the fields the page renders: serialized configuration JSON, the current user name and
 * a help URL pattern. Any exception is logged and rethrown. A separate class only stores the
 * integration settings passed to its constructor.
 */
using System;
using System.Data;
using System.Configuration;

using System.Data.SqlClient;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess
{
    public class Configuration : ExpiringPage
    {
        public string BrowserType { get; private set; }
        protected string JS_SUFFIX = ".js";
        protected string ReleaseMode = "true";
        public readonly string DUMMY_WXSHAREDSECRET = Global.DummyString;
        protected string ConfigHelpUrlFormatter = "";
        protected string ConfigurationJson;
        protected string CurrentUser;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // The access check may fill CurrentUser through the ref argument; the fallback at
                // the end only runs when it stays null or empty.
                var accessResult = Common.Security.AccessControl.EnforceAdminAccess(Request, Context, ref this.CurrentUser, out var errCode);
                switch (accessResult)
                {
                    case Common.Security.AccessResult.Deny:
                        this.Server.Transfer($"~/Error.aspx?err={Resources.StringTable.GetString(errCode)}");
                        break;
                    // Inconclusive returns early, so none of the page fields are prepared.
                    case Common.Security.AccessResult.Inconclusive:
                        return;
                    default:
                        break;
                }

                if (!this.IsPostBack)
                {
                    this.BrowserType = "";
                    string browserName = this.Request.Browser.Browser;
                    // A "Trident/7.0" user agent is marked "ie" without any version test, so it
                    // never gets "ie9" and is never redirected.
                    if ((Request.UserAgent ?? "").Contains("Trident/7.0"))
                    {
                        this.BrowserType = "ie";
                    }
                    else if (String.Equals(browserName, "IE"))
                    {
                        this.BrowserType = "ie";
                        if (Request.Browser.MajorVersion < 10)
                        {
                            // For example, MajorVersion 9 gives "ie ie9", which the next check
                            // sends to the error page.
                            this.BrowserType += " ie9";
                        }
                    }

                    if (this.BrowserType.Contains("ie9"))
                    {
                        this.Server.Transfer($"~/Error.aspx?err={Resources.StringTable.GetString("CONFIGURATION_BROWSER_UNSUPPORTED_ERROR")}");
                    }

                    var javaScriptSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    var configObj = Contracts.WebAccess.WAConfigObj.GetConfigObj();
                    this.ConfigurationJson = javaScriptSerializer.Serialize(configObj);

                    if (string.IsNullOrEmpty(CurrentUser))
                    {
                        CurrentUser = System.Web.HttpContext.Current.User.Identity.Name.Replace("\\", "\\\\");
                    }

                    // Passes the literal "{1}" instead of a real value.
                    ConfigHelpUrlFormatter = WAConfigHelper.GetHelpUrl("{1}");
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }
    }
    /// <summary>
    /// Holds its six public fields exactly as they are passed to the constructor.
    /// </summary>
    public class WXIntegrationInfo
    {
        public string PassbookInfo;
        public string BaseUrl;
        public bool Enabled;
        public Contracts.WebAccess.LoadTestInfo LoadTestInfo;
        public Contracts.WebAccess.WXPageInfo[] WXPageInfos;
        public int TokenLifetime;

        public WXIntegrationInfo(string passbookInfo, string baseUrl, bool enabled, Contracts.WebAccess.LoadTestInfo loadTestInfo, Contracts.WebAccess.WXPageInfo[] wxPageInfos, int tokenLifetime)
        {
            PassbookInfo = passbookInfo;
            BaseUrl = baseUrl;
            Enabled = enabled;
            LoadTestInfo = loadTestInfo;
            WXPageInfos = wxPageInfos;
            TokenLifetime = tokenLifetime;
        }
    }
}
