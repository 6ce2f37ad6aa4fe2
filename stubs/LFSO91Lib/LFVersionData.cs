// Stand-in for the repository's older COM API (LFSO91Lib): the LFVersionData object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFVersionData
    {
        public int Version { get; set; }
        public LFVersionGroup VersionGroup { get; set; }
        public void LockObject(Lock_Type p0)
        {
            throw new System.NotSupportedException("LFVersionData.LockObject is not kept by the repository store stand-in.");
        }
        public void Update()
        {
            throw new System.NotSupportedException("LFVersionData.Update is not kept by the repository store stand-in.");
        }
        public void UnlockObject()
        {
            throw new System.NotSupportedException("LFVersionData.UnlockObject is not kept by the repository store stand-in.");
        }
    }
}
