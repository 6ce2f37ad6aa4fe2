// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the main window: a folder's items, the selection and the menu bar.
namespace Microsoft.Office.Interop.Outlook
{
    using Microsoft.Office.Core;

    public class Explorer
    {
        internal Explorer()
        {
            Selection = new Selection();
            CommandBars = new CommandBars();
            CommandBars.Add(new CommandBar("Standard", 9));
            CommandBars.Add(new CommandBar("Menu Bar", 37));
        }

        public Selection Selection { get; private set; }
        public CommandBars CommandBars { get; private set; }

        public void AddToSelection(object Item)
        {
            Selection.Items.Add(Item);
        }

        public void ClearSelection()
        {
            Selection.Items.Clear();
        }
    }
}
