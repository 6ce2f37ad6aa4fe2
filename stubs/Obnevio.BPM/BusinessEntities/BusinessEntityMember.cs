// Stand-in for the BPM server client SDK: a member of a business entity model.
using System;

namespace Obnevio.BPM.BusinessEntities
{
    public class BusinessEntityMember
    {
        public Guid MemberId { get; set; }
        public string MemberName { get; set; }
        public MemberType MemberType { get; set; }
    }
}
