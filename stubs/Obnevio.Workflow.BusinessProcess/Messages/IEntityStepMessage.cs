// Stand-in for the workflow client SDK: a journal message about one step of a business process instance.
using System;

namespace Obnevio.Workflow.BusinessProcess.Messages
{
    public interface IEntityStepMessage : IEntityMessage
    {
        string StepName { get; }
        DateTime StartTime { get; }
        bool HasEndTime { get; }
        DateTime EndTime { get; }
        /// <summary>The step's average duration in seconds.</summary>
        double StepAverage { get; }
        string ResolutionMessage { get; }
    }
}
