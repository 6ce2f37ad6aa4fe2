using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Helper
{
    // Summary
    // Provides information about the repositories logged in and login credentials.
    //
    // Parameters
    // Repo: Name of repo to return connected status and login hash.
    public partial class ElectExportData : ConnectedPage
    {
        protected System.Web.UI.WebControls.Literal myScriptData;

        protected override void OnLoad(EventArgs e)
        { 
            try
            {
                base.OnLoad(e);

                StringBuilder result = new StringBuilder();
                // Cleared first so that a failure below leaves no partial script.
                this.myScriptData.Text = String.Empty;

                ProcessQueryStringArgs();

                List<string> imgLibrData = new List<string>();
                // The output is a script assignment such as electExportData =
                // {LoggedInRepos:...,LoginInfo:...}. Values are inserted exactly as returned.
                imgLibrData.Add(String.Format("{0}:{1}", "LoggedInRepos", this.GetLoggedInRepos()));
                imgLibrData.Add(String.Format("{0}:{1}", "LoginInfo", this.DefineLoginInfo()));
                result.AppendFormat(
                    "{0} = {1}",
                    "electExportData",
                    ("{" + String.Join(",", imgLibrData.ToArray()) + "}"));
                myScriptData.Text = result.ToString();
            }
            catch (Exception ex)
            {
                // On any failure the page emits nothing and logs the error instead of throwing.
                myScriptData.Text = String.Empty;    
                Common.Logger.LogImportantException(ex);
            }
        }

        private void ProcessQueryStringArgs()
        {
            string dbName = Request["db"];
            // If a different repository than the open one is requested, the open one is
            // disconnected first, so the autologin below targets the requested repository.
            if (!String.IsNullOrEmpty(dbName) && FirstLoggedInRepo != null && 
                !String.Equals(FirstLoggedInRepo.Name, dbName, StringComparison.CurrentCultureIgnoreCase))
            {
                ConnectionManager.GetConnectionManager(Session).Disconnect(FirstLoggedInRepo.Name);
                RepositoryName = "";
            }
            // try to login
            if (FirstLoggedInRepo == null)
            {
                CheckForAutologin(dbName);
            }
            // if could not autologin, then fail
            if (FirstLoggedInRepo == null)
            {
                // Fails when neither an existing connection nor autologin produced one. OnLoad
                // catches this.
                throw new Exception("Not currently logged in.");
            }
        }

        /// <summary>
        /// Tests all configured repositories for an auto-login configuration 
        /// and attempts auto-login to a specified repository, or if the
        /// specified repository is default, just logs in to the default.
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns>Success of auto-login</returns>
        private bool CheckForAutologin(string dbName)
        {
            IEnumerable<IRepositoryConfiguration> repoConfigs = WAConfigHelper.GetConfiguration().GetRepositories();
            // Only the first reposAllowed configurations are examined. With a license of 2, a
            // third configuration is never tried.
            int reposAllowed = License.GetLicense().Databases;
            int reposConfigured = 0;
            foreach (IRepositoryConfiguration repoConfig in repoConfigs)
            {
                // With no db, only the default configuration with autologon is tried. Otherwise
                // only the configuration whose name matches, ignoring case, is tried.
                if ((string.IsNullOrEmpty(dbName) && repoConfig.Default && repoConfig.AutoLogon != null) // try to autologin default
                    || (string.Equals(dbName, repoConfig.RepositoryName, StringComparison.InvariantCultureIgnoreCase) && repoConfig.AutoLogon != null ))  // try to autologin specified db
                {
                    if (ConnectionManager.GetConnectionManager(Session).AutoLogon(repoConfig.RepositoryName, System.Web.HttpContext.Current))
                    {
                        return true;
                    }
                }
                // Every configuration examined is counted, matched or not. The limit is checked
                // after the first one, so at least one is always examined.
                reposConfigured++;
                if (reposConfigured >= reposAllowed)
                {
                    break;
                }
            }
            return false;
        }
    }
}
