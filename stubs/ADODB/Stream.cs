// Stand-in for the ADO COM library: a stream of bytes loaded from a file.
namespace ADODB
{
    public interface Stream
    {
        void Open(object source, ConnectModeEnum mode, StreamOpenOptionsEnum options, string userName, string password);
        void LoadFromFile(string fileName);
        void Flush();
        byte[] Bytes { get; }
    }
}
