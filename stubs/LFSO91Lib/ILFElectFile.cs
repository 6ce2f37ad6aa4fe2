// Stand-in for the repository's older COM API (LFSO91Lib): the ILFElectFile interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFElectFile
    {
        string Extension { get; }
        string MimeType { get; }
        bool IsEmpty { get; }
        LFElectFileReadStream ReadStream { get; }
        LFFileInfo FileInfo { get; }
    }
}
