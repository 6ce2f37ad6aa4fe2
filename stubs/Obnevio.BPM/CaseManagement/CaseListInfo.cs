// Stand-in for the BPM server client SDK: a case in a listing.
using System;
using System.Collections.Generic;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseListInfo
    {
        public class CaseListProps
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string DisplayName { get; set; }
            public string DisplayId { get; set; }
            public string Description { get; set; }
            public Guid CaseTypeId { get; set; }
            public string CaseTypeName { get; set; }
            public DateTime CreatedTime { get; set; }
            public DateTime? DueDateTime { get; set; }
            public Guid CurrentActiveStateId { get; set; }
            public int CurrentLfEntryId { get; set; }
            public Guid CurrentLfRepositoryId { get; set; }
            public Guid TenantId { get; set; }
            public List<IdentifiableInfo> CaseTags { get; set; }
            public List<CaseBusinessEntityInstanceTable> BusinessEntityInstances { get; set; }
        }

        public CaseListProps Props { get; set; }
    }
}
