// Stand-in for the workflow client SDK: an account that takes part in a workflow step.
namespace Obnevio.Workflow.BusinessProcess.Instructions
{
    public class StepParticipant
    {
        public string AccountName { get; set; }
    }
}
