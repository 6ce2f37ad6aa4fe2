<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.AnnotationTypeDisplay" %>
<asp:Label ID="AnnotationName" runat="server" />
