// Stand-in for the workflow client SDK: the kinds of message in a business process instance's journal.
namespace Obnevio.Workflow.BusinessProcess.Messages
{
    public enum EntityMessageType
    {
        Other,
        Step,
        Status
    }
}
