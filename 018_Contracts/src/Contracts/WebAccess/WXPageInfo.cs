namespace Contracts.WebAccess
{
    /// <summary>
    /// One page of a document as the web accelerator serves it (WXIntegrationInfo.WXPageInfos);
    /// the viewer's builder of them (DocumentService.GetWXPageInfosHelp) is not in this build, so
    /// nothing fills them yet.
    /// </summary>
    [System.Serializable]
    public class WXPageInfo
    {
    }
}
