// Stand-in for the ADO COM library: the options of opening a stream.
namespace ADODB
{
    public enum StreamOpenOptionsEnum
    {
        adOpenStreamUnspecified = -1
    }
}
