using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public partial class ConnectionManager
    {
        /// <summary>The repositories the session is signed in to, on the older repository API.</summary>
        public ICollection<Repository> GetRepositoriesEx()
        {
            return GetAllLoggedInRepos().Select(repo => new Repository(repo.Database)).ToList();
        }

        /// <summary>Whether the web app names more than one repository, so a session may be signed in to several.</summary>
        public bool AllowMultipleRepositories
        {
            get { return WAConfigHelper.GetConfiguration().GetRepositories().Skip(1).Any(); }
        }
    }
}
