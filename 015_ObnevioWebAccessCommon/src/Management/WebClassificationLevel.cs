/*
 * Serializable classification level with an id, a level number, a name and a description.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebClassificationLevel
    {
        public int ID;
        public int LevelNumber;
        public string Name;
        public string Description;
    }
}
