// Stand-in for the repository client SDK: the volume an entry's contents are kept in.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        public string VolumeName { get { return Record.VolumeName; } }
    }
}
