<%@ Page Language="C#" Inherits="Obnevio.WebAccess.App_Services.RenewSession" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
