// Stand-in for the repository's older COM API (LFSO91Lib): the ILFPage interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFPage
    {
        string PageID { get; }
        ILFText Text { get; }
        void Update();
    }
}
