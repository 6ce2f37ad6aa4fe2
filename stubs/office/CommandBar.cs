// Stand-in for the Office object library (office.dll): a menu bar or toolbar.
namespace Microsoft.Office.Core
{
    public class CommandBar
    {
        public CommandBar(string name, int id)
        {
            Name = name;
            Id = id;
            Controls = new CommandBarControls();
        }

        public string Name { get; private set; }
        public int Id { get; private set; }
        public int Index { get; internal set; }
        public CommandBarControls Controls { get; private set; }

        /// <summary>
        /// Finds the first control of the given type and id, or null.
        /// </summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            foreach (CommandBarControl control in Controls)
            {
                if ((Id is int && control.Id == (int)Id) || (Tag is string && control.Tag == (string)Tag))
                    return control;
            }
            return null;
        }
    }
}
