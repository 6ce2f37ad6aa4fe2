// Stand-in for the repository's older COM API (LFSO91Lib): the LFApplication object with the members that 015 calls
namespace LFSO91Lib
{
    /// <summary>The library's process-wide switches; the stand-in writes no trace of its own, so tracing only records where it would go.</summary>
    public partial class LFApplication
    {
        internal static string TracePath { get; private set; }

        public void EnableTracing(string p0)
        {
            TracePath = p0;
        }
        public void DisableTracing()
        {
            TracePath = null;
        }
    }
}
