/*
 * Serializable holders for a retention schedule, with its final disposition, alternate schedule
 * and transfers, and for each single transfer step.
 */
using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebRetSchedule
    {
        public int ID;
        public string Name;
        public string Description;

        public int RetentionMonths;

        public WebDispositionType FinalDisposition;
        public int FinalLocationId;
        public string FinalLocationName;
        public bool RetainMetadata;
        public bool HasAlternateSchedule;
        public String AltEvent;
        public int AltScheduleID;
        public string AltScheduleName;

        /// <summary>
        /// The schedule refers to its own type, so one instance can hold an array of further
        /// WebRetSchedule objects, next to lists of locations, transfers and event names.
        /// </summary>
        public WebRetSchedule[] Schedules;
        public WebLocation[] Locations;
        public WebTransfer[] Transfers;
        public String[] Events;
    }

    [Serializable()]
    public class WebTransfer
    {
        public int ID;
        public int Index;
        public string LocationName;
        public int LocationId;
        public string Description;
        public int RetentionMonths;
        public WebRetentionInstructions Instruction;
    }
}
