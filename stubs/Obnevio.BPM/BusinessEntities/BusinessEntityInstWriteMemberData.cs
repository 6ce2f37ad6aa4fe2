// Stand-in for the BPM server client SDK: a member value of a business entity instance.
using System;

namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityInstWriteMemberData
    {
        public Guid MemberId { get; set; }
        public string MemberName { get; set; }
        public object MemberValue { get; set; }
    }
}
