// Stand-in for the repository client SDK: the name of a session's culture.
namespace Obnevio.RepositoryAccess
{
    public partial class SessionLocale
    {
        /// <summary>The culture's name, e.g. "en-US".</summary>
        public string LocaleName { get { return Name; } }
    }
}
