/*
 * Builds the login dialog for one repository. It logs the current session out of the repository
 * named in the query string, then works out which sign-in methods to offer. The resulting
 * InjectedData is handed to the AngularMasterDialog, together with a title key and the repository
 * name as its argument, before the base OnLoad runs.
 */
using System;
using System.Web;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess
{
    public class LoginDialog : AngularDialog
    {
        protected string hDirection;

        protected System.Web.UI.HtmlControls.HtmlGenericControl LoginDialogController;
        protected Obnevio.WebAccess.Common.UtilControls.LocalizedButton LoginButton;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // hDirection is right for right-to-left string tables and left otherwise.
                if (StringTable.GetString("_DIRECTION") == "rtl") { hDirection = "right"; } else { hDirection = "left"; }

                String repoToLogoutFrom = "";
                // RepositoryName is preferred, with db as the fallback. The same name is logged
                // out, looked up for configuration and shown in the title.
                repoToLogoutFrom = Request.QueryString["RepositoryName"];
                if (String.IsNullOrEmpty(repoToLogoutFrom))
                {
                    repoToLogoutFrom = Request.QueryString["db"];
                }
                WebAccessSession.LogoutSession(Page.Session.SessionID, repoToLogoutFrom);

                IRepositoryConfiguration ra = ConnectionManager.GetRepositoryConfiguration(repoToLogoutFrom);

                InjectedData injectedData = new InjectedData();
                injectedData.repositoryInfo = new RepositoryLoginInfo { repository = repoToLogoutFrom };
                // With an auto-logon profile, Windows login is allowed only when that profile has
                // no user name. Without a profile, allowWindows keeps its default of false.
                if (ra.AutoLogon != null)
                {
                    injectedData.repositoryInfo.autoLoginProfile = new ProfileInfo(ra.AutoLogon);
                    injectedData.allowWindows = string.IsNullOrEmpty(ra.AutoLogon.UserName);
                }

                var federationModule = System.IdentityModel.Services.FederatedAuthentication.WSFederationAuthenticationModule;
                var waConfig = WAConfigHelper.GetConfiguration();
                var lfdsEnabled = waConfig.LFDSSettings != null ? waConfig.LFDSSettings.Enabled : false;

                // Federated login needs both a WS-Federation module and enabled LFDS settings, and
                // when offered it replaces Windows login. For example, an application path of
                // /WebAccess gives /WebAccess/LFDS/Login.aspx.
                if (federationModule != null && lfdsEnabled)
                {
                    injectedData.allowLFDSAuthentication = true;
                    injectedData.lfdsURL = Request.ApplicationPath + "/LFDS/Login.aspx";
                    injectedData.lfdsRequireSSL = waConfig.LFDSSettings.RequireSSL;
                    injectedData.allowWindows = false;
                } else
                {
                    injectedData.allowLFDSAuthentication = false;
                }

                // Cookie sign-in is offered for every cookie authentication mode except Disabled.
                injectedData.allowCookieAuthentication = waConfig.CookieAuthenticationMode != CookieAuthenticationMode.Disabled;
                Master.DialogData = injectedData;
                Master.TitleKey = "LOGIN_PROMPT_SHORT";
                Master.TitleArguments = repoToLogoutFrom;

                // base.OnLoad runs last, after the master dialog has received its data, title key
                // and argument.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Casts the base master page, so a page hosted under any other master type throws
        /// InvalidCastException here.
        /// </summary>
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        class InjectedData
        {
            public RepositoryLoginInfo repositoryInfo { get; set; }
            public bool allowWindows { get; set; }
            public bool allowCookieAuthentication { get; set; }
            public bool allowLFDSAuthentication { get; set; }
            public bool lfdsRequireSSL { get; set; }
            public string security { get; set; }
            public string lfdsURL { get; set; }
        }
    }
}
