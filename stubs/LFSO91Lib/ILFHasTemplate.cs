// Stand-in for the repository's older COM API (LFSO91Lib): the ILFHasTemplate interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFHasTemplate
    {
        LFDatabase Database { get; }
        int ID { get; }
        Entry_Type EntryType { get; }
        void Update();
        LFFieldData FieldData { get; }
        System.DateTime LastChanged { get; }
        LFFieldData get_FieldDataEx(bool p0);
        LFTemplate Template { get; }
    }
}
