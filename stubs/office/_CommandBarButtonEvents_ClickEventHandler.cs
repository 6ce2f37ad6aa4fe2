// Stand-in for the Office object library (office.dll): the Click handler of a command bar button.
namespace Microsoft.Office.Core
{
    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
}
