<%@ Page Language="C#" Inherits="WebAuditReport.ViewGeneratedQuery" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body><form id="form1" runat="server"><textarea id="SQLQueryInput" runat="server" readonly="readonly" rows="10" cols="100"></textarea></form></body>
</html>
