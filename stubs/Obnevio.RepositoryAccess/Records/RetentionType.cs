// Stand-in for the repository client SDK: how a record's retention period is counted.
namespace Obnevio.RepositoryAccess.Records
{
    public enum RetentionType
    {
        Unknown = 0,
        Time = 1,
        Event = 2,
        TimeAndEvent = 3,
        Interval = 4,
        IntervalOrEvent = 5,
        IntervalAndEvent = IntervalOrEvent,
        Superseded = 6,
        LinkedDisposition = 7,
    }
}
