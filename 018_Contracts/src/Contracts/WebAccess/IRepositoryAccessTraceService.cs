namespace Contracts.WebAccess
{
    /// <summary>
    /// Tracing of the repository access calls to a log file.
    /// </summary>
    interface IRepositoryAccessTraceService
    {
        bool EnableTracing(string desiredLogPath);
        bool DisableTracing();
        string GetTracePath();
    }
}
