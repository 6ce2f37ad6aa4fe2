/*
 * Builds the data for a keyboard-shortcut help dialog as named groups of shortcut entries. The
 * query string picks either a document-viewer set or a folder-browsing set. OnLoad fills one
 * DialogData through one of the two builders, adds a help link and hands the object to the master
 * page. Any exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class KeyboardShortcuts : AngularDialog
    {
        /// <summary>
        /// True only when the query string has mode exactly equal to "1"; OnLoad sets it once and
        /// reads it right away to pick the builder.
        /// </summary>
        private bool docView;

        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "KEYBOARD_SHORTCUTS";
                // A missing mode parameter, or any other value such as "0" or "true", compares
                // unequal and yields the folder set.
                docView = Request.QueryString["mode"] == "1";

                // Starts with an empty group list that the chosen builder appends to in display
                // order.
                DialogData data = new DialogData();
                if (docView)
                {
                    GetDocViewerShortcuts(data);
                }
                else
                {
                    GetFolderShortcuts(data);
                }

                // Set after the groups are built, replacing the empty-string default of helpUrl.
                data.helpUrl = WAConfigHelper.GetHelpUrl("AppearanceFunctionality/Web-Access-Keyboard-Shortcuts.htm", "#Keyboard_Shortcuts.htm");
                Master.DialogData = data;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Appends two groups to data.groups: first a localized Navigation group with six pane and
        /// view shortcuts, then a localized Actions group. Group titles go through StringTable, but
        /// each entry keeps Name as a raw key and Value as literal key-combination text.
        /// </summary>
        private void GetFolderShortcuts(DialogData data)
        {
            List<Group> groups = data.groups;
            Group group = new Group();
            group.Name = StringTable.GetString("NAVIGATION");
            group.fields = new Column[]
            {
                new Column()
                {
                    Name = "SHOW_HIDE_FOCUS_METADATA_PANE",
                    Value = "Ctrl + Shift + 1"
                },
                new Column()
                {
                    Name = "SHOW_HIDE_FOCUS_LEFT_PANE",
                    Value = "Ctrl + Shift + 2"
                },
                new Column()
                {
                    Name = "PINNED_ITEMS",
                    Value = "Ctrl + Shift + 5"
                },
                new Column()
                {
                    Name = "RECENT_VIEW",
                    Value = "Ctrl + Shift + 6"
                },
                new Column()
                {
                    Name = "DOCUMENTS_IN_USE_VIEW",
                    Value = "Ctrl + Shift + 7"
                },
                new Column()
                {
                    Name = "TOGGLE_METADATA_PANE",
                    Value = "Ctrl + Shift + ~"
                },
            };
            groups.Add(group);

            // Actions are collected in a List rather than an array initializer so that one entry
            // can be left out depending on a setting.
            List<Column> columns = new List<Column>();
            columns.Add(new Column()
            {
                Name = "SELECT_ALL",
                Value = "Ctrl + A"
            });
            columns.Add(new Column()
            {
                Name = "SEARCH",
                Value = "Ctrl + F"
            });
            columns.Add(new Column()
            {
                Name = "RENAME",
                Value = "F2",
            });
            columns.Add(new Column()
            {
                Name = "FOLDER_REFRESH",
                Value = "Alt + F5"
            });
            columns.Add(new Column()
            {
                Name = "DELETE",
                Value = "Del"
            });
            columns.Add(new Column()
            {
                Name = "CLOSE",
                Value = "Esc"
            });
            // The business-process shortcut is left out when the hidden-features setting hides
            // business processes, which gives 12 action entries instead of 13.
            if (!HiddenFeatures.GetHiddenFeatures().HideBusinessProcesses)
            {
                columns.Add(new Column()
                {
                    Name = "START_BP_SENTENCE",
                    Value = "Ctrl + Alt + B"
                });
            }
            columns.Add(new Column()
            {
                Name = "COPY",
                Value = "Ctrl + Alt + C"
            });
            columns.Add(new Column()
            {
                Name = "EMAIL",
                Value = "Ctrl + Alt + E"
            });
            columns.Add(new Column()
            {
                Name = "IMPORT",
                Value = "Ctrl + Alt + I"
            });
            columns.Add(new Column()
            {
                Name = "MOVE",
                Value = "Ctrl + Alt + M"
            });
            columns.Add(new Column()
            {
                Name = "NEW_FOLDER_PROMPT",
                Value = "Ctrl + Alt + N"
            });
            columns.Add(new Column()
            {
                Name = "DOWNLOAD",
                Value = "Ctrl + Alt + O"
            });

            // Converts the list to an array because Group.fields is typed Column[]; this group is
            // added after Navigation, so Actions shows second.
            data.groups.Add(
                new Group()
                {
                    Name = StringTable.GetString("ACTIONS"),
                    fields = columns.ToArray()
                });
        }

        /// <summary>
        /// Appends three groups in order: Navigation with three entries, Annotations with five
        /// entries on Ctrl + Alt + 0 to 4, and Actions with nine. Unlike the folder set, this
        /// builder makes no hidden-features check, so the business-process shortcut is always
        /// listed.
        /// </summary>
        private void GetDocViewerShortcuts(DialogData data)
        {
            List<Group> groups = data.groups;
            Group group = new Group();
            group.Name = StringTable.GetString("NAVIGATION");
            group.fields = new Column[]
            {
                new Column()
                {
                    Name = "SHOW_HIDE_FOCUS_METADATA_PANE",
                    Value = "Ctrl + Shift + 1"
                },
                new Column()
                {
                    Name = "SHOW_HIDE_FOCUS_THUMBNAIL_PANE",
                    Value = "Ctrl + Shift + 2"
                },
                new Column()
                {
                    Name = "TOGGLE_METADATA_PANE",
                    Value = "Ctrl + Shift + ~"
                },
            };
            groups.Add(group);

            groups = data.groups;
            group = new Group();
            // groups still refers to data.groups, so every Add lands in the same list that OnLoad
            // passes to the master page.
            group.Name = StringTable.GetString("ANNOTATIONS_SHORTCUTS");
            group.fields = new Column[]
            {
                new Column()
                {
                    Name = "HIGHLIGHT",
                    Value = "Ctrl + Alt + 0"
                },
                new Column()
                {
                    Name = "REDACT",
                    Value = "Ctrl + Alt + 1"
                },
                new Column()
                {
                    Name = "STICKY_NOTE",
                    Value = "Ctrl + Alt + 2"
                },
                new Column()
                {
                    Name = "STAMP",
                    Value = "Ctrl + Alt + 3"
                },
                new Column()
                {
                    Name = "TEXT_BOX",
                    Value = "Ctrl + Alt + 4"
                },
            };
            groups.Add(group);

            groups = data.groups;
            group = new Group();
            group.Name = StringTable.GetString("ACTIONS");
            group.fields = new Column[]
            {
                new Column()
                {
                    Name = "SEARCH",
                    Value = "Ctrl + F"
                },
                new Column()
                {
                    Name = "SAVE",
                    Value = "Ctrl + S"
                },
                new Column()
                {
                    Name = "FULL_SCREEN_PROMPT",
                    Value = "Ctrl + F11"
                },
                new Column()
                {
                    Name = "CLOSE",
                    Value = "Esc"
                },
                new Column()
                {
                    Name = "START_BP_SENTENCE",
                    Value = "Ctrl + Alt + B"
                },
                new Column()
                {
                    Name = "ADD_ANNOTATION",
                    Value = "Ctrl + Alt + D"
                },
                new Column()
                {
                    Name = "EMAIL",
                    Value = "Ctrl + Alt + E"
                },
                new Column()
                {
                    Name = "MOVE",
                    Value = "Ctrl + Alt + M"
                },
                new Column()
                {
                    Name = "DOWNLOAD",
                    Value = "Ctrl + Alt + O"
                },
            };
            groups.Add(group);
        }

        /// <summary>
        /// Payload for the master page: a help link and the ordered shortcut groups. The list is
        /// created along with the object, so the builders can Add without a null check.
        /// </summary>
        private class DialogData
        {
            public string helpUrl = "";
            public List<Group> groups = new List<Group>();
        }

        /// <summary>
        /// One titled section; fields holds its shortcut rows in display order.
        /// </summary>
        private class Group
        {
            public string Name { get; set; }
            public Column[] fields { get; set; }
        }

        /// <summary>
        /// One shortcut row: Name is a key exactly as written in the builders, and Value is the key
        /// combination shown as text.
        /// </summary>
        private class Column
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
