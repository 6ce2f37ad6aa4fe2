// Stand-in for the repository client SDK: how a record's cutoff is triggered (the values of the web app's WebRetentionType; the other names are the ones other generations of the callers use).
namespace Obnevio.RepositoryAccess.Records
{
    /// <summary>
    /// Each value has one name per generation of callers. The declaration order below is the one for
    /// which Mono's ToString() gives the first name (Unknown, Event, Time, TimeAndEvent, Superseded,
    /// LinkedDisposition, Interval, IntervalAndEvent), the string-table keys the callers look up.
    /// </summary>
    public enum RetentionType
    {
        Unknown = 0,
        EventBased = 1,
        /// <summary>Cut off when the criterion's events have happened.</summary>
        Event = 1,
        Workflow = 1,
        EndOfSemiannual = 1,
        TriggeredOnModification = 1,
        /// <summary>Cut off at the next date of the criterion's calendar cycle after the folder is closed.</summary>
        Time = 2,
        Calendar = 2,
        EndOfQuarter = 2,
        TriggeredOnCreation = 2,
        TriggeredOnClosing = 3,
        CalendarOrEventBased = 3,
        TransferOrAccessionTask = 3,
        EndOfYear = 3,
        /// <summary>Cut off at the next date of the calendar cycle after the events have happened.</summary>
        TimeAndEvent = 3,
        Permanent = 4,
        Superseded = 4,
        Relationship = 5,
        /// <summary>Cut off when a linked document is disposed of.</summary>
        LinkedDisposition = 5,
        WhenEventDocTransferred = 5,
        AfterDocumentsAreLinked = 5,
        WhenEventOccurs = 6,
        /// <summary>Cut off a number of months after the folder is closed.</summary>
        Interval = 6,
        MonthsAfterCreation = 6,
        EventBasedNoRecurring = 7,
        IntervalOrEvent = 7,
        /// <summary>Cut off a number of months after the events have happened.</summary>
        IntervalAndEvent = 7,
        TimerAndClosed__LEGACY = 7,
        XMonthsAfterTrigger = 7,
        MonthsAfterModification = 7,
    }
}
