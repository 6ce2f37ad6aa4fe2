<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.ReportCtrl" %>
<input type="hidden" id="PostBackEvent" runat="server" />
<ComponentArt:Grid ID="ReportGrid" runat="server" />
