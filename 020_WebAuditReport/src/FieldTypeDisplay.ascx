<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.FieldTypeDisplay" %>
<asp:Label ID="FieldName" runat="server" />
