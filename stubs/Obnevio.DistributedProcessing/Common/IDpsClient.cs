// Stand-in for the distributed processing client SDK: a connection to a processing node.
namespace Obnevio.DistributedProcessing.Common
{
    public interface IDpsClient
    {
        JobId RunJobAsync(JobArgs args);
        JobData GetData(JobId jobId);
        DpsClientNodeInfo GetNodeInfo();
        ModuleAvailability CheckWhetherModuleIsAvailable(string moduleType);
        void Close();
    }
}
