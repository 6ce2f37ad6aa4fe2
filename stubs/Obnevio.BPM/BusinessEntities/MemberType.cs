// Stand-in for the BPM server client SDK: the data types of a business entity member.
namespace Obnevio.BPM.BusinessEntities
{
    public enum MemberType
    {
        Byte,
        Integer,
        String,
        DateTime,
        Decimal,
        Boolean,
        Enum,
        File,
        ObjectReference,
        TableReference,
        Location
    }
}
