<%@ Control Language="C#" Inherits="WebAuditConfig.RepoPickCtrl" %>
<ComponentArt:Dialog ID="CompArtLoginDialog" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, AddRepoDlgTitle %>" /></h2>
  <input id="LoginButton" runat="server" type="button" />
  <input id="CancelButton" runat="server" type="button" />
</ComponentArt:Dialog>
