// Stand-in for the Office object library (office.dll): a control on a command bar (menu entry).
namespace Microsoft.Office.Core
{
    public class CommandBarControl : _IMsoOleAccDispObj
    {
        public CommandBarControl(MsoControlType type, int id)
        {
            Type = type;
            Id = id;
            Enabled = true;
            Visible = true;
        }

        public MsoControlType Type { get; private set; }
        public int Id { get; private set; }
        public int Index { get; internal set; }
        public string Tag { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public bool BeginGroup { get; set; }
    }
}
