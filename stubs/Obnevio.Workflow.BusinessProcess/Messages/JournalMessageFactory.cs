// Stand-in for the workflow client SDK: reads a business process instance's journal entries into messages.
using System;
using System.Xml.Linq;

namespace Obnevio.Workflow.BusinessProcess.Messages
{
    /// <summary>
    /// An entry of schema "Step" holds <c>&lt;Step Name="..." Start="..." End="..." Average="seconds" Resolution="..." /&gt;</c>,
    /// one of schema "Status" <c>&lt;Status Old="..." New="..." /&gt;</c>; other schemas are messages of type Other.
    /// </summary>
    public class JournalMessageFactory
    {
        public IEntityMessage ConstructMessage(string schema, string text, DateTime timeStamp, long id, bool isUtc)
        {
            DateTime stamp = isUtc ? DateTime.SpecifyKind(timeStamp, DateTimeKind.Utc) : timeStamp;
            if (string.Equals(schema, "Step", StringComparison.OrdinalIgnoreCase))
            {
                XElement step = XElement.Parse(text);
                DateTime? end = (DateTime?)step.Attribute("End");
                return new StepMessage
                {
                    Type = EntityMessageType.Step, JournalTimeStamp = stamp,
                    StepName = (string)step.Attribute("Name") ?? "",
                    StartTime = (DateTime?)step.Attribute("Start") ?? stamp,
                    HasEndTime = end.HasValue,
                    EndTime = end ?? default(DateTime),
                    StepAverage = (double?)step.Attribute("Average") ?? 0,
                    ResolutionMessage = (string)step.Attribute("Resolution")
                };
            }
            if (string.Equals(schema, "Status", StringComparison.OrdinalIgnoreCase))
            {
                XElement status = XElement.Parse(text);
                return new StatusMessage
                {
                    Type = EntityMessageType.Status, JournalTimeStamp = stamp,
                    OldStatus = (string)status.Attribute("Old") ?? "",
                    NewStatus = (string)status.Attribute("New") ?? ""
                };
            }
            return new StatusMessage { Type = EntityMessageType.Other, JournalTimeStamp = stamp };
        }

        private class StepMessage : IEntityStepMessage
        {
            public EntityMessageType Type { get; set; }
            public DateTime JournalTimeStamp { get; set; }
            public string StepName { get; set; }
            public DateTime StartTime { get; set; }
            public bool HasEndTime { get; set; }
            public DateTime EndTime { get; set; }
            public double StepAverage { get; set; }
            public string ResolutionMessage { get; set; }
        }

        private class StatusMessage : IStatusUpdateMessage
        {
            public EntityMessageType Type { get; set; }
            public DateTime JournalTimeStamp { get; set; }
            public string OldStatus { get; set; }
            public string NewStatus { get; set; }
        }
    }
}
