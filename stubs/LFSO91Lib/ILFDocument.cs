// Stand-in for the repository's older COM API (LFSO91Lib): the ILFDocument interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFDocument : ILFEntry, ILFHasTemplate
    {
        string Name { get; }
        LFVersionControlInfo VersionControlInfo { get; }
        int ID { get; }
        LFPLockData PLockData { get; }
        LFCollection FindLinks();
        void LockObject(Lock_Type p0);
        LFDocumentPages Pages { get; }
        void Update();
        void UnlockObject();
        string Comment { get; set; }
        LFFolder ParentFolder { get; }
        void Delete();
        void Dispose();
        LFDatabase Database { get; }
        int ClassificationLevel { get; set; }
        LFDocumentPageStats PageStats { get; }
        LFVolume Volume { get; }
        void Create(string p0, object p1, object p2, bool p3 = default);
        LFFieldData FieldData { get; }
        LFTagData TagData { get; }
        LFTemplate Template { get; }
        LFDocumentSignatureCollection GetSignatures(Document_Signature_Property p0);
        ILFElectFile ElectFile { get; }
        string FullPath { get; }
        LFTagWatermarkListing GetTagWatermarks();
    }
}
