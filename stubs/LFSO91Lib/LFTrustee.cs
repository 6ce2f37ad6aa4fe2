// Stand-in for the repository's older COM API (LFSO91Lib): the LFTrustee object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTrustee : ILFTrustee, ILFSecurableTrustee
    {
        public string SID { get; set; }
        public string Name { get; set; }
        public bool IsUser { get; set; }
        public Trustee_Type TrusteeType { get; set; }
        public void set_Attribute(string p0, object p1)
        {
            throw new System.NotSupportedException("LFTrustee.set_Attribute is not kept by the repository store stand-in.");
        }
        public void Update()
        {
            throw new System.NotSupportedException("LFTrustee.Update is not kept by the repository store stand-in.");
        }
        public bool get_HasAttribute(string p0)
        {
            throw new System.NotSupportedException("LFTrustee.get_HasAttribute is not kept by the repository store stand-in.");
        }
        public string get_Attribute(string p0)
        {
            throw new System.NotSupportedException("LFTrustee.get_Attribute is not kept by the repository store stand-in.");
        }
        public bool ReadOnlyAccess { get; set; }
        public bool get_Privilege(Privilege p0)
        {
            throw new System.NotSupportedException("LFTrustee.get_Privilege is not kept by the repository store stand-in.");
        }
        public int AttributeCount { get; set; }
        public string get_AttributeName(int p0)
        {
            throw new System.NotSupportedException("LFTrustee.get_AttributeName is not kept by the repository store stand-in.");
        }
    }
}
