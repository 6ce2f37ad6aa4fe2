<%@ Control Language="C#" Inherits="WebAuditConfig.AuditSourceListCtrl" %>
<ComponentArt:CallBack ID="Callback1" runat="server">
  <ComponentArt:Grid ID="Grid1" runat="server" />
</ComponentArt:CallBack>
