// Stand-in for the workflow client SDK: the step instructions of a running business process, read from its XML.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Obnevio.Workflow.BusinessProcess.Instructions
{
    /// <summary>
    /// The XML is <c>&lt;UserInstructions&gt;&lt;Step Id="2" ParentId="1" Name="Review" DueDate="2024-05-01T12:00:00"&gt;text&lt;Participant Name="DOMAIN\user" /&gt;&lt;/Step&gt;&lt;/UserInstructions&gt;</c>;
    /// an empty text has no steps.
    /// </summary>
    public class UserInstructionsDocument
    {
        public UserInstructionsDocument()
        {
            Instructions = new List<StepInstructions>();
        }

        public List<StepInstructions> Instructions { get; private set; }

        public void LoadXml(string xml)
        {
            Instructions = new List<StepInstructions>();
            if (string.IsNullOrWhiteSpace(xml))
                return;
            foreach (XElement step in XElement.Parse(xml).Elements("Step"))
            {
                var instructions = new StepInstructions
                {
                    StepId = (long?)step.Attribute("Id") ?? 0,
                    ParentStepId = (long?)step.Attribute("ParentId") ?? 0,
                    StepName = (string)step.Attribute("Name") ?? "",
                    Text = string.Concat(step.Nodes().OfType<XText>().Select(t => t.Value)).Trim(),
                    DueDate = (DateTime?)step.Attribute("DueDate")
                };
                foreach (XElement participant in step.Elements("Participant"))
                    instructions.Participants.Add(new StepParticipant { AccountName = (string)participant.Attribute("Name") });
                Instructions.Add(instructions);
            }
        }
    }
}
