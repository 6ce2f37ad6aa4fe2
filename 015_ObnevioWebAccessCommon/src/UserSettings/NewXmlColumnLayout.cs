using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// The columns of one listing layout (a folder, "allfolders", "search" or "recyclebin").
    /// </summary>
    [Serializable]
    public class NewXmlColumnLayout
    {
        public List<NewXmlColumnInstance> m_vColumns = new List<NewXmlColumnInstance>();
    }
}
