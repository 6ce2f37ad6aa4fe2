using System.Xml.XPath;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// How and how often an open folder listing polls for changes; kept like the document
    /// viewer's refresh settings.
    /// </summary>
    public class FolderBrowserRefreshSettings : DocViewerRefreshSettings, IFolderBrowserRefreshSettings
    {
        public FolderBrowserRefreshSettings(XPathNavigator node)
            : base(node)
        {
        }
    }
}
