namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Builds resource URLs by prefixing resource names with a base path.
    /// </summary>
    public class FileResourceProvider : IResourceProvider
    {
        public FileResourceProvider(string path)
        {
            m_path = path;
        }

        /// <summary>
        /// Plain concatenation: the path must already end with a separator, e.g. "res/" + "a.png"
        /// gives "res/a.png".
        /// </summary>
        public string GetResourceURL(string resourceName)
        {
            return m_path + resourceName;
        }

        private string m_path;
    }
}
