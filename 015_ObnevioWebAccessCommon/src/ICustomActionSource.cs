using System.Web;
using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Reads and writes the custom action and custom tools files for a repository. Each read
    /// returns an XmlDocument, and each write takes one back along with the repository name it
    /// belongs to.
    /// </summary>
    internal interface ICustomActionSource : ICustomSource
    {
        /// <summary>
        /// Reads the custom action file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        XmlDocument ReadCustomActionFile(string repoName);
        
        /// <summary>
        /// Writes the custom action file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        void WriteCustomActionFile(XmlDocument doc, string repoName);

        /// <summary>
        /// Reads the custom tools file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        XmlDocument ReadCustomToolsFile(string repoName);

        /// <summary>
        /// Writes the custom tools file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        void WriteCustomToolsFile(XmlDocument doc, string repoName);
    }
}
