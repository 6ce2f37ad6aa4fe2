// Stand-in for the repository's older COM API (LFSO91Lib): the LFX509Certificate object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFX509Certificate
    {
        public object RawData { get; set; }
        public System.DateTime ValidFrom { get; set; }
        public System.DateTime ValidTo { get; set; }
        public string Subject { get; set; }
        public string Thumbprint { get; set; }
        public string Issuer { get; set; }
        public string SignatureAlgorithm { get; set; }
        public int KeySize { get; set; }
    }
}
