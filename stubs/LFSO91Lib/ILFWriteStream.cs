// Stand-in for the repository's older COM API (LFSO91Lib): the ILFWriteStream interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFWriteStream
    {
        void Open(long p0);
        void Write(byte[] p0);
        void Close();
    }
}
