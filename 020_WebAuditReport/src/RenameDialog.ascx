<%@ Control Language="C#" Inherits="WebAuditReport.RenameDialog" %>
<ComponentArt:Dialog ID="CADialog" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <input type="text" id="renameInput" runat="server" />
</ComponentArt:Dialog>

