// Stand-in for the repository client SDK: what callers use of a record series' records management properties.
namespace Obnevio.RepositoryAccess.Records
{
    public interface IRecordSeriesProperties
    {
        ISession Session { get; }
        int EntryId { get; }
        string DispositionAuthority { get; set; }
        bool IsPermanent { get; set; }
        int ReviewCycleId { get; set; }
        int ReviewInterval { get; set; }
        ReviewIntervalUnit ReviewIntervalUnit { get; set; }
        int CutoffCriterionId { get; set; }
        int DispositionScheduleId { get; set; }
        void Save();
        void SaveCascading();
    }
}
