// Stand-in for the BPM server client SDK: a transition (XSLT) of a case view.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseViewTransitionInfo
    {
        public Guid Id { get; set; }
        public NameProps Props { get; set; }
    }
}
