// Stand-in for the repository client SDK: a business process's definition and its source, which the store does not keep (none).
namespace Obnevio.RepositoryAccess
{
    public partial class BusinessProcessInfo
    {
        public string Definition { get { return null; } }

        public string Source { get { return null; } }
    }
}
