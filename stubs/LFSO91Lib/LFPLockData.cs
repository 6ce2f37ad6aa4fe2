// Stand-in for the repository's older COM API (LFSO91Lib): the LFPLockData object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFPLockData : ILFPLockData
    {
        public bool IsLocked { get; set; }
        public bool IsOwnedByMe { get; set; }
        public void Update()
        {
            throw new System.NotSupportedException("LFPLockData.Update is not kept by the repository store stand-in.");
        }
    }
}
