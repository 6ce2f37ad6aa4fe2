// Stand-in for the distributed processing client SDK: the host and port of a processing node.
namespace Obnevio.DistributedProcessing.Common
{
    public struct BasicNodeAddress
    {
        public BasicNodeAddress(string hostName, int port)
        {
            HostName = hostName;
            Port = port;
        }

        public string HostName { get; private set; }
        public int Port { get; private set; }

        public override string ToString()
        {
            return HostName + ":" + Port;
        }
    }
}
