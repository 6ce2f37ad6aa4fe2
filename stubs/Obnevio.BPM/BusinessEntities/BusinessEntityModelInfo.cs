// Stand-in for the BPM server client SDK: a business entity model.
namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityModelInfo
    {
        public CaseManagement.BusinessEntityModelDC Props { get; set; }
    }
}
