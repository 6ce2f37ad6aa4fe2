using System.Xml;
using System.Xml.XPath;
using Obnevio.WebAccess.DataProvider2;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.WebSubscription.WebResource;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This source keeps no cache of its own. Every read and write goes straight through to the
    /// cloud source for the given repository.
    /// </summary>
    internal class CloudCustomActionSource : CloudCustomSource, ICustomActionSource
    {
        private const string CUSTOM_ACTIONS_FILENAME = "CustomActions.xml";
        /// <summary>
        /// Reads the custom action file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        public XmlDocument ReadCustomActionFile(string repoName)
        {
            // Passes the embedded default XML along with the file name, for use when the
            // repository has no stored file.
            return ReadFile(repoName, CUSTOM_ACTIONS_FILENAME, Resource.CustomActionsDefaultXml);
        }


        /// <summary>
        /// Writes the custom action file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        public void WriteCustomActionFile(XmlDocument doc, string repoName)
        {
            WriteFile(doc, repoName, CUSTOM_ACTIONS_FILENAME);
        }

        private const string CUSTOM_TOOLS_FILENAME = "CustomTools.xml";

        /// <summary>
        /// Reads the custom tools file.
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns></returns>
        public XmlDocument ReadCustomToolsFile(string repoName)
        {
            // Like the actions file, the tools file falls back to its embedded default XML.
            return ReadFile(repoName, CUSTOM_TOOLS_FILENAME, Resource.CustomToolsDefaultXml);
        }

        /// <summary>
        /// Writes the custom tools file.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repoName"></param>
        public void WriteCustomToolsFile(XmlDocument doc, string repoName)
        {
            WriteFile(doc, repoName, CUSTOM_TOOLS_FILENAME);
        }
    }

}
