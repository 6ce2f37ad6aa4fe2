// Stand-in for the BPM server client SDK: a business entity instance as the server sends it.
using System;
using System.Collections.Generic;

namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityInstanceDC
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public Guid EntityModelId { get; set; }
        public string EntityName { get; set; }
        public List<BusinessEntityInstWriteMemberData> MemberValues { get; set; }
        public Guid BusinessUnitId { get; set; }
        public string EventStrategyType { get; set; }
        public Dictionary<string, string> ExtensionProperties { get; set; }
        public string Namespace { get; set; }
        public List<BusinessEntityInstWriteMemberData> ReferenceMemberValues { get; set; }
        public Guid RuleId { get; set; }
        public string SourceId { get; set; }
        public string SourceType { get; set; }
        public string TenantId { get; set; }
        public int Version { get; set; }
    }
}
