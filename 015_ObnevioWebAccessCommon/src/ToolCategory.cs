/*
 * Sorts tools into annotation, document action or shape groups. Unset is 0.
 */
namespace Obnevio.WebAccess.Common
{
    public enum ToolCategory
    {
        Unset = 0,
        Annotation = 1,
        DocumentAction = 2,
        Shapes = 3
    }
}
