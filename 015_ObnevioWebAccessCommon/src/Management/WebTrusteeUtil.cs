using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Tree node for named user fields; Children nests further nodes.
    /// </summary>
    [Serializable()]
    public class WebNamedUser
    {
        public String DisplayName;
        public String FieldName;
        public bool IsAssigned;
        public WebNamedUser[] Children;
    }

    /// <summary>
    /// class to store attributes setting
    /// </summary>
    [Serializable()]
    public class WebAttributes
    {
        /// <summary>
        /// ID of the attribute
        /// </summary>
        public int ID;
        /// <summary>
        /// The key of the attribute, indicate which edition of the server will support this setting
        /// </summary>
        public String Key;

        /// <summary>
        /// Name of the attribute
        /// </summary>
        public String Name;

        /// <summary>
        /// xml definition of the attribute
        /// </summary>
        public string Data;
    }
}
