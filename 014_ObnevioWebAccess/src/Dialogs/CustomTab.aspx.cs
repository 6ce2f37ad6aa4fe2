/*
 * Fills the custom-tab editor's initial data. When the "guid" query value is absent, it offers a
 * new-tab default with both locations and all three entry types preselected. Otherwise it loads
 * the saved tab from the repository named by "r" and marks each option from the tab's stored
 * location flags and entry types. It also resolves the tab's trustee SIDs into list items.
 * base.OnLoad runs before any of this, and any failure is logged and rethrown.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Custom tab dialog.
    /// </summary>
    public class CustomTab : AngularDialog
    {
        /// <summary>
        /// The on-load event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "CUSTOM_TAB";
                string repoName = Request.QueryString["r"];
                string tabGuid = Request.QueryString["guid"];
                // A null or empty guid means a new tab is being created, so no repository lookup
                // is done.
                bool isNewTab = string.IsNullOrEmpty(tabGuid);

                if (isNewTab)
                {
                    // Each option carries its enum value as an int, a localized label, and its
                    // initial checked state.
                    List<Location> locations = new List<Location>();
                    locations.Add(new Location
                    {
                        name = Resources.StringTable.GetString("FOLDER_BROWSER"),
                        selected = true,
                        value = (int)CustomTabLocation.BrowseView
                    });
                    locations.Add(new Location
                    {
                        name = Resources.StringTable.GetString("DOCUMENT_VIEWER"),
                        selected = true,
                        value = (int)CustomTabLocation.DocumentView
                    });

                    List<CustomTabEntryType> types = new List<CustomTabEntryType>();
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("FOLDER"),
                            selected = true,
                            value = (int)Obnevio.RepositoryAccess.EntryType.Folder
                        });
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("DOCUMENT"),
                            selected = true,
                            value = (int)Obnevio.RepositoryAccess.EntryType.Document
                        });
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("SHORTCUT"),
                            selected = true,
                            value = (int)Obnevio.RepositoryAccess.EntryType.Shortcut
                        });

                    Master.DialogData = new DialogData
                    {
                        locations = locations.ToArray(),
                        types = types.ToArray()
                    };
                }
                else
                {
                    WARepository repo = ConnectionManager.GetRepositoryHelper(Session, repoName);
                    WACustomTab customTab = WACustomTabs.GetCustomTab(repo, tabGuid);

                    List<Location> locations = new List<Location>();
                    // The stored location is an int treated as flags. HasFlag is true when every
                    // bit of the option's value is set in it, so one stored value can check both
                    // options.
                    CustomTabLocation location = (CustomTabLocation)customTab.Location;
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("FOLDER_BROWSER"),
                            selected = location.HasFlag(CustomTabLocation.BrowseView),
                            value = (int)CustomTabLocation.BrowseView
                        });
                    locations.Add(new Location
                        {
                            name = Resources.StringTable.GetString("DOCUMENT_VIEWER"),
                            selected = location.HasFlag(CustomTabLocation.DocumentView),
                            value = (int)CustomTabLocation.DocumentView
                        });

                    // A null EntryTypes gives an empty array, so every type comes out unchecked
                    // instead of failing. The stored ints are cast to EntryType so that Contains
                    // compares enum values.
                    var entryTypeInts =  customTab.EntryTypes == null ? Array.Empty<EntryType>() : customTab.EntryTypes.Select(i => (EntryType)i).ToArray();
                    List<CustomTabEntryType> types = new List<CustomTabEntryType>();
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("FOLDER"),
                            selected = entryTypeInts.Contains(EntryType.Folder),
                            value = (int)Obnevio.RepositoryAccess.EntryType.Folder
                        });
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("DOCUMENT"),
                            selected = entryTypeInts.Contains(EntryType.Document),
                            value = (int)Obnevio.RepositoryAccess.EntryType.Document
                        });
                    types.Add(new CustomTabEntryType
                        {
                            name = Resources.StringTable.GetString("SHORTCUT"),
                            selected = entryTypeInts.Contains(EntryType.Shortcut),
                            value = (int)Obnevio.RepositoryAccess.EntryType.Shortcut
                        });

                    // Get all trustees in the tab
                    List<Common.TrusteeListItem> trustees = new List<Common.TrusteeListItem>();
                    // Each SID string is parsed and resolved on its own. A malformed SID or a
                    // failed lookup is logged and skipped, so trustees can end up shorter than
                    // trusteeIds.
                    if (customTab.TrusteeIDs != null && customTab.TrusteeIDs.Length > 0)
                    {
                        foreach (string tid in customTab.TrusteeIDs)
                        {
                            try
                            {
                                AccountReference account = repo.GetAccountReference(new System.Security.Principal.SecurityIdentifier(tid));
                                trustees.Add(new Common.TrusteeListItem(account));
                            }
                            catch (Exception trusteeEx)
                            {
                                Logger.LogImportantException(trusteeEx);
                            }
                        }
                    }

                    // trusteeIds is passed through exactly as stored, alongside the resolved
                    // trustees, so the client gets both the raw IDs and whichever accounts could
                    // be resolved.
                    Master.DialogData = new DialogData
                    {
                        guid = customTab.Guid,
                        name = customTab.Name,
                        url = customTab.Url,
                        locations = locations.ToArray(),
                        paths = customTab.Paths,
                        types = types.ToArray(),
                        limitToTemplates = customTab.LimitToTemplates,
                        templateIds = customTab.TemplateIDs.ToArray(),
                        limitToTrustees = customTab.LimitToTrustees,
                        trusteeIds = customTab.TrusteeIDs,
                        trustees = trustees.ToArray()
                    };
                }
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);
                throw;
            }
        }


        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        /// <summary>
        /// One entry-type checkbox: value is an EntryType as an int, name is its localized label,
        /// and selected is its initial state.
        /// </summary>
        [Serializable]
        private class CustomTabEntryType
        {
            public int value;
            public string name;
            public bool selected;
        }

        /// <summary>
        /// One location checkbox: value is a CustomTabLocation as an int, and selected comes from
        /// the stored flags or defaults to true for a new tab.
        /// </summary>
        [Serializable]
        private class Location
        {
            public int value;
            public string name;
            public bool selected;
        }

        /// <summary>
        /// For a new tab only locations and types are filled; the other properties keep their
        /// defaults (null or false).
        /// </summary>
        [Serializable]
        private class DialogData
        {
            public Location[] locations { get; set; }

            public WACustomTabFolderPath[] paths { get; set; }

            public CustomTabEntryType[] types { get; set; }

            public string guid { get; set; }

            public string name { get; set; }

            public string url { get; set; }

            public bool limitToTemplates { get; set; }

            public int[] templateIds { get; set; }

            public bool limitToTrustees { get; set; }

            public string[] trusteeIds { get; set; }

            public TrusteeListItem[] trustees { get; set; }
        }
    }
}
