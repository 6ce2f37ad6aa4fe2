// Stand-in for the repository's older COM API (LFSO91Lib): the LFBusinessProcessDatabase object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFBusinessProcessDatabase
    {
        public LFBusinessProcess LookupProcessByID(int p0)
        {
            throw new System.NotSupportedException("LFBusinessProcessDatabase.LookupProcessByID is not kept by the repository store stand-in.");
        }
    }
}
