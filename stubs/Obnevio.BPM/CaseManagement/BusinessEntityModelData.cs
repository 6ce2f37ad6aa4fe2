// Stand-in for the BPM server client SDK: a business entity model carried with a case type.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class BusinessEntityModelData : IHasEntityModel
    {
        public Guid ModelId { get; set; }
        public BusinessEntityModelDC BusinessEntityModel { get; set; }
    }
}
