// Stand-in for the Office object library (office.dll): the ribbon an add-in may refresh.
namespace Microsoft.Office.Core
{
    public interface IRibbonUI
    {
        void Invalidate();
    }
}
