/*
 * Names where a tool is placed. No member has the value 2.
 */
namespace Obnevio.WebAccess.Common
{
    public enum ToolType
    {
        BrowseToolbar = 0,
        RecordToolbar = 1,
        DocViewerToolbar = 3,
        Annotations = 4
    }
}
