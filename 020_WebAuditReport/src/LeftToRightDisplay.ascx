<%@ Control Language="C#" Inherits="WebAuditReport.ReportCtrl.LeftToRightDisplay" %>
<asp:Label ID="Holder" runat="server" />
