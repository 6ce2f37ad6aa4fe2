using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The pages a custom tab is shown on (flags); a tab without a stored location is shown on
    /// both.
    /// </summary>
    [Flags]
    public enum CustomTabLocation
    {
        Unspecified = 0,
        Main = 1,
        BrowseView = Main,
        DocumentViewer = 2,
        DocumentView = DocumentViewer,
    }
}
