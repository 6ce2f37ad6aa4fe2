// Stand-in for the distributed processing client SDK: an error of one task of a job.
namespace Obnevio.DistributedProcessing.Common
{
    public class TaskError
    {
        public string Message { get; set; }
    }
}
