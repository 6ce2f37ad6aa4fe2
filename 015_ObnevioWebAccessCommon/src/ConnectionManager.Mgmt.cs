using System.Web;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class ConnectionManager
    {
        /// <summary>
        /// The name of the system manager (server administrator) the repository connection works
        /// as, or "" when it has none. A user who signed in with the administrator privilege is
        /// its own system manager; others sign in as one on the management page.
        /// </summary>
        public static string CheckSystemManagerConnected(HttpContext context, WARepository repo)
        {
            if (!repo.IsSystemManager && repo.SessionAdapter.HasAnyPrivileges(Privileges.Administrator))
            {
                repo.IsSystemManager = true;
                repo.SystemManagerName = repo.SessionAdapter.UserName;
            }
            return repo.IsSystemManager ? repo.SystemManagerName : "";
        }

        /// <summary>
        /// Makes the repository connection work as the given server administrator: the account's
        /// credentials are checked by signing it in to the repository's server, and it must hold
        /// the administrator privilege.
        /// </summary>
        public static void SignInAsSystemManager(WARepository repo, string userName, string password, bool secure)
        {
            Session manager = new Session();
            manager.LogIn(userName, password, repo.RepoReg);
            try
            {
                if (!manager.HasAnyPrivileges(Privileges.Administrator))
                {
                    throw new AccessDeniedException(userName + " is no system manager of the server.");
                }
            }
            finally
            {
                manager.Close();
            }
            repo.IsSystemManager = true;
            repo.SystemManagerName = userName;
        }

        public static void SignOutAsSystemManager(WARepository repo, HttpContext context)
        {
            repo.IsSystemManager = false;
            repo.SystemManagerName = null;
        }
    }
}
