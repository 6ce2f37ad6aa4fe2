/*
 * Fills the custom-action editor's initial data. When the "id" query value is absent, it offers
 * the three placements (folder toolbar, document toolbar, folder context menu), all preselected.
 * Otherwise it loads the action from the repository named by "r". Each placement is then checked
 * by asking IsInToolset whether that placement's toolset lists the action's id. The data is
 * assigned before base.OnLoad runs, and any failure is logged and rethrown.
 */
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Custom tool dialog.
    /// </summary>
    public class CustomTool : AngularDialog
    {
        /// <summary>
        /// The on-load event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "CUSTOM_ACTION";

                string repoName = Request.QueryString["r"];
                string toolId = Request.QueryString["id"];
                bool isNewTool = string.IsNullOrEmpty(toolId);
                if (isNewTool)
                {
                    List<Location> locations = new List<Location>();
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("FOLDER_BROWSER_TOOLBAR"),
                            selected = true,
                            value = (int)CustomToolType.FolderToolbar
                        });
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("DOCUMENT_VIEWER_TOOLBAR"),
                            selected = true,
                            value = (int)CustomToolType.DocumentToolbar
                        });
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("FOLDER_BROWSER_CONTEXT_MENU"),
                            selected = true,
                            value = (int)CustomToolType.FolderContextMenu
                        });

                    // A new tool starts with fillColor -1, whereas a loaded tool carries its
                    // stored FillColor.
                    this.Master.DialogData = new DialogData
                    {
                        locations = locations.ToArray(),
                        fillColor = -1
                    };
                }
                else
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(this.Session, repoName);
                    // The action is looked up by the id from the query string. The id sent to
                    // IsInToolset and to the client is the loaded action's own Id.
                    CustomAction ca = WACustomActions.GetCustomAction(repo, toolId);

                    List<Location> locations = new List<Location>();
                    // Each placement makes a separate IsInToolset call, so editing an existing
                    // tool fetches three toolsets.
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("FOLDER_BROWSER_TOOLBAR"),
                            selected = IsInToolset(repoName, CustomToolType.FolderToolbar, ca.Id),
                            value = (int)CustomToolType.FolderToolbar
                        });
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("DOCUMENT_VIEWER_TOOLBAR"),
                            selected = IsInToolset(repoName, CustomToolType.DocumentToolbar, ca.Id),
                            value = (int)CustomToolType.DocumentToolbar
                        });
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("FOLDER_BROWSER_CONTEXT_MENU"),
                            selected = IsInToolset(repoName, CustomToolType.FolderContextMenu, ca.Id),
                            value = (int)CustomToolType.FolderContextMenu
                        });

                    // Each script travels with its own verified flag, so the client receives
                    // actionScript/actionScriptVerified and enableScript/enableScriptVerified as
                    // pairs.
                    this.Master.DialogData = new DialogData
                    {
                        locations = locations.ToArray(),
                        id = ca.Id,
                        title = ca.Title,
                        actionScript = ca.ActionScript,
                        actionScriptVerified = ca.ActionScriptVerified,
                        enableScript = ca.EnableScript,
                        enableScriptVerified = ca.EnableScriptVerified,
                        publish = ca.Publish,
                        fillColor = ca.FillColor
                    };
                }

                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }

        /// <summary>
        /// Looks up the toolset by repository name and placement type, and checks whether its
        /// action list holds the id. It returns false when the toolset or its action list is null.
        /// </summary>
        private bool IsInToolset(string repoName, CustomToolType type, string id)
        {
            CustomActionMenu menu = WACustomActions.GetCustomToolset(repoName, type);
            return menu != null && menu.Actions != null && menu.Actions.Contains(id);
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        private class Location
        {
            public int value;
            public string name;
            public bool selected;
        }

        /// <summary>
        /// Property names are lower case here, and this shape is what Master.DialogData carries for
        /// both new and existing tools.
        /// </summary>
        [Serializable]
        private class DialogData
        {
            public Location[] locations { get; set; }

            public string id { get; set; }

            public string title { get; set; }

            public string enableScript { get; set; }

            public bool enableScriptVerified { get; set; }

            public string actionScript { get; set; }

            public bool actionScriptVerified { get; set; }

            public bool publish { get; set; }

            public int fillColor { get; set; }
        }
    }
}
