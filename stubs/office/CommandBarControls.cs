// Stand-in for the Office object library (office.dll): the controls of a bar or popup, indexed from 1.
namespace Microsoft.Office.Core
{
    using System.Collections;
    using System.Collections.Generic;

    public class CommandBarControls : IEnumerable
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();

        public int Count { get { return controls.Count; } }

        public CommandBarControl this[object index]
        {
            get { return controls[(int)index - 1]; }
        }

        /// <summary>
        /// Adds a button or popup before the 1-based position Before, or at the end when Before is
        /// missing.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            var type = Type is MsoControlType ? (MsoControlType)Type : MsoControlType.msoControlButton;
            int id = Id is int ? (int)Id : 1;
            CommandBarControl control = type == MsoControlType.msoControlPopup ? (CommandBarControl)new CommandBarPopup(id) : new CommandBarButton(id);
            int position = Before is int ? (int)Before - 1 : controls.Count;
            controls.Insert(System.Math.Max(0, System.Math.Min(position, controls.Count)), control);
            for (int i = 0; i < controls.Count; i++)
                controls[i].Index = i + 1;
            return control;
        }

        public IEnumerator GetEnumerator()
        {
            return controls.GetEnumerator();
        }
    }
}
