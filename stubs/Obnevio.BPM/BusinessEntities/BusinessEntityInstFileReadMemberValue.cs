// Stand-in for the BPM server client SDK: the value of a file member as the server reads it.
namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityInstFileReadMemberValue
    {
    }
}
