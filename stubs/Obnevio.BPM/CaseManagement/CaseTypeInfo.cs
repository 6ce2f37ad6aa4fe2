// Stand-in for the BPM server client SDK: a case type.
using System;
using System.Collections.Generic;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseTypeInfo
    {
        public class CaseTypeProps
        {
            public Dictionary<string, List<CaseState>> CaseStates { get; set; }
            public List<IdentifiableInfo> AssignableRoles { get; set; }
            public CaseTagInfo CaseTagInfo { get; set; }
            public Dictionary<string, Dictionary<string, IHasEntityModel>> BusinessModels { get; set; }
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public CaseTypeProps Props { get; set; }
    }
}
