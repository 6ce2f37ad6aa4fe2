// Stand-in for the repository's older COM API (LFSO91Lib): the ILFCertificateStore interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFCertificateStore
    {
        LFX509Certificate GetCertificateByThumbprint(string p0);
    }
}
