// Stand-in for the repository client SDK: how a record's cutoff is triggered (the values of the web app's WebRetentionType; the other names are the ones other generations of the callers use).
namespace Obnevio.RepositoryAccess.Records
{
    public enum RetentionType
    {
        Unknown = 0,
        /// <summary>Cut off when the criterion's events have happened.</summary>
        Event = 1,
        /// <summary>Cut off at the next date of the criterion's calendar cycle after the folder is closed.</summary>
        Time = 2,
        /// <summary>Cut off at the next date of the calendar cycle after the events have happened.</summary>
        TimeAndEvent = 3,
        Superseded = 4,
        /// <summary>Cut off when a linked document is disposed of.</summary>
        LinkedDisposition = 5,
        /// <summary>Cut off a number of months after the folder is closed.</summary>
        Interval = 6,
        /// <summary>Cut off a number of months after the events have happened.</summary>
        IntervalAndEvent = 7,
        IntervalOrEvent = IntervalAndEvent,
        Calendar = Time,
        EventBased = Event,
        CalendarOrEventBased = TimeAndEvent,
        EventBasedNoRecurring = IntervalAndEvent,
        Workflow = Event,
        TransferOrAccessionTask = TimeAndEvent,
        TimerAndClosed__LEGACY = IntervalAndEvent,
        Relationship = LinkedDisposition,
        Permanent = Superseded,
        EndOfQuarter = Time,
        EndOfSemiannual = Event,
        EndOfYear = TimeAndEvent,
        XMonthsAfterTrigger = IntervalAndEvent,
        WhenEventOccurs = Interval,
        WhenEventDocTransferred = LinkedDisposition,
        TriggeredOnCreation = Time,
        TriggeredOnModification = Event,
        TriggeredOnClosing = TimeAndEvent,
        MonthsAfterCreation = Interval,
        MonthsAfterModification = IntervalAndEvent,
        AfterDocumentsAreLinked = LinkedDisposition,
    }
}
