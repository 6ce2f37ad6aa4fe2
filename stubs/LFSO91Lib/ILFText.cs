// Stand-in for the repository's older COM API (LFSO91Lib): the ILFText interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFText
    {
        string Text { get; set; }
        void Update();
        int WordCount { get; }
        LFWord get_Word(int p0);
        LFFileInfo FileInfo { get; }
        bool IsEmpty { get; }
    }
}
