namespace Contracts.WebAccess
{
    /// <summary>
    /// The web accelerator's load test data handed to the document viewer with its WX integration
    /// (WXIntegrationInfo); the viewer's builder of it (DocumentService.GetLoadTestInfo) is not in
    /// this build, so nothing fills it yet.
    /// </summary>
    [System.Serializable]
    public class LoadTestInfo
    {
    }
}
