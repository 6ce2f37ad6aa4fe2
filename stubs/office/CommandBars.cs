// Stand-in for the Office object library (office.dll): the command bars of a window, indexed from 1 or by name.
namespace Microsoft.Office.Core
{
    using System.Collections;
    using System.Collections.Generic;

    public class CommandBars : IEnumerable
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        public int Count { get { return bars.Count; } }

        public CommandBar this[object index]
        {
            get
            {
                if (index is int)
                    return bars[(int)index - 1];
                return bars.Find(bar => bar.Name == (string)index);
            }
        }

        /// <summary>
        /// Used by the host window that owns the bars.
        /// </summary>
        public void Add(CommandBar bar)
        {
            bars.Add(bar);
            bar.Index = bars.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return bars.GetEnumerator();
        }
    }
}
