// Stand-in for the BPM server client SDK: a business entity instance a case holds under a property name.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseBusinessEntityInstanceTable
    {
        public string PropertyName { get; set; }
        public Guid BusinessEntityModelId { get; set; }
        public Guid Id { get; set; }
    }
}
