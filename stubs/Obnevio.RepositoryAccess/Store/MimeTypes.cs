// Stand-in for the repository server: the file extension kept for an electronic file's MIME type.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal static class MimeTypes
    {
        static readonly Dictionary<string, string> s_extensions = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "application/pdf", "pdf" },
            { "application/msword", "doc" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "docx" },
            { "application/vnd.ms-excel", "xls" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "xlsx" },
            { "text/plain", "txt" },
            { "text/html", "html" },
            { "image/tiff", "tif" },
            { "image/jpeg", "jpg" },
            { "image/png", "png" },
        };

        public static string ExtensionOf(string mimeType)
        {
            string ext;
            return mimeType != null && s_extensions.TryGetValue(mimeType, out ext) ? ext : "";
        }
    }
}
