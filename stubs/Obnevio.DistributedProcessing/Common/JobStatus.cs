// Stand-in for the distributed processing client SDK: the state of a job.
using System.Collections.Generic;

namespace Obnevio.DistributedProcessing.Common
{
    public class JobStatus
    {
        public JobStatus()
        {
            NonTerminatingTaskErrors = new List<TaskError>();
        }

        public bool Done { get; set; }
        public bool HasFailed { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsPaused { get; set; }
        public bool IsImpeded { get; set; }
        public List<TaskError> NonTerminatingTaskErrors { get; set; }
    }
}
