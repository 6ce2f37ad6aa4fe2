// Stand-in for the distributed processing client SDK: when a job started and ended.
using System;

namespace Obnevio.DistributedProcessing.Common
{
    public class JobPerformanceInfo
    {
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
    }
}
