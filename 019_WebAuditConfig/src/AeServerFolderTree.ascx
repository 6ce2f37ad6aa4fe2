<%@ Control Language="C#" Inherits="WebAuditConfig.ServerFolderTree" %>
<div id="MainDiv" runat="server">
  <asp:TreeView ID="FolderTree" runat="server" OnTreeNodePopulate="FolderTree_TreeNodePopulate" />
  <input id="SelectedFolderInput" runat="server" type="text" />
  <input id="HideDropdownsFunction" runat="server" type="hidden" />
</div>
