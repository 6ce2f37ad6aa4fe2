/*
 * Answers a support-information request by combining the serial number and server version of the
 * session's logged-in repository with a version label for the web application itself. The web
 * label comes from the executing assembly's file version. It is built on first use and then reused
 * by every later request in the process.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.DccIntegration;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Summary description for SupportSiteService
    /// </summary>
    public class SupportSiteService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, ISupportSiteService
    {
        /// <summary>
        /// Holds the web label once it has been built; null means it has not been computed yet.
        /// </summary>
        private static string s_version=null;


        #region archivedecom1



        [WAWebMethod]
        public SupportInfo GetSupportInformation()
        {
            CallTracer.GetCallTracer().TraceMethod();
            // Uses the session's logged-in repository rather than one chosen by name, so the
            // serial and version describe the server this session signed in to.
            var repo = ConnectionManager.GetConnectionManager(this.context.Session).GetLoggedInRepository();
            Server server = repo.Server;
            var result = new SupportInfo
            {
                SerialNumber = server.Serial,
                Version = repo.SessionAdapter.ServerVersion,
                ClientApplication = WebAccessVersion
            };
            return result;
        }

        #endregion

        #region  Support Site properties

        private static string WebAccessVersion
        {
            get
            {
                if (s_version == null)
                {
                    var fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    s_version = "Web Access " + fileVersionInfo.FileVersion;
                }

                return s_version;
            }
        }

        #endregion  Support Site properties
    }

}
