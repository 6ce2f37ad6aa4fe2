using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common;
using Web.Util;

namespace Obnevio.WebAccess
{
    public abstract class AngularDialog : Obnevio.WebAccess.ExpiringPage
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (RequiresRepoValidation) ValidateRepository();
        }

        //wrap the error in a json.
        protected override void OnError(EventArgs e)
        {
            try
            {
                string content = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(Obnevio.WebAccess.Common.Util.ErrorHandler.MakeWebServiceReturn(Server.GetLastError(), false));
                // Don't !!AFTER!! writing the exception to the current response,
                // otherwise ASP.Net will see a successful response immediately and
                // will not go ahead with subsequent error handling
                Context.Response.ClearContent();
                Context.Response.ContentType = "application/json";
                Context.Response.StatusCode = 500;
                Context.Response.Write(content);
                // Keeps IIS from replacing this JSON body with its own error page.
                Context.Response.TrySkipIisCustomErrors = true;

                // Resolve errors suppressesed on the server-side but still visible in Output
                // Exceptions must be manually cleared to prevent ASP.Net persisting exceptions
                // for subsequent useage of the current executing request context object
                Server.ClearError();
            }
            catch { }
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            base.Render(writer);
        }

        protected virtual bool RequiresRepoValidation => true;    

        /// <summary>
        /// Checks the "r" repository name against configuration once, then caches valid names. An
        /// invalid name throws out of OnLoad.
        /// </summary>
        private void ValidateRepository()
        {
            string repoName = Request["r"];
            if (!string.IsNullOrEmpty(repoName))
            {
                bool safeRepoNameFound = false;
                // The cache is static and shared across requests, so every access holds
                // repoNameLock.
                using (LockWrapper locker = new LockWrapper(repoNameLock))
                {
                    safeRepoNameFound = safeRepoNames.Contains(repoName);
                }

                if (!safeRepoNameFound)
                {
                    // can throw an exception if repo name is not valid.
                    WAConfigHelper.GetConfiguration().ValidateRepository(repoName);

                    // Don't execute the expensive code all the time
                    using (LockWrapper locker = new LockWrapper(repoNameLock))
                    {
                        safeRepoNames.Add(repoName);
                    }
                }
            }
        }

        // cache of valid repository names.
        private static HashSet<string> safeRepoNames = new HashSet<string>();
        private static object repoNameLock = new object();
    }
}
