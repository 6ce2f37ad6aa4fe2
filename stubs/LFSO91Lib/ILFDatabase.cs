// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDatabase interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDatabase
    {
        LFSingleEntryListing GetSingleEntryListingByID(int p0, LFSingleListingParams p1);
        LFEntry GetEntryByID(object p0);
        LFConnection CurrentConnection { get; }
        ILFEntry GetEntryByPath(string p0);
        LFVolume GetVolumeByID(int p0);
        LFCollection GetAllClassificationLevels();
        LFLinkType GetLinkTypeByID(object p0);
        string Name { get; }
        LFCollection GetAllLinkTypes();
    }
}
