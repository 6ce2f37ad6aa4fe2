using System.Linq;

namespace Obnevio.WebAccess.Common
{
    public partial class ConnectionManager
    {
        /// <summary>Whether the session holds any repository, signed in or not.</summary>
        public bool HasRepositories()
        {
            return m_repositories.Any();
        }
    }
}
