// Stand-in for the repository client SDK: whether the repository keeps deleted entries in its recycle bin.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        public bool UseRecycleBin { get { string v; return !string.Equals(m_changes.TryGetValue("UseRecycleBin", out v) ? v : Text("UseRecycleBin", "true"), "false", System.StringComparison.OrdinalIgnoreCase); } set { m_changes["UseRecycleBin"] = value ? "true" : "false"; } }
    }
}
