// Stand-in for the ADO COM library: the access modes of a stream.
namespace ADODB
{
    public enum ConnectModeEnum
    {
        adModeUnknown = 0
    }
}
