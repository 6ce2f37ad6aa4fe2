// Stand-in for the workflow client SDK: the instructions of one step of a running business process.
using System;
using System.Collections.Generic;

namespace Obnevio.Workflow.BusinessProcess.Instructions
{
    public class StepInstructions
    {
        public StepInstructions()
        {
            Participants = new List<StepParticipant>();
        }

        public long StepId { get; set; }
        public long ParentStepId { get; set; }
        public string StepName { get; set; }
        public string Text { get; set; }
        public bool HasDueDate { get { return DueDate.HasValue; } }
        public DateTime? DueDate { get; set; }
        public List<StepParticipant> Participants { get; private set; }
    }
}
