// Stand-in for the repository client SDK: how often a logical volume rolls over to a new physical one.
namespace Obnevio.RepositoryAccess
{
    public enum VolumeRolloverUnit
    {
        None = 0,
        Days = 1,
        Weeks = 2,
        Months = 3,
        Years = 4,
    }
}
