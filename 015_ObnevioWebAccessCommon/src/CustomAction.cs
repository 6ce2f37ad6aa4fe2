using Obnevio.RepositoryAccess;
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

    /// <summary>
    /// A custom action stored in CustomActions.xml: a script the browser runs from a toolbar or
    /// menu, and a script that tells whether it is enabled for the selected entries.
    /// </summary>
    [Serializable]
    public class CustomAction
    {
        /// <summary>The action's identifier; "CUSTOM_" and a unique part, as the toolsets name it.</summary>
        public string Id { get; set; }
        public string Title { get; set; }
        public string ActionScript { get; set; }
        /// <summary>Whether an administrator checked the action script.</summary>
        public bool ActionScriptVerified { get; set; }
        public string EnableScript { get; set; }
        public bool EnableScriptVerified { get; set; }
        /// <summary>Whether users see the action; unpublished ones are listed to administrators only.</summary>
        public bool Publish { get; set; }
        /// <summary>The colour of the action's icon as an RGB value; -1 for none.</summary>
        public int FillColor { get; set; } = -1;
    }
}
