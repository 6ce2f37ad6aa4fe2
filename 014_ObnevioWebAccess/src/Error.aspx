<%@ Page Language="C#" Inherits="Obnevio.WebAccess.Error" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <div id="ErrMsg" runat="server"></div>
    <a id="LogoutLink" runat="server"></a>
</form>
</body>
</html>
