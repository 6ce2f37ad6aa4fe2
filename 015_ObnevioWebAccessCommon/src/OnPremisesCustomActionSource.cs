using System.Web;
using System.Xml;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Caches each file in a static field shared by every request and repository. After the first
    /// read, later reads return that same XmlDocument whatever repoName they pass.
    /// </summary>
    internal class OnPremisesCustomActionSource : OnPremisesCustomSource, ICustomActionSource
    {
        private const string CUSTOM_ACTIONS_PATH = "~/Config/CustomActions.xml";
        private static XmlDocument s_customActionXmlDoc = null;

        /// <summary>
        /// Reads the custom action file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        public XmlDocument ReadCustomActionFile(string repoName)
        {
            // The cache is filled lazily on the first read. That read passes the embedded default
            // XML along with the path, for use when the file cannot be read.
            if (s_customActionXmlDoc == null)
            {
                s_customActionXmlDoc = ReadFile(repoName, CUSTOM_ACTIONS_PATH, Resource.CustomActionsDefaultXml);
            }
            return s_customActionXmlDoc;
        }


        /// <summary>
        /// Writes the custom action file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        public void WriteCustomActionFile(XmlDocument doc, string repoName)
        {
            // The cache is cleared before writing, so the next read loads the file again. If the
            // write throws, the next read still reloads it.
            s_customActionXmlDoc = null;
            WriteFile(doc, repoName, CUSTOM_ACTIONS_PATH);
        }

        private const string CUSTOM_TOOLS_PATH = "~/Config/CustomTools.xml";
        private static XmlDocument s_customToolsXmlDoc = null;

        /// <summary>
        /// Reads the custom tools file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        public XmlDocument ReadCustomToolsFile(string repoName)
        {
            if (s_customToolsXmlDoc == null)
            {
                s_customToolsXmlDoc = ReadFile(repoName, CUSTOM_TOOLS_PATH, Resource.CustomToolsDefaultXml);
            }
            return s_customToolsXmlDoc;
        }


        /// <summary>
        /// Writes the custom tools file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        public void WriteCustomToolsFile(XmlDocument doc, string repoName)
        {
            // Clears the cached tools document so the next read reloads it from disk instead of
            // returning the old copy.
            s_customToolsXmlDoc = null;
            WriteFile(doc, repoName, CUSTOM_TOOLS_PATH);
        }
    }
}
