// Stand-in for the Office object library (office.dll): the event interface of a command bar button.
namespace Microsoft.Office.Core
{
    public interface _CommandBarButtonEvents_Event
    {
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }
}
