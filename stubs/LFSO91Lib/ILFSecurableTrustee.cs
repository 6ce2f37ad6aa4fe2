// Stand-in for the repository's older COM API (LFSO91Lib): the ILFSecurableTrustee interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFSecurableTrustee
    {
        string SID { get; }
        string Name { get; }
        Trustee_Type TrusteeType { get; }
        bool IsUser { get; }
        void set_Attribute(string p0, object p1);
        void Update();
        bool get_HasAttribute(string p0);
        string get_Attribute(string p0);
        bool ReadOnlyAccess { get; }
        bool get_Privilege(Privilege p0);
        int AttributeCount { get; }
        string get_AttributeName(int p0);
    }
}
