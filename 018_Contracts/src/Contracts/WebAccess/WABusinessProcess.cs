/*
 * Business process transfer types: process summaries, entity rows, history entries and step
 * details. BpStepInstructions is the only one with logic. It is built from a StepInstructions by
 * copying the name, text, participants and ids and formatting any due date. It then sets Collapse
 * by checking whether the current trustee, directly or through one of its groups, is a
 * participant. Children starts empty; its setter is private, but the list itself can be added to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.Workflow.BusinessProcess.Instructions;

namespace Contracts.WebAccess
{
    [Serializable()]
    public class WABusinessProcess
    {
        public string Name { get; set; }
        public string Instructions { get; set; }
        public int Id { get; set; }
        public int RequiredAccessRights { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsRetired { get; set; }
        public bool IsDisabled { get; set; }
        public int IconIndex { get; set; }
        public string enableFunc { get; set; }
        public bool CanStart { get; set; }
        public bool CanView { get; set; }
    }

    [Serializable()]
    public class BpEntity
    {
        public string Name { get; set; }
        public string ProcessName { get; set; }
        public string StartTime { get; set; }
        public bool IsComplete { get; set; }
        public string Status { get; set; }
        public long BpeId { get; set; }
        public string IconClass { get; set; }
    }

    [Serializable()]
    public class BpeHistoryItem
    {
        public string EventTime { get; set; }
        public HistoryItem[] Status { get; set; }
        public int Category { get; set; }
        public string Date { get; set; }
    }

    [Serializable()]
    public class HistoryItem
    {         
        /// <summary>
        /// The parameterless constructor leaves Label and Details null; the other two set Details,
        /// with or without a Label.
        /// </summary>
        public HistoryItem()
        {
        }

        public HistoryItem(string details)
        {
            this.Details = details;
        }

        public HistoryItem(string label, string details)
        {
            this.Label = label;
            this.Details = details;
        }

        public string Label { get; set; }
        public string Details { get; set; }
    }

    [Serializable()]
    public class BpeInfo
    {
        public BpStepInstructions[] Instructions { get; set; }
        public string Milestone { get; set; }
        public string StartTime { get; set; }
        public string Duration { get; set; }
        public long DurationSeconds { get; set; }
        public string AverageTime { get; set; }
        public int TimeDifference { get; set; }
        public BpeHistoryItem[] History { get; set; }
        public string EntityName { get; set; }
        public string ProcessName { get; set; }
        public bool IsComplete { get; set; }
    }

    public class BpStepInstructions
    {
        public string DueDate { get; set; }
        public StepParticipant[] Participants { get; set; }
        public string Text { get; set; }
        public string StepName { get; set; }

        /// <summary>
        /// True whenever DueDate holds text, which the constructor sets only when the source step
        /// has a due date with a value.
        /// </summary>
        public bool HasDueDate => !string.IsNullOrEmpty(DueDate);

        public long StepId { get; set; }
        public long ParentStepId { get; set; }

        public List<BpStepInstructions> Children { get; private set; }

        public bool Collapse { get; set; }

        public BpStepInstructions(StepInstructions inst, string currentTrustee, IReadOnlyCollection<System.Security.Principal.SecurityIdentifier> groups, WARepository repo)
        {
            Children = new List<BpStepInstructions>();
            StepName = inst.StepName;
            Text = inst.Text;
            // ToArray takes a copy of the participants, so later changes to the source collection
            // do not show here.
            Participants = inst.Participants.ToArray();
            if (inst.HasDueDate && inst.DueDate.HasValue)
            {
                // The "g" pattern is the general short date and short time of the current culture,
                // so the text depends on the thread's culture.
                DueDate = inst.DueDate.Value.ToString("g");
            }
            StepId = inst.StepId;
            ParentStepId = inst.ParentStepId;
            var shouldExpand = ShouldExpand(Participants, currentTrustee, groups, repo);
            // Collapse is true only when there are participants and none matches the user. With no
            // participants Collapse is false, even though ShouldExpand also returns false in that
            // case.
            Collapse = Participants.Length > 0 && !shouldExpand;
        }
        /// <summary>
        /// Matches by account name, ignoring case under invariant culture rules. It checks the
        /// current trustee first, then resolves each group's name through AccountNameCache one at a
        /// time and returns at the first hit, so an early match skips the remaining lookups.
        /// </summary>
        static bool ShouldExpand(StepParticipant[] participants, string currentTrustee, IReadOnlyCollection<System.Security.Principal.SecurityIdentifier> groups, WARepository repo)
        {
            if (participants.Length == 0)
            {
                return false;
            }
            if (participants.Any(p => string.Equals(p.AccountName, currentTrustee, StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }
            foreach (var g in groups)
            {
                var groupName = AccountNameCache.Lookup(g, repo);
                if (participants.Any(p => string.Equals(p.AccountName, groupName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
