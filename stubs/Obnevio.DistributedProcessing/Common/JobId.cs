// Stand-in for the distributed processing client SDK: the id of a submitted job.
namespace Obnevio.DistributedProcessing.Common
{
    public class JobId
    {
        public JobId()
        {
            JobGroupId = new JobGroupId();
        }

        public JobGroupId JobGroupId { get; set; }
        public long JobNo { get; set; }
        public ClientJobKey ClientJobKey { get; set; }

        public override string ToString()
        {
            return JobGroupId.Value + "." + JobNo;
        }
    }
}
