// Stand-in for the distributed processing client SDK: the group a submitted job belongs to; zero until the scheduler accepts the job.
namespace Obnevio.DistributedProcessing.Common
{
    public class JobGroupId
    {
        public long Value { get; set; }
        public bool IsInvalid { get { return Value <= 0; } }
    }
}
