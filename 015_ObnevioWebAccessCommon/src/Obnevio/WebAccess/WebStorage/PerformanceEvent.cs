namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// One timed web storage operation: its kind (e.g. "DynamoDB"), name, session and time in
    /// milliseconds.
    /// </summary>
    public class PerformanceEvent
    {
        public string operationType;
        public string operationName;
        public string sessionID;
        public long elapsedTime;
    }
}
