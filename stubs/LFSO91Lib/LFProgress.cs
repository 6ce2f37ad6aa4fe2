// Stand-in for the repository's older COM API (LFSO91Lib): the LFProgress object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFProgress : ILFProgress
    {
        public bool IsComplete { get; set; }
        public void Cancel()
        {
            throw new System.NotSupportedException("LFProgress.Cancel is not kept by the repository store stand-in.");
        }
        public void Refresh()
        {
            throw new System.NotSupportedException("LFProgress.Refresh is not kept by the repository store stand-in.");
        }
        public int Percentage { get; set; }
        /// <summary>The store's work is done when it answers: nothing is left to release.</summary>
        public void Dispose()
        {
        }
        public ILFCollection Errors { get; set; }
        public void ThrowLastError()
        {
            throw new System.NotSupportedException("LFProgress.ThrowLastError is not kept by the repository store stand-in.");
        }
    }
}
