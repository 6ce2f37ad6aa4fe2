<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Browse" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <div id="repository"><%: RepositoryName %></div>
</form>
</body>
</html>
