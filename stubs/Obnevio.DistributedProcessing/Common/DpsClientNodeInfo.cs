// Stand-in for the distributed processing client SDK: what a processing node tells of itself.
namespace Obnevio.DistributedProcessing.Common
{
    public class DpsClientNodeInfo
    {
        public NodeId NodeId { get; set; }
        public NodeVersion NodeVersion { get; set; }
        public bool IsScheduler { get; set; }
    }
}
