<%@ Control Language="C#" Inherits="WebAuditReport.HelpDlg" %>
<ComponentArt:Dialog ID="CADialog" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <input type="button" id="OKButton" runat="server" />
  <input type="button" id="More" runat="server" />
</ComponentArt:Dialog>

