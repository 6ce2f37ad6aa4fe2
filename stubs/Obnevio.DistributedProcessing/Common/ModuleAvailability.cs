// Stand-in for the distributed processing client SDK: whether a node offers a processing module.
namespace Obnevio.DistributedProcessing.Common
{
    public class ModuleAvailability
    {
        public bool Available { get; set; }
    }
}
