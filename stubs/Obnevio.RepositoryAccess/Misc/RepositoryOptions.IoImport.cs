// Stand-in for the repository client SDK: the option that the server indexes new pages by itself (setting "AutomaticallyIndex", on unless "0").
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        public bool AutomaticallyIndex { get { return Number("AutomaticallyIndex", 1) != 0; } }
    }
}
