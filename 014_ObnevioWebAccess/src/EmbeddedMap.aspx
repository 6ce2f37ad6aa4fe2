<%@ Page Language="C#" Inherits="Obnevio.WebAccess.EmbeddedMap" %>
<%@ Register TagPrefix="wa" Namespace="Obnevio.WebAccess.Common.UtilControls" Assembly="Obnevio.WebAccess.Common" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <wa:CssIncluder ID="CssIncluder" runat="server" />
    <wa:FontCss ID="FontCss" runat="server" />
</form>
</body>
</html>
