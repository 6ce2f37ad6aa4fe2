// Stand-in for the repository client SDK: what callers read of a cutoff criterion.
namespace Obnevio.RepositoryAccess.Records
{
    public interface ICutoffCriterionInfo
    {
        int Id { get; }
        string Name { get; }
        string Description { get; }
        RetentionType RetentionType { get; }
        int[] EventIds { get; }
        int EventCount { get; }
        bool IsEligibleByAnyEvent { get; }
        int CalendarCycleId { get; }
        int Interval { get; }
        int TriggerLinkTypeId { get; }
        RetentionTriggerAction TriggerAction { get; }
        int TriggerLocationId { get; }
    }
}
