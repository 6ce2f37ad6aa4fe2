/*
 * Carries preview data for an imported file: per-page info, name, size, URLs and flags describing
 * what kind of file it is.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    public class ImportPreviewInfo
    {
        public ImportPreviewPageInfo[] pageInfos;
        public bool isPdf;
        public bool isEmail;
        public string wopiUrl;
        public string fileName;
        public long fileSize;
        public string fileUrl;
        public bool isOffice;
        public bool isNativeViewImage;
    }
}
