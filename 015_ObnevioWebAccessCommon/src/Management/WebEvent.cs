/*
 * Serializable event entry holding an id, a name and a description.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebEvent
    {
        public int ID;
        public string Name;
        public string Description;
    }
}
