/*
 * Page width and height with separate horizontal and vertical DPI values.
 */
namespace Contracts.WebAccess
{
    public class ImportPreviewPageInfo
    {
        public int pageWidth;
        public int pageHeight;
        public int pageXDpi;
        public int pageYDpi;
    }
}
