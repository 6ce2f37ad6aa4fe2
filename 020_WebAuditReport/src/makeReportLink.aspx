<%@ Page Language="C#" Inherits="WebAuditReport.makeReportLink" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body><form id="form1" runat="server"><asp:TextBox ID="txtUrl" runat="server" ReadOnly="true" TextMode="MultiLine" /></form></body>
</html>
