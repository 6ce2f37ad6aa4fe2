// Stand-in for the repository's older COM API (LFSO91Lib): the LFApplication object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFApplication
    {
        public void EnableTracing(string p0)
        {
            throw new System.NotSupportedException("LFApplication.EnableTracing is not kept by the repository store stand-in.");
        }
        public void DisableTracing()
        {
            throw new System.NotSupportedException("LFApplication.DisableTracing is not kept by the repository store stand-in.");
        }
    }
}
