namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A data structure representing current values and state of a page range.
    /// </summary>
    public class PageRangeObject
    {        
        /// <summary>
        /// Holds the merged range after GetSortedPageRange, or the whole-document default when
        /// input is invalid.
        /// </summary>
        public string PageRange;
        public bool Valid;
        public string Message = "";        
    }
}
