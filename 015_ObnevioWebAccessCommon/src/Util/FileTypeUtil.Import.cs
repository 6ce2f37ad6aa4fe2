namespace Obnevio.WebAccess.Common.Util
{
    public partial class FileTypeUtil
    {
        /// <summary>The MIME type of a file by its extension ("application/octet-stream" for an unknown one).</summary>
        public static string GetMimeType(string path)
        {
            return System.Web.MimeMapping.GetMimeMapping(path);
        }
    }
}
