// Stand-in for the repository client SDK: whether the repository keeps deleted entries in its recycle bin.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        public bool UseRecycleBin { get { return !string.Equals(Text("UseRecycleBin", "true"), "false", System.StringComparison.OrdinalIgnoreCase); } }
    }
}
