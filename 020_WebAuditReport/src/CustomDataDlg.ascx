<%@ Control Language="C#" Inherits="WebAuditReport.CustomDataDlg.CustomDataDlg" %>
<ComponentArt:Dialog ID="cdDlg" runat="server">
  <asp:Literal ID="Literal1" runat="server" />
  <asp:Panel ID="cntPanel" runat="server"></asp:Panel>
  <asp:Button ID="clBttn" runat="server" />
</ComponentArt:Dialog>

