<%@ Page Language="C#" Inherits="WebAuditReport.Importer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:TextBox ID="LogList" runat="server" />
</form>
</body>
</html>
