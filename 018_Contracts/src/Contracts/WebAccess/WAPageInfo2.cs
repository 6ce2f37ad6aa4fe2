namespace Contracts.WebAccess
{
    /// <summary>
    /// One page of the document (or version) the viewer opens, as DocView hands it to the
    /// browser in DocViewerContext.pageInfos; the field names are the serialized names.
    /// </summary>
    [System.Serializable]
    public class WAPageInfo2
    {
        public long id;
        public int pageNum;
        public bool hasImage;
        public bool hasText;
        public int width;
        public int height;
    }
}
