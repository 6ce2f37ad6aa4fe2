<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Helper.ConnData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Literal ID="myScriptData" runat="server" />
</form>
</body>
</html>
