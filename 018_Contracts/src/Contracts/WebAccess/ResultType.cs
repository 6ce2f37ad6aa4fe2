namespace Contracts.WebAccess
{
    /// <summary>
    /// How a test of the configuration page came out (TestResult.ResultType).
    /// </summary>
    public enum ResultType
    {
        Success,
        Warning,
        Failure,
    }
}
