<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title id="TitleMessage" runat="server"></title></head>
<body>
<form id="form1" runat="server">
    <div id="LoginController" runat="server"></div>
</form>
</body>
</html>
