// Stand-in for the distributed processing client SDK: a job's state and times.
namespace Obnevio.DistributedProcessing.Common
{
    public class JobData
    {
        public JobStatus JobStatus { get; set; }
        public JobPerformanceInfo JobPerformanceInfo { get; set; }
    }
}
