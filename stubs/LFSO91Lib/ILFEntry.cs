// Stand-in for the repository's older COM API (LFSO91Lib): the ILFEntry interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFEntry
    {
        void Dispose();
        Entry_Type EntryType { get; }
        string Name { get; set; }
        int ID { get; }
        LFFolder ParentFolder { get; }
        LFDatabase Database { get; }
        void Update();
        string DisplayName { get; }
        void Move(LFFolder p0, bool p1);
        bool IsShortcut { get; }
        void Delete();
        LFCollection FindLinks();
        LFEffectiveRights EffectiveRights { get; }
        LFTagData TagData { get; }
        System.DateTime LastChanged { get; }
        LFProgress DeleteEx(int p0);
        bool IsLocked { get; }
        string FullPath { get; }
        void LockObject(Lock_Type p0);
        string Comment { get; }
        LFRecordSeriesProperties RecordProperties { get; }
        int ClassificationLevel { get; }
        LFEffectiveFeatureRights EffectiveFeatureRights { get; }
        int Flags { get; }
        bool IsRecord { get; }
    }
}
