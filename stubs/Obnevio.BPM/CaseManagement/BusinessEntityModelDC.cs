// Stand-in for the BPM server client SDK: a business entity model as the server sends it.
using System;
using System.Collections.Generic;

namespace Obnevio.BPM.CaseManagement
{
    public class BusinessEntityModelDC
    {
        public Guid Id { get; set; }
        public string EntityName { get; set; }
        public List<BusinessEntities.BusinessEntityMember> Members { get; set; }
        public Guid BusinessUnitId { get; set; }
        public string EventStrategyType { get; set; }
        public Dictionary<string, string> ExtensionProperties { get; set; }
        public string Namespace { get; set; }
        public List<BusinessEntities.BusinessEntityMember> ReferenceMembers { get; set; }
        public Guid RuleId { get; set; }
        public string SourceId { get; set; }
        public string SourceType { get; set; }
        public string TenantId { get; set; }
        public int Version { get; set; }
    }
}
