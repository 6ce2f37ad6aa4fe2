// Stand-in for the repository server's entry access control: one access control entry.
namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class AceRecord
    {
        public string Sid;
        public int Allow;
        public int Deny;
        /// <summary>Whether children inherit this entry.</summary>
        public bool Inheritable = true;
    }
}
