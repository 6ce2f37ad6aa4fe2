<%@ Control Language="C#" Inherits="WebAuditReport.About" %>
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <button id="OkButton" runat="server" type="button"></button>
</ComponentArt:Dialog>

