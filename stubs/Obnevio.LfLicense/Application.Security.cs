// Stand-in for the licence file reader: the directory service fields of an application's licence.
namespace Obnevio.LfLicense
{
    public partial class Application
    {
        public string LFDSOrganization { get; set; }
        public string LicenseServer { get; set; }
        public string LFDSRealm { get; set; }
        public string LFDSServiceUserName { get; set; }
        public string LFDSServiceUserPassword { get; set; }
        public int LicenseServerListeningPort { get; set; }
        public byte[] TokenSigningKey { get; set; }
    }
}
