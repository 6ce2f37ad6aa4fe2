/*
 * Pairs an attachment ID string with its preview link URL and a sendAs code.
 */
namespace Contracts.WebAccess
{
    public class PreviewLinkUrlInfo
    {
        public string AttachmentID;
        public string PreviewLinkURL;
        public int sendAs;
    }
}
