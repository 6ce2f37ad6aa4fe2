// Stand-in for the repository's older COM API (LFSO91Lib): the LFCertificateInfo object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFCertificateInfo
    {
        public System.DateTime StartDate { get; set; }
        public System.DateTime Expiry { get; set; }
        public string Thumbprint { get; set; }
        public string SubjectInfo { get; set; }
        public string IssuerInfo { get; set; }
        public int KeySize { get; set; }
        public string ProtocolName { get; set; }
    }
}
