// Stand-in for the storage center library: the levels of its log messages.
namespace Obnevio.StorageCenter
{
    public enum LogLevel
    {
        Debug,
        Informational,
        Important,
        Critical
    }
}
