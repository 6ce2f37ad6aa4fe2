<%@ Control Language="C#" Inherits="WebAuditReport.EventTypeDisplay" %>
<asp:Label ID="innerLabel" runat="server" />
