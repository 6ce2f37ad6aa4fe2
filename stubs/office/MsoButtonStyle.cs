// Stand-in for the Office object library (office.dll): button styles, with Office's numbers.
namespace Microsoft.Office.Core
{
    public enum MsoButtonStyle
    {
        msoButtonAutomatic = 0,
        msoButtonIcon = 1,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3,
    }
}
