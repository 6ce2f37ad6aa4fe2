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
            public List<IdentifiableInfo> CaseTags { get; set; }
            public List<CaseBusinessEntityInstanceTable> BusinessEntityInstances { get; set; }
        }

        public CaseListProps Props { get; set; }
    }
}
