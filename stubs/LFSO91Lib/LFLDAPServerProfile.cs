// Stand-in for the repository's older COM API (LFSO91Lib): the LFLDAPServerProfile object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFLDAPServerProfile
    {
        public LFDirectorySearcher GetDirectorySearcher()
        {
            throw new System.NotSupportedException("LFLDAPServerProfile.GetDirectorySearcher is not kept by the repository store stand-in.");
        }
        public object DistinguishedNameBase { get; set; }
        public string Name { get; set; }
    }
}
