// Stand-in for the Office object library (office.dll): a command bar entry that opens a sub-menu.
namespace Microsoft.Office.Core
{
    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup(int id) : base(MsoControlType.msoControlPopup, id)
        {
            Controls = new CommandBarControls();
        }

        public CommandBarControls Controls { get; private set; }
    }
}
