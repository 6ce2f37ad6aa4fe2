// Stand-in for the distributed processing client SDK: the key a client gives a job to find it again.
using System.Runtime.Serialization;

namespace Obnevio.DistributedProcessing.Common
{
    [DataContract]
    public class ClientJobKey
    {
        public string Key { get; set; }
    }
}
