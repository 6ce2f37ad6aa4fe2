// Stand-in for the Office object library (office.dll): base interface of accessible Office objects.
namespace Microsoft.Office.Core
{
    public interface _IMsoOleAccDispObj : _IMsoDispObj
    {
    }
}
