// Stand-in for the repository client SDK: which volumes a volume listing reads.
namespace Obnevio.RepositoryAccess
{
    [System.Flags]
    public enum VolumeReaderOptions
    {
        None = 0,
        Logical = 8,
    }
}
