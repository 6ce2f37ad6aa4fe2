/*
 * Job states with fixed numeric values; because Success is 0, default(DccJobStatus) is Success.
 */
namespace Contracts.WebAccess
{
    public enum DccJobStatus
    {
        Success = 0,
        Queued = 1,
        Failed = 2,
        Cancelled = 3,
        Paused = 4,
        Impeded = 5,
        Unknown = 6
    }
}
