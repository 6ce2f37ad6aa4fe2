<%@ Control Language="C#" Inherits="WebAuditConfig.PermissionsConfigCtrl" %>
<ComponentArt:Grid ID="topGrid" runat="server" />
