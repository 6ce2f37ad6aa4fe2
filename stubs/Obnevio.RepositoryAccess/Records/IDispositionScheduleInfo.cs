// Stand-in for the repository client SDK: what callers read of a disposition (retention) schedule.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public interface IDispositionScheduleInfo
    {
        int Id { get; }
        string Name { get; }
        string Description { get; }
        /// <summary>Months kept at the records' own location after cutoff, before the first transfer.</summary>
        int RetentionMonths { get; }
        DispositionType FinalDisposition { get; }
        RetentionInstructions DispositionAction { get; }
        int FinalLocationId { get; }
        bool HasAlternateSchedule { get; }
        int AlternateScheduleId { get; }
        int AlternateScheduleTriggerEventId { get; }
        int TransferCount { get; }
        IList<TransferInfo> Transfers { get; }
        bool IsComplete { get; }
        TransferInfo GetTransfer(int index);
        void Refresh(bool requeryForErrors);
    }
}
