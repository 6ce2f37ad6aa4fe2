// Stand-in for the distributed processing client SDK: the identity of a processing node.
namespace Obnevio.DistributedProcessing.Common
{
    public class NodeId
    {
        public string HostName { get; set; }
    }
}
