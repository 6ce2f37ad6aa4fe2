// Stand-in for the workflow client SDK: the entry, process and initiator a workflow is started for.
namespace Obnevio.Workflow.BusinessProcess
{
    public class StartingWorkflowInformation
    {
        public int EntryID { get; set; }
        public int BusinessProcessId { get; set; }
        public string InitiatorSID { get; set; }
        public string InitiatorName { get; set; }
        public string ObnevioRepository { get; set; }
        public string ObnevioServer { get; set; }
        public string ObnevioRepositoryGuid { get; set; }
        public string EntryGuid { get; set; }
        public string FullPath { get; set; }
        public string ApplicationName { get; set; }
    }
}
