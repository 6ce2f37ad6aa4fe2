/*
 * Declares internal sources that read and write XML documents: default tabs and tab order, generic
 * files by repository name and path, custom action and tools files, and custom tabs.
 */
using System.Resources;
using System.Xml;

using Web.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
	#region Disk Sources
	
	interface ITabsSource
	{
		/// <summary>
		/// Only the tab sources take a repository object. The others take the repository name as a
		/// string.
		/// </summary>
		XmlDocument ReadDefaultTabsFile(WARepository repo);
		XmlDocument ReadTabOrderFile(WARepository repo);
		void WriteTabOrderFile(WARepository repo, XmlDocument doc);
	}

    interface ICustomSource
    {
        /// <summary>
        /// Reading takes a default file, while writing does not.
        /// </summary>
        XmlDocument ReadFile(string repoName, string path, string defaultFile);
        void WriteFile(XmlDocument doc, string repoName, string path);
    }

    interface ICustomActionSource
    {
        XmlDocument ReadCustomActionFile(string repoName);
        void WriteCustomActionFile(XmlDocument doc, string repoName);
        XmlDocument ReadCustomToolsFile(string repoName);
        void WriteCustomToolsFile(XmlDocument doc, string repoName);
    }

    interface ICustomTabsSource
    {
        XmlDocument ReadCustomTabsFile(WARepository repo);
        void WriteCustomTabsFile(WARepository repo, XmlDocument doc);
    }

    #endregion
}
