// Stand-in for the repository's older COM API (LFSO91Lib): the LFTrusteeAttributes object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTrusteeAttributes
    {
        public void Update()
        {
            throw new System.NotSupportedException("LFTrusteeAttributes.Update is not kept by the repository store stand-in.");
        }
        public bool HasAttribute(string p0)
        {
            throw new System.NotSupportedException("LFTrusteeAttributes.HasAttribute is not kept by the repository store stand-in.");
        }
        public string GetAttribute(string p0)
        {
            throw new System.NotSupportedException("LFTrusteeAttributes.GetAttribute is not kept by the repository store stand-in.");
        }
        public void PutAttribute(string p0, string p1)
        {
            throw new System.NotSupportedException("LFTrusteeAttributes.PutAttribute is not kept by the repository store stand-in.");
        }
        public void RemoveAttribute(string p0)
        {
            throw new System.NotSupportedException("LFTrusteeAttributes.RemoveAttribute is not kept by the repository store stand-in.");
        }
    }
}
