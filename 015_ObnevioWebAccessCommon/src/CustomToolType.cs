/*
 * Three tool placements valued 0 to 2; the Folder and Document names are aliases with equal
 * underlying values, so they compare equal and ToString may return either name.
 */
using System.Configuration.Provider;
using System.Xml.XPath;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public enum CustomToolType
    {
        FolderBrowserToolbar,
        DocumentViewerToolbar,
        FolderBrowserContextMenu,
        FolderToolbar = FolderBrowserToolbar,
        DocumentToolbar = DocumentViewerToolbar,
        FolderContextMenu = FolderBrowserContextMenu
    }
}
