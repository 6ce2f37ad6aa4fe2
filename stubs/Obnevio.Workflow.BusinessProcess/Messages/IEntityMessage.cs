// Stand-in for the workflow client SDK: a message of a business process instance's journal.
using System;

namespace Obnevio.Workflow.BusinessProcess.Messages
{
    public interface IEntityMessage
    {
        EntityMessageType Type { get; }
        DateTime JournalTimeStamp { get; }
    }
}
