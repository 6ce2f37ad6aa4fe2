/*
 * One page's number and ID, a thumbnail flag and base64 data string.
 */
namespace Contracts.WebAccess
{
    public class ThumbnailDataEx
    {
        public int pageNum;
        public string pageId;
        public bool hasThumbnail;
        public string base64data;
    }
}
