/*
 * Serializable cycle and item types that CycleHandler reads and writes.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebCycle
    {
        public int ID;
        public string Code;
        public string Description;
        public WebCycleType Type;
        public WebCycleDefinition[] Definitions;
    }

    [Serializable()]
    public class WebCycleDefinition
    {
        /// <summary>
        /// Holds a numeric ordinal, either a day of the week or a month, not text.
        /// </summary>
        public int Name;
        public string Description;
    }
}
