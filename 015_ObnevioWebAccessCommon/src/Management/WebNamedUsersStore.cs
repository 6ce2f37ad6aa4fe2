using Obnevio.RepositoryAccess;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Holds a reference name for a tree store item.
    /// </summary>
    [Serializable()]
    public class NamedUsersReference
    {
        public string _reference;
    }

    /// <summary>
    /// Checkbox widget has two tags
    /// </summary>
    [Serializable()]
    public class NamedUsersStoreItemCheckBox : NamedUsersStoreItemBase
    {
        public bool checkbox;
    }

    /// <summary>
    /// A node in the named-users tree; children holds nested nodes of any item type.
    /// </summary>
    [Serializable()]
    public class NamedUsersStoreItemBase
    {
        public string name;
        public string type;
        public List<object> children;
        public string sid;
        /// <summary>
        /// Set when the displayed name should be refreshed.
        /// </summary>
        public bool updateName;
        public WebTrusteeType trusteeType;
    }

    /// <summary>
    /// Root of Tree must have "identifier" and "label"
    /// "identifier" is the field that is used for linked widget connection
    /// "label" is the field that will be displayed on the screen
    /// </summary>
    [Serializable()]
    public class NamedUsersStoreRoot
    {
        /// <summary>
        /// Field name that identifies items; the tree widget needs it.
        /// </summary>
        public string identifier;
        public string label;
        public List<NamedUsersStoreItemBase> items;
        /// <summary>
        /// Carries an error text back to the page instead of items.
        /// </summary>
        public string ErrorMsg;
    }
}
