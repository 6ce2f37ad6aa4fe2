// Stand-in for the repository client SDK: a repository account as the management handlers list it (its groups).
namespace Obnevio.RepositoryAccess
{
    public partial class AccountInfo : IAccountInfo
    {
        private string[] m_groups;

        /// <summary>The names of the groups the account belongs to.</summary>
        public string[] Groups
        {
            get { return m_groups ?? new string[0]; }
            internal set { m_groups = value; }
        }
    }
}
