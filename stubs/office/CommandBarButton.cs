// Stand-in for the Office object library (office.dll): a command bar button; Execute() is what a click does.
namespace Microsoft.Office.Core
{
    public class CommandBarButton : CommandBarControl, _CommandBarButtonEvents_Event
    {
        public CommandBarButton(int id) : base(MsoControlType.msoControlButton, id)
        {
        }

        public MsoButtonStyle Style { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>
        /// Raises Click as Office does when the user picks the entry.
        /// </summary>
        public void Execute()
        {
            bool cancelDefault = false;
            if (Click != null)
                Click(this, ref cancelDefault);
        }
    }
}
