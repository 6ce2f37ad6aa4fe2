using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Helper
{
    public partial class ElectExportData
    {
        /// <summary>The names of the repositories the session is signed in to, as a script array.</summary>
        private string GetLoggedInRepos()
        {
            List<WARepository> repos = ConnectionManager.GetConnectionManager(Session).GetAllLoggedInRepos();
            return new JavaScriptSerializer().Serialize(repos.Select(repo => repo.Name).ToArray());
        }

        /// <summary>What the user may do in each of those repositories (ConnectionData's login information), as a script object by repository name.</summary>
        private string DefineLoginInfo()
        {
            List<WARepository> repos = ConnectionManager.GetConnectionManager(Session).GetAllLoggedInRepos();
            return new JavaScriptSerializer().Serialize(ConnectionData.GetLoginInfo(repos));
        }
    }
}
