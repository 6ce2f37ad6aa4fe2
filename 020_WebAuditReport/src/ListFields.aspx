<%@ Page Language="C#" Inherits="WebAuditReport.ListFields" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:TextBox ID="TextBox1" runat="server" />
</form>
</body>
</html>
