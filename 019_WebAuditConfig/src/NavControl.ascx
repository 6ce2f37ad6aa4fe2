<%@ Control Language="C#" Inherits="WebAuditConfig.NavControl" %>
<ComponentArt:TabStrip ID="TabStrip1" runat="server">
  <ComponentArt:TabStripTab ID="Modes" runat="server" Text="Welcome" NavigateUrl="~/Main.aspx" />
  <ComponentArt:TabStripTab ID="Configuration" runat="server" Text="Audit sources" NavigateUrl="~/Configuration.aspx" />
  <ComponentArt:TabStripTab ID="ConfigureDatabase" runat="server" Text="Database" NavigateUrl="~/ConfigureDatabase.aspx" />
  <ComponentArt:TabStripTab ID="Data" runat="server" Text="Data" NavigateUrl="~/Import.aspx" />
  <ComponentArt:TabStripTab ID="Permissions" runat="server" Text="Permissions" NavigateUrl="~/Permissions.aspx" />
  <ComponentArt:TabStripTab ID="LFDS" runat="server" Text="<%$ Resources:Strings, LFDS_TITLE %>" NavigateUrl="~/LFDS.aspx" />
</ComponentArt:TabStrip>
