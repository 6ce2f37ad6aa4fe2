/*
 * Lists record lifecycle stages in rising value order, from FilingDate at -1 to FinalDisposition
 * at 9.
 */
namespace Obnevio.WebAccess.Common
{
    public enum RecordStatus
    {
        FilingDate = -1,
        Active = 0,
        Closed = 1,
        EventDateSetNotEligibleForCutoff = 2,
        EligibleForCutoff = 3,
        Cutoff = 4,
        EligibleForTransfer = 5,
        Transferred = 6,
        EligibleForFinalDisposition = 7,
        PartialDisposition = 8,
        FinalDisposition = 9
    }
}
