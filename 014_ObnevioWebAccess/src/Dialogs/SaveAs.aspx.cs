/*
 * Prepares a Save As dialog with the folder path that leads to the current entry, along with the
 * entry's name. OnLoad stores the repo parameter, and SetDialogData resolves the entry from
 * entryId and builds a chain of TreeNode objects from the top folder down to the entry's folder.
 * Every node in the chain has exactly one child except the last, which has none and is the only
 * node with expanded set to 0.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class SaveAs : AngularDialog
    {
        private String RepositoryName { get; set; }

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                this.RepositoryName = Request["repo"];

                SetDialogData();

                Master.TitleKey = "SAVE_AS_NEW_DOCUMENT_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        private void SetDialogData()
        {
            var repository = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName);
            // int.Parse throws if entryId is missing or not numeric.
            var entry = Entry.GetEntryInfo(int.Parse(Request["entryId"]), repository.Session);
            Master.DialogData = new DialogData
            {
                rootFolder = TreeNode.GetInitialTree(entry),
                originalName = entry.Name
            };
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        /// <summary>
        /// Serializable tree node sent to the client; new nodes start with expanded 2 and no
        /// children.
        /// </summary>
        [Serializable]
        class TreeNode
        {
            public string name { get; set; }
            public string id { get; set; }
            public string imageClass { get; set; }
            public int expanded { get; set; }
            public List<TreeNode> children = new List<TreeNode>();

            public TreeNode(EntryInfo entry)
            {
                name = entry.Name;
                id = entry.Id.ToString();
                // Any entry type other than folder gets the RsIcon class.
                imageClass = entry.EntryType == EntryType.folder ? "FolderIcon" : "RsIcon";
                expanded = 2;
            }

            public static TreeNode GetInitialTree(EntryInfo entry)
            {
                // A document is replaced by its parent folder, so the chain always ends at a
                // folder.
                if (entry.EntryType == EntryType.document)
                {
                    entry = entry.GetParentFolder();
                }

                var initialTree = new TreeNode(entry);
                // Only the starting folder is marked 0; every ancestor added later keeps 2.
                initialTree.expanded = 0;
                // Each pass wraps the current top node in a node for its parent until id 1 is
                // reached. For folder 40 inside folder 12 inside 1, the result is 1 → 12 → 40. If
                // reading a parent throws ObnevioRepositoryException, the walk stops and the tree
                // begins at the highest folder reached.
                while (entry.Id != 1)
                {
                    try
                    {
                        var parent = entry.GetParentFolder();
                        var parentNode = new TreeNode(parent);
                        parentNode.children.Add(initialTree);
                        entry = parent;
                        initialTree = parentNode;
                    }
                    catch (ObnevioRepositoryException)
                    {
                        break;
                    }
                }
                return initialTree;
            }
        }

        [Serializable]
        class DialogData
        {
            public TreeNode rootFolder;
            public string originalName;
        }
    }
}
