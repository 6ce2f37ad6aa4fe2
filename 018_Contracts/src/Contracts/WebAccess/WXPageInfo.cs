namespace Contracts.WebAccess
{
    /// <summary>
    /// One page of a document as the web accelerator serves it (WXIntegrationInfo.WXPageInfos),
    /// built by DocumentService.GetWXPageInfosHelp.
    /// </summary>
    [System.Serializable]
    public class WXPageInfo
    {
        public long PageId;
        public int PageNumber;
        /// <summary>Changes when the page image changes, so the accelerator knows its copy is stale.</summary>
        public string ImageETag;
    }
}
