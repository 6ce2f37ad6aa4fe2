// Stand-in for the BPM server client SDK: a view of a case type.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseViewInfo
    {
        public Guid Id { get; set; }
    }
}
