namespace Contracts.WebAccess
{
    /// <summary>
    /// The web accelerator's load test data handed to the document viewer with its WX integration
    /// (WXIntegrationInfo), built by DocumentService.GetLoadTestInfo when load testing is on.
    /// </summary>
    [System.Serializable]
    public class LoadTestInfo
    {
        public string ApiKey;
        public string SessionId;
        public int DocumentId;
    }
}
