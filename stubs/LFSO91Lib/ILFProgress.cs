// Stand-in for the repository's older COM API (LFSO91Lib): the ILFProgress interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFProgress
    {
        bool IsComplete { get; }
        void Cancel();
        void Dispose();
        void Refresh();
        int Percentage { get; }
        ILFCollection Errors { get; }
    }
}
