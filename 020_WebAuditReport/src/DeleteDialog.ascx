<%@ Control Language="C#" Inherits="WebAuditReport.DeleteDialog" %>
<ComponentArt:Dialog ID="CADialog" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <div id="renameDiv" runat="server"></div>
</ComponentArt:Dialog>

