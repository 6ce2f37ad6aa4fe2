// Stand-in for the Office object library (office.dll): base interface of Office dispatch objects.
namespace Microsoft.Office.Core
{
    public interface _IMsoDispObj
    {
    }
}
