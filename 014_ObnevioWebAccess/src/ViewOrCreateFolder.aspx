<%@ Page Language="C#" Inherits="Obnevio.WebAccess.ViewOrCreateFolder" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<% if (redirectUrl != "") { %><script>window.location.replace("<%= redirectUrl %>");</script><% } %>
<form id="form1" runat="server">
    <div id="ErrorMessage" runat="server"></div>
</form>
</body>
</html>
