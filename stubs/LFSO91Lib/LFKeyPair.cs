// Stand-in for the repository's older COM API (LFSO91Lib): a signing key pair with its certificate
namespace LFSO91Lib
{
    public partial class LFKeyPair
    {
        public LFX509Certificate X509Certificate { get; set; }
    }
}
