namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>
        /// The icon class of a document by its electronic file's extension at a size ("16"):
        /// "document-16" for a document without one, else "edoc-&lt;extension&gt;-16".
        /// </summary>
        public static string GetIconClassForDocExtension(string extension, string size)
        {
            string suffix = string.IsNullOrEmpty(size) ? "" : "-" + size;
            return string.IsNullOrEmpty(extension) ? "document" + suffix : "edoc-" + extension.Trim('.').ToLowerInvariant() + suffix;
        }
    }
}
