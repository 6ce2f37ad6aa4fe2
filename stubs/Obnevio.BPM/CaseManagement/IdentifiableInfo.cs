// Stand-in for the BPM server client SDK: the id, names and description of a case item.
using System;

namespace Obnevio.BPM.CaseManagement
{
    public class IdentifiableInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
    }
}
