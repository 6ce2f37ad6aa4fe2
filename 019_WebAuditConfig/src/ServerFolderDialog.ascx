<%@ Control Language="C#" Inherits="WebAuditConfig.ServerFolderDialog" %>
<%@ Register Src="AeServerFolderTree.ascx" TagName="ServerFolderTree" TagPrefix="uc" %>
<asp:ScriptManagerProxy ID="ScriptManagerProxy1" runat="server" />
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, BrowseForFolderTitle %>" /></h2>
  <asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate><uc:ServerFolderTree ID="MyServerFolderTree" runat="server" /></ContentTemplate>
  </asp:UpdatePanel>
  <button id="SelectButton" runat="server" type="button">Select</button>
  <button id="CancelButton" runat="server" type="button">Cancel</button>
</ComponentArt:Dialog>
