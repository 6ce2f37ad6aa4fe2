<%@ Page Language="C#" Inherits="WebAuditReport.DBMigrating" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<asp:Literal ID="MigratingMessage" runat="server" />
</form>
</body>
</html>
