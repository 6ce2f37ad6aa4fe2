// Stand-in for the repository's older COM API (LFSO91Lib): the ILFFolder interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFFolder : ILFEntry, ILFHasTemplate
    {
        LFCollection GetChildren();
        void Dispose();
        LFIndexedProperty<bool,LFFolderStats> Stats { get; }
        string Name { get; }
        bool IsRecordFolder { get; }
        LFRecordFolderProperties RecordFolderProperties { get; }
        bool AutoVersionChildren { get; set; }
        int ID { get; }
        void Update();
        LFFolderStats get_Stats(bool p0);
        LFEntryListing GetEntryListing(object p0, int p1);
    }
}
