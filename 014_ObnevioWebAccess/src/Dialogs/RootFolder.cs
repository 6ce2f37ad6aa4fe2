using System;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>The folder an entry picker starts at, as the picker's page data gives it to the browser.</summary>
    [Serializable]
    public class RootFolder
    {
        public string name;
        public int id;
        public bool record;
        public int type;
    }
}
