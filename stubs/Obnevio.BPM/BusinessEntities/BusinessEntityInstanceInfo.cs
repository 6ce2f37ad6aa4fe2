// Stand-in for the BPM server client SDK: a business entity instance.
namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityInstanceInfo
    {
        public BusinessEntityInstanceDC Props { get; set; }
    }
}
