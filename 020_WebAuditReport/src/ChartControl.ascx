<%@ Control Language="C#" Inherits="WebAuditReport.ChartControl.ChartControl" %>
<div id="ControlPane" runat="server">
  <asp:DropDownList ID="XAxisSelect" runat="server" />
  <asp:DropDownList ID="DateTimeUnitSelector" runat="server">
    <asp:ListItem Value="0">Hour</asp:ListItem>
    <asp:ListItem Value="1">Day</asp:ListItem>
    <asp:ListItem Value="2">Week</asp:ListItem>
    <asp:ListItem Value="3">Month</asp:ListItem>
    <asp:ListItem Value="4">Year</asp:ListItem>
  </asp:DropDownList>
  <asp:DropDownList ID="SeriesSelector" runat="server" />
  <asp:DropDownList ID="StyleSelect" runat="server">
    <asp:ListItem Value="0">Rectangle</asp:ListItem>
    <asp:ListItem Value="1">Line</asp:ListItem>
  </asp:DropDownList>
</div>
