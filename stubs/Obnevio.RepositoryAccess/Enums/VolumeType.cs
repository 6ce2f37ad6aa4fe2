// Stand-in for the repository client SDK: the kinds of volume.
namespace Obnevio.RepositoryAccess
{
    public enum VolumeType
    {
        PhysicalVolume = 0,
        LogicalVolume = 1,
    }
}
