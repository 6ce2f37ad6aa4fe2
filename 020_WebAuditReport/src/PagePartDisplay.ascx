<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.PagePartDisplay" %>
<asp:Label ID="PagePartName" runat="server" />
