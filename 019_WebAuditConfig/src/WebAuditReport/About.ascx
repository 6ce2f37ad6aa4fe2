<%@ Control Language="C#" Inherits="WebAuditReport.About" %>
<ComponentArt:Dialog ID="Dialog1" runat="server">
  <h2><asp:Literal ID="Literal1" runat="server" Text="<%$ Resources:Strings, ABOUT %>" /></h2>
  <p><%= AboutHtml %></p>
  <button id="OkButton" runat="server" type="button">OK</button>
</ComponentArt:Dialog>
