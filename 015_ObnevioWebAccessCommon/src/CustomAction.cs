using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.WebSubscription.WebResource;
using System;
using System.Collections.Generic;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Represents a CustomActionMenu stored in CustomActions.xml
    /// </summary>
    [Serializable]
    public class CustomActionMenu
    {
        /// <summary>
        /// The CustomActionMenu title.
        /// </summary>
        public string Title;
        /// <summary>
        /// A list of actions in a custom action menu.
        /// </summary>
        public List<string> Actions;
        /// <summary>
        /// True if the custom action menu is a menu button instead of a drop down list.
        /// </summary>
        public bool Button;
    }

    /// <summary>
    /// Contains the custom action menus and the custom actions.
    /// </summary>
    [Serializable]
    public class CustomActionConfiguration
    {
        /// <summary>
        /// The custom actions.
        /// </summary>
        public CustomAction[] CustomActions;
        /// <summary>
        /// Maps custom action menu identifier to custom action menu.
        /// </summary>
        public Dictionary<string, CustomActionMenu> CustomActionMenus;
    }
}
