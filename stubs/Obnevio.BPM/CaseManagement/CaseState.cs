// Stand-in for the BPM server client SDK: a state of a case type.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class CaseState
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime AchievedTime { get; set; }
    }
}
