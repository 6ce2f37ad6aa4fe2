/*
 * Produces the data the login page script needs and writes it into the myScriptData literal as the
 * JavaScript statement "loginData = {...};". OnLoad gathers each part from its own helper. These
 * cover the licensed repositories with their auto-logon and profile settings, the time offsets
 * cached for the ASP.NET session, the Windows-authentication option, the cookie authentication
 * settings, preferred languages and license details. The license helpers and the repository
 * listing catch exceptions and return fallback values, so a failure to read the license does not
 * stop the page from rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Helper
{
    public class RepoData : System.Web.UI.Page
    {
        protected Literal myScriptData;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Cleared first so that an exception in any helper leaves no script data from a prior
            // state.
            myScriptData.Text = string.Empty;

            Dictionary<string, object> loginData = new Dictionary<string, object>();
            loginData["RepositoryList"] = this.GetRepositoryListing();
            loginData["DetectedOffsets"] = this.GetDetectedOffsets();
            loginData["AllowWinAuthOption"] = this.GetAllowWinAuth();
            loginData["CookieAuth"] = this.GetCookieAuth();
            loginData["Languages"] = this.GetLanguages(this.Context.Request);
            loginData["RegisteredCompany"] = this.GetRegisteredCompany();
            loginData["ExpirationDate"] = this.GetExpirationDate();

            // JavaScriptSerializer turns the nested dictionaries into JSON objects and the arrays
            // into JSON arrays.
            myScriptData.Text = string.Format("loginData = {0};", new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(loginData));
        }

        protected string GetRegisteredCompany()
        {
            try
            {
                return Common.License.GetLicense().RegisteredOrganization;
            }
            catch (Exception)
            {
                // Any failure to read the license yields this fixed label instead of an error.
                return "UNREGISTERED VERSION";
            }
        }

        protected string GetExpirationDate()
        {
            try
            {
                DateTime? date = Common.License.GetLicense().ExpirationDate;
                // When set, the date is formatted with the current culture's short date pattern
                // ("d"). A missing date or a failed license read gives an empty string.
                if (date != null && date.HasValue)
                {
                    return string.Format("{0:d}", Common.License.GetLicense().ExpirationDate.Value);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        protected Dictionary<string, object> GetCookieAuth()
        {
            IConfiguration lConfig = WAConfigHelper.GetConfiguration();
            // The cookie authentication mode is sent as the enum member's name, not its numeric
            // value.
            return new Dictionary<string, object>
                    {
                        {"CookieAuthenticationMode", Enum.GetName(typeof(CookieAuthenticationMode), lConfig.CookieAuthenticationMode)},
                        {"AuthenticationProfile", ConnectionManager.GetAuthenticationProfile(HttpContext.Current.Request, HttpContext.Current.Response)}
                    };
        }

        protected bool GetAllowWinAuth()
        {
            IConfiguration lConfig = WAConfigHelper.GetConfiguration();
            return lConfig.ShowWindowsAuthenticationOption;
        }

        protected Dictionary<string, object> GetDetectedOffsets()
        {
            Dictionary<string, object> retValue = new Dictionary<string, object>();
            // The offsets come from session info cached under the current ASP.NET session id.
            WebAccessSessionInfo wasi = WebAccessSessionInfo.GetCachedSessionInfo(this.Session.SessionID, false);
            retValue["UTCOffset"] = wasi.UTCOffset;
            retValue["DSTOffset"] = wasi.DSTOffset;
            return retValue;
        }

        protected Dictionary<string, object>[] GetRepositoryListing()
        {
            List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();
            try
            {
                var repos = WAConfigHelper.GetConfiguration().GetRepositories();

                // Need to limit the repository listing on desktop to DatabaseLimit.
                var dbApproved = Common.License.GetLicense().Databases;
                // Only the first Databases repositories, in configuration order, are listed. A
                // limit of 0 lists none, and a limit above the count lists all.
                foreach (IRepositoryConfiguration repository in repos.Take(dbApproved))
                {
                    Dictionary<string, object> repoData = new Dictionary<string, object>();
                    repoData["repositoryName"] = repository.RepositoryName;
                    repoData["isDefaultRepo"] = repository.Default;
                    repoData["lastUserName"] = ConnectionManager.GetLastUsername(HttpContext.Current.Request, repository.RepositoryName);
                    IAutoLogon autoLogon = repository.AutoLogon;
                    repoData["hasAutoLogin"] = (autoLogon != null);
                    if (autoLogon != null)
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        // The login type is 2 whenever PromptForLogin is set, otherwise 0 for an
                        // empty user name and 1 for a non-empty one.
                        int autoLoginType = autoLogon.PromptForLogin ? 2 : (string.IsNullOrEmpty(autoLogon.UserName) ? 0 : 1);
                        data["autoLoginType"] = autoLoginType;
                        data["autoLoginProfileName"] = "WAAutoLogonProfile";
                        data["autoLoginUserName"] = autoLogon.UserName;
                        repoData["autoLogin"] = data;
                    }

                    ICollection<IAutoLogon> profileData = repository.Profiles;
                    Dictionary<string, object> profilesDictionary = new Dictionary<string, object>();
                    repoData["profiles"] = profilesDictionary;
                    foreach (IAutoLogon profile in profileData)
                    {
                        Dictionary<string, object> data = new Dictionary<string, object>();
                        int loginType = profile.PromptForLogin ? 2 : (string.IsNullOrEmpty(profile.UserName) ? 0 : 1);
                        data["profileName"] = profile.ProfileName;
                        data["loginType"] = loginType;
                        data["userName"] = profile.UserName;
                        // Profiles are keyed by name, so a later profile with the same name
                        // replaces the earlier one.
                        profilesDictionary[profile.ProfileName] = data;
                    }

                    // The list holds the same dictionary reference, so UseSSL set after adding
                    // still reaches the output.
                    results.Add(repoData);
                    repoData["UseSSL"] = repository.UseSSL;                    
                }
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the repositories collected so far are
                // returned, possibly none.
                Logger.LogImportantException(ex);
            }

            return results.ToArray();
        }
       
        /// <summary>
        /// Builds the preferred language list from the request through WebServerUtil.
        /// </summary>
        protected Dictionary<string, object> GetLanguages(HttpRequest request)
        {
            //Retrieve the preferred user languages.
            return WebServerUtil.GetLanguageList(request);
        }
    }
}
