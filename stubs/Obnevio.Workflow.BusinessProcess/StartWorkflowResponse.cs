// Stand-in for the workflow client SDK: the workflow server's answer to a start request.
namespace Obnevio.Workflow.BusinessProcess
{
    public class StartWorkflowResponse
    {
        public ResponseErrorCode ResponseErrorCode { get; set; }
        public int DetailedErrorCode { get; set; }
        public string DetailedErrorMessage { get; set; }
        public string WorkflowInstanceId { get; set; }
    }
}
