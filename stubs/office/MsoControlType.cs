// Stand-in for the Office object library (office.dll): command bar control types, with Office's numbers.
namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlCustom = 0,
        msoControlButton = 1,
        msoControlPopup = 10,
    }
}
