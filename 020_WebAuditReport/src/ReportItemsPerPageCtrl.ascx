<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.ReportItemsPerPageCtrl" %>
<asp:DropDownList ID="ItemsPerPage" runat="server" OnSelectedIndexChanged="ItemsPerPage_SelectedIndexChanged">
  <asp:ListItem Value="10" />
  <asp:ListItem Value="25" />
  <asp:ListItem Value="50" />
  <asp:ListItem Value="100" />
</asp:DropDownList>
