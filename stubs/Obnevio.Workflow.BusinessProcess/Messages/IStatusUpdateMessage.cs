// Stand-in for the workflow client SDK: a journal message about a business process instance's change of status.
namespace Obnevio.Workflow.BusinessProcess.Messages
{
    public interface IStatusUpdateMessage : IEntityMessage
    {
        string OldStatus { get; }
        string NewStatus { get; }
    }
}
