using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Tag stores the classification information
    /// </summary>
    [Serializable()]
    public class WebSecueTag
    {
        /// <summary>
        /// The tag name
        /// </summary>
        public string Name;
        /// <summary>
        /// The tag description
        /// </summary>
        public string Description;
        /// <summary>
        /// The tag ID
        /// </summary>
        public int ID;
    }
}
