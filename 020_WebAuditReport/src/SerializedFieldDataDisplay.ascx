<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.SerializedFieldDataDisplay" %>
<asp:Label ID="SerializedDataDisplay" runat="server" />
