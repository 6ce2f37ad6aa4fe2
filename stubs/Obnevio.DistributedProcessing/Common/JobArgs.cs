// Stand-in for the distributed processing client SDK: the arguments of a job, as the client that submits it names itself.
namespace Obnevio.DistributedProcessing.Common
{
    public abstract class JobArgs
    {
        public string ClientApplicationName { get; set; }
        public string ClientApplicationHostName { get; set; }
    }
}
