using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;

namespace Obnevio.Tests.WebAccessCommon
{
    /// <summary>
    /// The web app's side of one browser session, run in an application domain of its own: the
    /// library's configuration and System.Web's session state stay out of the test process.
    /// Results come back as text, so no exception has to cross the domains.
    /// </summary>
    public sealed class SignInDomain : WebAccessDomain
    {
        /// <summary>Signs in as the login page does: "signed in", "refused", or the exception's type and message.</summary>
        public string LogIn(string repositoryName, string userName, string password)
        {
            try
            {
                ConnectionManager cm = ConnectionManager.GetConnectionManager(Session);
                WARepository repo = cm.GetNewRepositoryByName(repositoryName);
                return cm.LoginCredentials(repo, userName, password, null, null) ? "signed in" : "refused";
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
        }

        public bool IsLoggedIn(string repositoryName)
        {
            return ConnectionManager.IsLoggedIn(repositoryName, Session);
        }

        /// <summary>What the licence error page shows: the reason License.GetLicense gives, or "licensed".</summary>
        public string LicenceError()
        {
            try
            {
                License.GetLicense();
                return "licensed";
            }
            catch (LicenseException ex)
            {
                return ex.Message;
            }
        }
    }
}
