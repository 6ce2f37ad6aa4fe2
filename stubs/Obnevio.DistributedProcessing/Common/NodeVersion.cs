// Stand-in for the distributed processing client SDK: the product version of a processing node.
namespace Obnevio.DistributedProcessing.Common
{
    public class NodeVersion
    {
        public int ProductMajorPart { get; set; }
        public int ProductMinorPart { get; set; }
        public int ProductBuildPart { get; set; }
        public int ProductPrivatePart { get; set; }
    }
}
