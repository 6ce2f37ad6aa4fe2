// Stand-in for the Office object library (office.dll): the ribbon control Office passes to a callback.
namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }
    }
}
