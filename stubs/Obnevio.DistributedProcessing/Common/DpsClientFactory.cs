// Stand-in for the distributed processing client SDK: opens clients of processing nodes.
namespace Obnevio.DistributedProcessing.Common
{
    public static class DpsClientFactory
    {
        public static IDpsClient CreateClient(BasicNodeAddress address)
        {
            return new UnreachableNodeClient(address);
        }
    }
}
