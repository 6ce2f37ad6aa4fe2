/*
 * Shows a browsable tree of the local machine's drives and folders, and lets the page's script
 * pick one folder path, which is kept in SelectedFolderInput. Page_Load (when the request is not a
 * callback) rebuilds the tree with InitializeTree and then calls LoadSelectedPath.
 * LoadSelectedPath uses LoadPath to walk down to the stored path and mark that node as selected.
 * Folder nodes are filled in lazily by FolderTree_TreeNodePopulate. Each node's text is an anchor
 * whose script call carries the folder path, escaped by EscapeScriptString. The Select and Cancel
 * buttons only pass their clicks on to subscribers of the matching events.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;

namespace WebAuditConfig
{
    public class ServerFolderTree : System.Web.UI.UserControl
    {
        #region Controls

        /// <summary>
        /// SelectedFolderInput holds the chosen path as text, and LoadSelectedPath reads its value
        /// to decide which node to select; HideDropdownsFunction is a hidden field that stores a
        /// script function name for the page.
        /// </summary>
        protected HtmlGenericControl MainDiv;
        protected TreeView FolderTree;
        protected HtmlInputText SelectedFolderInput;
        protected HtmlInputHidden HideDropdownsFunction;

        #endregion // Controls

        #region Events

        /// <summary>
        /// Raised by SelectButton_ServerClick and CancelButton_ServerClick with this control as
        /// sender; when nothing is subscribed the field stays null and the click is ignored.
        /// </summary>
        public event EventHandler Select = null;
        public event EventHandler Cancel = null;

        #endregion // Events

        #region Properties

        public string SelectedPath
        {
            get
            {
                return SelectedFolderInput.Value;
            }
            set
            {
                // The value is stored before LoadSelectedPath runs, because that method reads the
                // path back from this input.
                SelectedFolderInput.Value = value;
                LoadSelectedPath();
            }
        }

        public string HideDropdownsFunctionName
        {
            get
            {
                return HideDropdownsFunction.Value;
            }
            set
            {
                HideDropdownsFunction.Value = value;
            }
        }

        // Server name returns the local server name. It can't return any 
        // other name and the user can't select any other machine to browse.
        public string ServerName
        {
            get
            {
                return Environment.MachineName.ToString();
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Formats the tree nodes.
        /// </summary>
        public void InitializeTree()
        {
            // first clear out whatever is in the tree
            FolderTree.Nodes.Clear();

            // Get the machine name
            string machineName = Environment.MachineName.ToString();
            // Create a root node
            TreeNode rootNode = new TreeNode(machineName, ".");
            // The machine node only expands and collapses, and it starts open so the drive list
            // shows at once.
            rootNode.SelectAction = TreeNodeSelectAction.Expand;
            rootNode.Expanded = true;
            FolderTree.Nodes.Add(rootNode);

            // now get the local drives
            string[] drives = Environment.GetLogicalDrives();
            foreach (string drive in drives)
            {
                // Strip off any training backslashes to get the drive letter
                string rootDrive = drive.Replace("\\", "");

                // For drive "C:" this gives "<ClientID>_Select(this, 'C:');", which is used by
                // both the anchor's onclick and the node's NavigateUrl.
                string onSelect = string.Format("{0}{1}{2}{3}",
                    ClientID, "_Select(this, '", rootDrive, "');");
                string text = string.Format("<a href=\"#\" onclick=\"{0}\" class=\"ServerTreeAnchor\">{1}</a>", onSelect, rootDrive);
                TreeNode node = new TreeNode(text, rootDrive);
                // Drive contents are not read here; FolderTree_TreeNodePopulate lists them when
                // the node is first expanded.
                node.PopulateOnDemand = true;
                node.Expanded = false;
                node.SelectAction = TreeNodeSelectAction.Expand;
                // Only the drive letter is passed to DriveInfo, and GetTreeIconPath maps its
                // DriveType to an image.
                node.ImageUrl = GetTreeIconPath(new System.IO.DriveInfo(rootDrive.Substring(0, 1)));
                node.NavigateUrl = "javascript:" + onSelect;
                rootNode.ChildNodes.Add(node);
            }
        }

        /// <summary>
        /// Creates tree nodes for the current selected path.
        /// </summary>
        public void LoadSelectedPath()
        {
            // first things first, clear out any selected nodes in the tree
            if (FolderTree.SelectedNode != null)
            {
                // The id attribute is stripped from the old selection's anchor so that only the
                // node chosen next carries the selectedNodeAnchor id.
                FolderTree.SelectedNode.Text = FolderTree.SelectedNode.Text.Replace("id=\"" + FolderTree.ClientID + "_selectedNodeAnchor\" ", "");
                FolderTree.SelectedNode.Selected = false;
            }

            // Now, see if they defined what directory to select on load
            string path = SelectedFolderInput.Value;
            // An empty path leaves the tree unselected, with only the drives listed.
            if (SelectedFolderInput.Value.Length > 0)
                LoadPath(path);
        }



        #endregion // Methods

        #region Event Subscribers

        protected void Page_Load(object sender, EventArgs e)
        {
            // Callbacks that populate a node on demand must not rebuild the tree, because
            // InitializeTree clears every node.
            if (!Page.IsCallback)
            {
                InitializeTree();

                LoadSelectedPath();
            }
        }

        protected void LoadPath(string path)
        {
            // Split the path out into components
            string[] components = path.Split('\\');
            // First component is the drive
            string drive = components[0].ToUpper();

            // Find the drive node among our children
            TreeNode matchedNode = null;
            TreeNode rootNode = FolderTree.Nodes[0];
            // The loop does not break, so if two drive nodes have the same value, the last one
            // wins.
            foreach (TreeNode node in rootNode.ChildNodes)
            {
                if (node.Value == drive)
                {
                    matchedNode = node;
                }
            }

            // If the drive is not listed, add a node for it
            if (matchedNode == null)
            {
                // The C# literal "\\\\" is two backslashes, which the script string reads as one,
                // so the client receives "C:\".
                string onSelectDrive = ClientID + "_Select(this, '" + EscapeScriptString(drive) + "\\\\');";
                matchedNode = new TreeNode("<a href=\"#\" onclick=\"" + onSelectDrive + "\" class=\"ServerTreeAnchor\">" + HttpUtility.HtmlEncode(drive) + "</a>", drive);
                matchedNode.PopulateOnDemand = true;
                matchedNode.Expanded = false;
                matchedNode.SelectAction = TreeNodeSelectAction.Expand;
                matchedNode.NavigateUrl = "javascript:" + onSelectDrive;
                rootNode.ChildNodes.Add(matchedNode);
            }

            // If there are more components in the path, drill down the tree
            for (int i = 1; i < components.Length && matchedNode != null; i++)
            {
                // Expanding first lets a populate-on-demand node load its subfolders before they
                // are searched.
                matchedNode.Expand();

                TreeNode nextNode = null;
                foreach (TreeNode node in matchedNode.ChildNodes)
                {
                    // Node values are bare folder names, and the comparison is an exact,
                    // case-sensitive string match.
                    if (node.Value == components[i])
                    {
                        nextNode = node;
                        break;
                    }
                }
                matchedNode = nextNode;
            }

            // If we found the right node, select it
            if (matchedNode != null)
            {
                // With the machine node valued "." and a '/' separator, ValuePath is
                // "./C:/Windows"; Substring(2) drops "./" to give "C:/Windows".
                string onSelect = ClientID + "_Select(this, '" + EscapeScriptString(matchedNode.ValuePath.Substring(2)) + "');";
                string value = HttpUtility.HtmlEncode(matchedNode.Value);

                matchedNode.Text = "<a href=\"#\" id=\"" + FolderTree.ClientID + "_selectedNodeAnchor\" onclick=\"" + onSelect + "\" class=\"ServerTreeAnchor\">" + value + "</a>";
                // A matched node with no loaded children is set to populate again, so it can still
                // be expanded after being collapsed.
                if (matchedNode.ChildNodes.Count == 0)
                    matchedNode.PopulateOnDemand = true;
                matchedNode.Expanded = false;
                matchedNode.Select();
            }
        }

        protected void FolderTree_TreeNodePopulate(object sender, TreeNodeEventArgs e)
        {
            // Strip off the leading period
            string path = e.Node.ValuePath;
            // For ValuePath "./C:/Windows" this removes the leading "." and then the separator,
            // leaving "C:/Windows".
            string updatedPath = path.TrimStart('.');
            path = updatedPath.TrimStart(FolderTree.PathSeparator);

            // A drive value such as "C:" becomes "C:\" so that the directory listing is taken from
            // the drive root.
            if (path.EndsWith(":"))
            {
                //choke on the directories without the trailing \ for some reason
                path += "\\";
            }

            // Get the subfolders for this directory
            try
            {
                DirectoryInfo info = new DirectoryInfo(path);
                DirectoryInfo[] dirinfo = info.GetDirectories();
                foreach (System.IO.DirectoryInfo lfolder in dirinfo)
                {
                    // The script call gets the full path so the client can select the folder
                    // directly, while the node value stays the bare Name that LoadPath matches.
                    string fullPath2 = lfolder.FullName;
                    string onSelect2 = ClientID + "_Select(this, '" + EscapeScriptString(fullPath2) + "');";
                    TreeNode node = new TreeNode("<a href=\"#\" onclick=\"" + onSelect2 + "\" class=\"ServerTreeAnchor\">" + HttpUtility.HtmlEncode(lfolder.Name) + "</a>", lfolder.Name);
                    node.PopulateOnDemand = true;
                    node.Expanded = false;
                    node.SelectAction = TreeNodeSelectAction.Expand;
                    node.NavigateUrl = "javascript:" + onSelect2;
                    e.Node.ChildNodes.Add(node);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // don't need any processing here, we just need to ignore it
            }
            catch (System.Exception)
            {
                // swallow the exception, creating an empty tree node
            }
        }

        protected void SelectButton_ServerClick(object sender, System.EventArgs e)
        {
            if (Select != null)
                Select(this, e);
        }

        protected void CancelButton_ServerClick(object sender, System.EventArgs e)
        {
            if (Cancel != null)
                Cancel(this, e);
        }

        #endregion // Event Subscribers


        /// <summary>
        /// Makes text fit inside a single-quoted script string that itself sits in a double-quoted
        /// HTML attribute: "C:\it's" becomes "C:\\it\'s".
        /// </summary>
        private static string EscapeScriptString(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '\\')
                    sb.Append("\\\\");
                else if (c == '\'')
                    sb.Append("\\'");
                else if (c == '"' || c == '<' || c == '>' || c == '&' || c == '%' || c < 0x20)
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        protected string GetTreeIconPath(System.IO.DriveInfo driveInfo)
        {
            string iconPath = "";

            if (driveInfo == null)
            {
                return iconPath;
            }

            // An unknown drive type, like a null DriveInfo, gives an empty string, so the node
            // shows no icon.
            switch (driveInfo.DriveType)
            {
                case System.IO.DriveType.CDRom:
                    iconPath = "images/folderbrowser/cdrom.png";
                    break;
                case System.IO.DriveType.Fixed:
                    iconPath = "images/folderbrowser/fixed.png";
                    break;
                case System.IO.DriveType.Network:
                    iconPath = "images/folderbrowser/network.png";
                    break;
                case System.IO.DriveType.Removable:
                    iconPath = "images/folderbrowser/removable.png";
                    break;
                default:
                    break;
            }

            return iconPath;
        }
    }
}
